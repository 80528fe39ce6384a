/*
 * Handles taps on the menu and retry buttons, and fires a pair of raycasts that damage enemies.
 * Taps go through the UI camera. Shots are triggered through the static fireKey flag, not by the
 * click itself. The static fields form state shared with other classes: EnemyManager subtracts
 * weaponType from its life on each hit and reads mode when it dies. Invincible raises
 * playerInvincible and a timed call later clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ARBattleManager : MonoBehaviour 
{
	public static int playerLife = 5;
	public Transform rayObj1;
	public Transform rayObj2;
	Ray ray1;
	Ray ray2;
	RaycastHit hit1;
	RaycastHit hit2;

	public static int weaponType = 30;

	public static bool fireKey=false;

	public static ARMode mode;
	public GameObject uicamera;
	Ray ray;
	RaycastHit hit;
	public GameObject loadingObj;

	public GameObject bgObj;

	public static bool playerInvincible;

	void Start () 
	{
		// Static values outlive the object, so each battle start restores five lives and removes
		// invincibility.
		playerLife = 5;

		playerInvincible = false;
	}

	void Update () 
	{
		if((Input.GetKeyDown (KeyCode.Mouse0))) 
		{
			// Buttons are found by raycasting through the UI camera's view, not the main camera's.
			ray = uicamera.GetComponent<Camera>().ScreenPointToRay (Input.mousePosition);					
			if (Physics.Raycast (ray, out hit)) 
			{			
				if (hit.collider.name == "BtnMenu") 
				{
					Xcode.Score = 0;
					EnemyManager.f_spee = 1.0f;
					GameObject.Find ("Xcode").SendMessage ("BackToMenu");
					if (GameObject.Find ("Root")!=null) 
					{
						GameObject.Find ("Root").SetActive (false);
					}
					bgObj.SetActive (true);
				}
				else if(hit.collider.name == "BtnRetry") 
				{
					GameObject.Find ("Xcode").SendMessage ("Reload");
					GameObject.Find ("Xcode").SendMessage ("later_show_socre_label_true");
					Xcode.Score = 0;
					if (GameObject.Find ("Root")!=null) 
					{
						GameObject.Find ("Root").SetActive (false);
					}
					EnemyManager.f_spee = 1.0f;
					bgObj.SetActive (true);
					// This runs only on the click frame, so it turns the loading object by just
					// one frame's share of 150 degrees per second.
					loadingObj.transform.Rotate (new Vector3 (0, 0, -150) * Time.deltaTime);
				}
			}

		}


		if (fireKey) 
		{
			// The flag is cleared before shooting, so each time it is set produces exactly one
			// volley.
			fireKey = false;
			ShootRayCast ();
		}
	}
		
	void ShootRayCast () 
	{
		// Each ray runs from its gun towards the gun's aim child.
		ray1 = new Ray(rayObj1.position,rayObj1.GetChild(0).position - rayObj1.position);
		ray2 = new Ray(rayObj2.position,rayObj2.GetChild(0).position - rayObj2.position);
		// Both rays are tested separately, so an enemy in line with both guns gets gotHit twice;
		// at weaponType 30 it loses 60 life.
		if (Physics.Raycast (ray1, out hit1) && hit1.collider.tag == "Enemy")
			hit1.transform.SendMessage ("gotHit");
		if (Physics.Raycast (ray2, out hit2) && hit2.collider.tag == "Enemy")
			hit2.transform.SendMessage ("gotHit");

	}

	void Invincible () 
	{
		playerInvincible = true;		
		// Because of the IsInvoking check, repeated calls while invincible do not restart the
		// timer, and the window ends ten seconds after the first call.
		if (!IsInvoking ("DisableInvincible"))
			Invoke ("DisableInvincible", 10f);
	}
	void DisableInvincible () 
	{
		playerInvincible = false;
	}



}
