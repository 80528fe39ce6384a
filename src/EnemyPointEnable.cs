/*
 * Acts as an enemy marker around the player. In the ExploreMode scene, LateUpdate shows the child
 * sprite while the player is within 8 units and hides it beyond that, adjusting the static
 * enemyCount. UpdateAudio keeps the sound in step with that sprite. Update counts frames, and when
 * enemyCount1 is at most 1 and the count passes its threshold, it sends Enamy_point2 once and
 * Enamy_point1 after that.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyPointEnable : MonoBehaviour 
{
	public Transform playerPos;
	public static int enemyCount = 1;
	public static int enemyCount1 = 1;
	private bool frist_enter = true;
	public static int msgCount = 0;
	public static int msgCount_temp = 80;


	// Use this for initialization
	void Start () 
	{
		msgCount = 0;
		enemyCount = 1;
		frist_enter = true;
		msgCount_temp = 180;


		if (SceneManager.GetActiveScene().name == "ExploreMode") 
		{		
			// Sprite and sound are checked once per second, starting two seconds in.
			InvokeRepeating("UpdateAudio",2f,1f);
		}
	}

	void UpdateAudio()
	{
		{			
			if (transform.GetChild (0).GetComponent<SpriteRenderer> ().enabled==false) 
			{				
				if (GetComponent<AudioSource> ().isPlaying == true) 
				{
					GetComponent<AudioSource> ().Stop ();
				}
			} 
			else 
			{				
				if (GetComponent<AudioSource> ().isPlaying == false) 
				{
					GetComponent<AudioSource> ().Play ();
				}
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{		
		msgCount++;
		// msgCount is static and every instance's Update increments it. With a single instance,
		// the first message comes after 181 frames and later ones every 801 frames.
		if (enemyCount1 <= 1 && msgCount > msgCount_temp) 
		{
			if (!GetComponent<AudioSource> ().isPlaying) 
			{
				GetComponent<AudioSource> ().Play ();
			}
			if (frist_enter == true) 
			{				
				msgCount_temp = 800;
				msgCount = 0;
				playerPos.SendMessage ("Enamy_point2");				
				frist_enter = false;
			} else
			{
				msgCount=0;
				playerPos.SendMessage ("Enamy_point1");
			}
		} 
	}

	void LateUpdate()
	{
		// The sprite's enabled state records whether this point is counted, so enemyCount changes
		// once per entry or exit, not every frame. At exactly 8 units, only this first branch
		// applies.
		if (Vector3.Distance (playerPos.position, transform.position) <= 8f && loadingPageAn.batlle_type == "ExploreMode") 
		{	
			if (transform.GetChild (0).GetComponent<SpriteRenderer> ().enabled == false) 
			{					
				transform.GetChild (0).GetComponent<SpriteRenderer> ().enabled = true;
				enemyCount++;
			}
		} 
		else if(Vector3.Distance (playerPos.position, transform.position) >= 8f && loadingPageAn.batlle_type == "ExploreMode" && transform.GetChild (0).GetComponent<SpriteRenderer> ().enabled == true) 
		{
			transform.GetChild (0).GetComponent<SpriteRenderer> ().enabled = false;
			enemyCount--;
		}
	}
}
