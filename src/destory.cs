/*
 * On trigger contact with an object tagged "Enemy", spawns an explosion 3 units above the enemy's
 * first child, plays this object's sound, destroys the enemy and sends PlayerGetHit to "Xcode".
 * destroy_Effects removes only the latest explosion.
 */
using UnityEngine;

public class destory : MonoBehaviour {

	private GameObject Effects;
	private GameObject xcodeObj;
	public GameObject map;
	public GameObject shootBtn;

	// Use this for initialization
	void Start () {

		xcodeObj = GameObject.Find ("Xcode");

	}

	// Update is called once per frame
	void Update () {

	}

	void OnTriggerEnter(Collider e){

		if (e.tag == "Enemy") {
			Effects = (GameObject)Instantiate (Resources.Load ("Explosion_004"), new Vector3(e.transform.GetChild(0).position.x, e.transform.GetChild(0).position.y+3F, e.transform.GetChild(0).position.z), e.transform.rotation);
			GetComponent<AudioSource> ().Play();

			Destroy (e.gameObject);

		
			xcodeObj.SendMessage ("PlayerGetHit");
		}

	}

	void destroy_Effects(){

		Destroy (Effects);
	
	}

}
