/*
 * Tracks the player's health, score and countdown timer. An Enemy-tagged collider entering this
 * trigger subtracts that enemy's Hurt_num, spawns an explosion and destroys the enemy. Reaching
 * zero health or zero time shows the game-over object with an iTween scale. add_score has no
 * direct caller and is reached by message.
 */
using UnityEngine;

public class plyer_state : MonoBehaviour {
	public float blood_num=1000;
	public float score;
	GameObject guncrl;
	GameObject plyer_crl;
	GameObject time;
	public GameObject gamaover;
	public GameObject end_score;
	public float timecount=600;

	GameObject effect; 
	// Use this for initialization
	
	void Start () {
		guncrl = GameObject.Find("raypiont1");		
		time=GameObject.Find("time");
		blood_num=1000;
		score=0;
		// Runs time_count at once and then every second, so the default 600 counts down about ten
		// minutes.
		InvokeRepeating("time_count",0,1);
		
		
		print("Distance :" +Vector3.Distance(transform.position,GameObject.Find("targetPoint").transform.position));
	}
	
	// Update is called once per frame
	void Update () {
		//<---solve vuforia BoxCollider's enabled setting problem--->
		if(!transform.GetComponent<BoxCollider>().enabled)transform.GetComponent<BoxCollider>().enabled=true;//激活本体碰撞器
	}	
	
	
	void OnTriggerEnter(Collider other) {
		if(other.transform.tag=="Enemy"){
			// With the defaults 1000 and 100, the tenth enemy hit brings blood_num to 0 and
			// triggers game_over.
			blood_num-=other.GetComponent<trigger_enemy>().Hurt_num;
			effect = (GameObject)Instantiate(Resources.Load("Explosion_004"),other.transform.position ,other.transform.rotation);
			// The enemy needs a parent carrying an AudioSource, or this line throws.
			other.transform.parent.GetComponent<AudioSource>().Play();
			Destroy(effect,0.5f);
			Destroy(other.gameObject,0);
			print("player blood_num: "+blood_num);
			if(blood_num<=0){
				game_over();
			}
				
		}
	}
	
	void add_score(float f){
		score+=f;
		print("get score :"+score);
	}
	
	void game_over(){
		gamaover.SetActive(true);
		iTween.ScaleTo(gamaover, iTween.Hash("scale",new Vector3(1,1,1), "islocal", true,  "time", 0.3f, "easetype", iTween.EaseType.easeInOutExpo));
		
	}
	
	void time_count(){
		print("player blood_num: "+blood_num);
		timecount--;
		time.GetComponent<TextMesh>().text=timecount.ToString();
		if(timecount<=0){
			// The repeat is cancelled first, so the timer ends the game only once.
			CancelInvoke("time_count");
			game_over();
			guncrl.SendMessage("stop_shoot");
		}
	}
}
