/*
 * Drives one enemy. It turns toward the player, and R09 enemies move forward. It loses health to
 * bullets and sets the shared gun_crl.fire_state while it overlaps targetPoint. On death it plays
 * its parent's sound, stops the gun, sends score_value to the tower object and destroys itself.
 */
using UnityEngine;

public class trigger_enemy : MonoBehaviour {
	public float blood_num=100;
	public float Hurt_num=100;
	public float score_value=100;
	GameObject guncrl;
	GameObject plyer_crl;
	GameObject effect;
	public int speedValue=40;
	
	// Use this for initialization
	void Start () {
		transform.LookAt(new Vector3(0,transform.position.y,-6));   //look at the player face to face
		transform.GetComponent<SphereCollider>().isTrigger=true;
		// The Rigidbody lets trigger contacts be reported; gravity is turned off so the enemy does
		// not fall.
		gameObject.AddComponent<Rigidbody>();
		gameObject.GetComponent<Rigidbody>().useGravity=false; //remove gravity
		guncrl = GameObject.Find("raypiont1");		
		plyer_crl=GameObject.Find("tower");
		// Start resets both values to 100, so any Inspector values are overridden.
		blood_num=100;
		Hurt_num=100;
	
	}
	
	// Update is called once per frame
	void Update () {
		if(gameObject.name.Contains("R09")){
			// Each frame moves speedValue × 0.0016 units, which is 0.064 at the default 40, so the
			// speed depends on frame rate.
			gameObject.transform.Translate(Vector3.forward * speedValue * (0.08f) * 0.02f);
		}
	}
	
	void OnTriggerEnter (Collider other) {					
		print("in trigger"+other.transform.name);
		if(other.transform.name=="targetPoint" && blood_num>0){
			gun_crl.fire_state=true;
		}
		// The blood_num check stops a bullet that arrives after the kill from scoring a second
		// time.
		if(other.transform.tag=="bullet" && blood_num>0){
			blood_num-=other.GetComponent<bullet_ctr>().Hurt_num;
			print("blood_num is"+blood_num);
			if(blood_num<=0){
				transform.parent.transform.GetComponent<AudioSource>().Play();
				gun_crl.fire_state=false;
				guncrl.SendMessage("stop_shoot");
				effect = (GameObject)Instantiate(Resources.Load("Explosion_004"),other.transform.position ,other.transform.rotation);
				plyer_crl.SendMessage("add_score",score_value);
				Destroy(effect,0.5f);
				Destroy(gameObject,0);
			}
			else{
				effect = (GameObject)Instantiate(Resources.Load("Smoke_Spider_Missile"),other.transform.position ,other.transform.rotation);
				Destroy(effect,0.5f);
			}
				
				
			// Every counted bullet is removed 0.03 seconds after impact, whether or not it killed
			// the enemy.
			Destroy(other.gameObject,0.03f);
			
		}
	}
	
	void OnTriggerExit (Collider other) {
		if(other.transform.name=="targetPoint"){
			guncrl.SendMessage("stop_shoot");
			gun_crl.fire_state=false;
		}
	}
}
