using UnityEngine;

/// <summary>
/// On "raypiont1": while fire_state is true, fires the "bullet" prefab along its forward.
/// </summary>
public class gun_crl : MonoBehaviour {
	public static bool fire_state = false;
	public float fire_rate = 0.2f;
	float fire_time;

	void Update () {
		fire_time += Time.deltaTime;
		if(fire_state && fire_time >= fire_rate){
			fire_time = 0;
			Instantiate(Resources.Load("bullet"), transform.position, transform.rotation);
		}
	}

	void stop_shoot(){
		fire_state = false;
	}
}
