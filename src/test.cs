/*
 * Turns bullets that hit the object named plane into a short smoke effect and removes them shortly
 * afterwards.
 */
using UnityEngine;

public class test : MonoBehaviour {
	
	GameObject effect;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!transform.GetComponent<BoxCollider>().enabled)transform.GetComponent<BoxCollider>().enabled=true;//激活本体碰撞器
	}
	
	void OnTriggerEnter (Collider other) {	
		// Only an object named plane reacts; on any other object this script does nothing on
		// contact.
		if(transform.name=="plane"){
			if(other.transform.tag=="bullet"){
				effect = (GameObject)Instantiate(Resources.Load("Smoke_Spider_Missile"),other.transform.position ,other.transform.rotation);
				Destroy(effect,0.5f);
				Destroy(other.gameObject,0.05f);
				
			}
		}
			
	}
}
