/*
 * Controls one enemy's movement, damage, death and removal. Start turns the enemy toward a
 * scene-dependent point, caches the PlayState, Xcode and player objects, and scales animator speed
 * from speedValue. ARBattleManager sends gotHit, which subtracts the static weaponType from life.
 * At zero or below, Die notifies PlayState, sends the score to Xcode in challenge mode, and plays
 * the death animation and smoke. It then starts DieAn, which blinks the children and destroys the
 * object. The static game_difficulty counts kills across all enemies.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EnemyManager : MonoBehaviour 
{

	private bool isAlive = true;
	public int lifeValue=100;
	public int speedValue=80;
	public int powerValue=20;
	public int defenseValue=80;
	public int hiddenValue=20;
	public int score=100;

	public static int game_difficulty;
	GameObject xcodeobject;
	GameObject user_player;

	GameObject playstate;

	void Start()
	{
		if(SceneManager.GetActiveScene().name == "Defense")
		{
			transform.LookAt (new Vector3 (0, transform.position.y, -6f));
			transform.GetComponent<SphereCollider> ().isTrigger = true;
		}
		else
		{
			transform.LookAt (new Vector3 (0, transform.position.y, 0));
		}


		playstate = GameObject.Find ("PlayState");
		xcodeobject = GameObject.Find ("Xcode");
		user_player = GameObject.Find ("Legs_Transformer_Med 1");

		// With the default speedValue of 80, the animator runs at 1.6.
		gameObject.GetComponent<Animator> ().speed = speedValue * 0.02f;
	}


	public static float f_spee = 1.0f;


	void Update()
	{
		if (isAlive && PlayState.Frozen_all_state == false && gameObject.name.Contains ("R09")) 
		{
			// The step is per frame, not scaled by time: 80 × 0.08 × 0.02 = 0.128 units. Only
			// objects whose name contains "R09" move, and only while PlayState is not frozen.
			gameObject.transform.Translate (Vector3.forward * speedValue * 0.08f * 0.02f * 1f);
		}
		// Any enemy, alive or dying, farther than 27 units from the player object is destroyed.
		if(Vector3.Distance(user_player.transform.position,transform.position)>27f)
		{
			Destroy (gameObject);
		}
	}

	void get_new_lifeValue()
	{
		lifeValue -= ARBattleManager.weaponType;
	}

	void gotHit ()
	{
		// The isAlive guard makes Die and the game_difficulty increment run only once per enemy.
		if (isAlive) 
		{						
			//audio
			GetComponent<AudioSource>().Play();
			get_new_lifeValue ();
			// With 100 life and weaponType 30, the fourth hit kills: 100 → 70 → 40 → 10 → -20.
			if (lifeValue <= 0) 
			{				
				isAlive = false;
				Die ();
				game_difficulty++;
			}
		}
	}

	void Die()
	{
		playstate.SendMessage ("chage_game_state",gameObject.name);

		if (ARBattleManager.mode == ARMode.challenge) 
		{
			xcodeobject.SendMessage ("GetScore", score);
		}
		// The disabled collider keeps later shots from hitting the dying enemy.
		gameObject.GetComponent<Collider> ().enabled = false;
		if (PlayState.Frozen_all_state == false) 
		{
			GetComponent<Animator> ().Play ("Death");
		}
		else
		{
			transform.GetComponent<Animator> ().speed = 1.6f;
			GetComponent<Animator> ().Play ("Death");
		}
		Camera.main.GetComponent<AudioSource> ().Play ();
		Instantiate (Resources.Load ("Smoke_Spider_Missile"), transform.position, transform.rotation);
		// The first tick comes 1.5 s after death, then one every 0.04 s.
		InvokeRepeating ("DieAn",1.5f,0.04f);
	}

	int index;

	void DieAn ()
	{
		// Odd ticks show the children and even ticks hide them. The 20th tick, at 1.5 + 19 × 0.04
		// = 2.26 s, destroys the object.
		index++;
		if(index % 2 == 0)
		{
			for (int i = 0; i < transform.childCount; i++) 
			{
				transform.GetChild (i).gameObject.SetActive (false);
			}
		}
		else
		{
			for (int i = 0; i < transform.childCount; i++) 
			{
				transform.GetChild (i).gameObject.SetActive (true);
			}
		}
		if(index == 20)
			Destroy(gameObject);
	}

}
