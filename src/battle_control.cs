/*
 * Switches the scene between a map state and a battle state, driven by messages sent by name and
 * by Invoke timers. Start reads loadingPageAn.batlle_type: challenge mode hides the map and calls
 * ChangeToARMode after one second, while explore mode hides the shoot and weapon buttons.
 * ChangeToARMode signals the "Xcode" object and schedules close_ts_fire, which clears isMapState
 * and shows the battle buttons. set_is_not_battle_true reverses this. The enemy marker is parked
 * far from the player when not in use.
 */
using UnityEngine;
using UnityEngine.UI;

public class battle_control : MonoBehaviour {

	public GameObject Enamy_point;
	public GameObject player;
	public GameObject cannon;

	public GameObject map;
	public GameObject Ts_fire;
	private GameObject xcodeObj;

	public GameObject shootBtn;

	public GameObject ChangeWeapon;

	/// <summary>
	/// Static, so every instance and any other script share one value: true in the map state, false
	/// once close_ts_fire starts battle.
	/// </summary>
	public static bool isMapState = true;

	public GameObject TmpMSg;
	public GameObject joystick;

	public GameObject scanObj;


	private float dist;
	private bool  AI_mode;
	private int   WarningState;


	private bool is_not_battle = true;

	// Use this for initialization
	private void Start () {

		// Every SendMessage through xcodeObj needs Start to have run and an object named "Xcode"
		// to exist.
		xcodeObj = GameObject.Find ("Xcode");

		if (loadingPageAn.batlle_type == "ChallengeMode") {
			map.SetActive (false);
			Invoke ("ChangeToARMode", 1F);
	
		}

		if (loadingPageAn.batlle_type == "ExploreMode") {
			shootBtn.SetActive (false);
			ChangeWeapon.SetActive (false);
		
		}
	
	}

	void set_is_not_battle_false(){

		is_not_battle = false;
	}

	void set_is_not_battle_true(){

		xcodeObj.SendMessage ("ClearNewEnemy");
		is_not_battle = true;
		Debug.Log("Stop Battle Mode");
		shootBtn.SetActive(false);
		ChangeWeapon.SetActive (false);
		isMapState = true;
		// Offsetting by 1000 on each axis moves the marker well away from the player instead of
		// disabling it.
		Enamy_point.transform.position = player.transform.position+new Vector3(1000, 1000, 1000);

	}

	void close_ts_fire(){
		
		isMapState = false;
		Debug.Log("Start Battle Mode");

		shootBtn.SetActive(true);
		ChangeWeapon.SetActive (true);
		scanObj.transform.localPosition = Vector3.zero;

		Ts_fire.SetActive(false);


		if (IsInvoking ("close_ts_fire")) {
			CancelInvoke ("close_ts_fire");
		}

		xcodeObj.SendMessage ("InitNewEnemy");

	}

	void ChangeToARMode(){
		if (loadingPageAn.batlle_type != "ChallengeMode") {
			ExploreManager.exploreState = 1;
		}
		byte[] byteMsg = {0xff,0x55,0x07,0x00,0x02,0x05,0x00,0x00,0x00,0x00};
		xcodeObj.SendMessage("SendDataToBLE", byteMsg);
		xcodeObj.SendMessage ("set_NewEnemy_state_true");
		GameObject.Find ("TmpMSg").SendMessage ("chage_is_battle_state");
		is_not_battle = false;
		map.SetActive (false);
		Ts_fire.SetActive (true);
		// A zero-delay Invoke runs close_ts_fire on a later frame, so the buttons hidden below are
		// shown again afterwards.
		Invoke ("close_ts_fire", 0F);
		Enamy_point.transform.position = player.transform.position+new Vector3(1000, 1000, 1000);
		shootBtn.SetActive (false);
		ChangeWeapon.SetActive (false);
	
	}

	void set_AI_mode_true(){
	 
		AI_mode = true;

	}

	void set_AI_mode_false(){

		AI_mode = false;
	}

	// Update is called once per frame
	void Update () {

		if (EnemyPointEnable.enemyCount>=1 && loadingPageAn.batlle_type == "ExploreMode") {
			StartWarning();


			if (AI_mode == true && loadingPageAn.batlle_type == "ExploreMode") {

				// Falls back to a lookup by name when the inspector field is empty, and keeps the
				// result for later frames.
				if (TmpMSg == null) {
			
					TmpMSg = GameObject.Find ("TmpMSg");
					TmpMSg.SendMessage ("stop_AI_mode");

				} else {

					TmpMSg.SendMessage ("stop_AI_mode");

				}
			}
		} else {

			StopWarning();
		}
	}

	void set_Enamy_point(){
	
		map.SetActive (true);
		// Random x and z in -9..9 with y unchanged; for example, an offset of (3.2, 0, -7.5) from
		// the player.
		Enamy_point.transform.position = player.transform.position+new Vector3(Random.Range(-9F, 9F), 0.0F, Random.Range(-9F, 9F));
	
	}

	void StartWarning(){

	}

	void UpdateWarning(){

	
	}

	void StopWarning(){
	
	}

	void Enamy_point1(){
	
		Enamy_point.transform.position = player.transform.position+new Vector3(Random.Range(-9F, 9F), 0.0F, Random.Range(-9F, 9F));
	
	}

	void Enamy_point2(){

		// The -1..1 range places the marker almost on the player.
		Enamy_point.transform.position = player.transform.position+new Vector3(Random.Range(-1F, 1F), 0.0F, Random.Range(-1F, 1F));

	}

	float eulerAngles_temp;
	/// <summary>
	/// Turns the cannon's yaw to 90 degrees one degree per call, every 0.01 seconds. Because
	/// eulerAngles.y lies in 0..360, a yaw of 120 counts down 30 steps, and 350 counts down 260
	/// steps.
	/// </summary>
	void player_to_begian_state(){

		if (cannon.transform.eulerAngles.y > 90f) {
			InvokeRepeating ("player_to_begian_state_isbigAngles", 0F, 0.01F);
		} else {
		
			InvokeRepeating ("player_to_begian_state_issmallAngles", 0F, 0.01F);
		}
	}

	void player_to_begian_state_isbigAngles(){

		eulerAngles_temp = cannon.transform.eulerAngles.y - 1f;
		cannon.transform.rotation = Quaternion.Euler (new Vector3 (0, eulerAngles_temp, 0));

		if (eulerAngles_temp <= 90f) {

			CancelInvoke ("player_to_begian_state_isbigAngles");
		}
	

	}

	void player_to_begian_state_issmallAngles(){

		eulerAngles_temp = cannon.transform.eulerAngles.y + 1f;
		cannon.transform.rotation = Quaternion.Euler (new Vector3 (0, eulerAngles_temp, 0));

		if (eulerAngles_temp >= 90f) {

			CancelInvoke ("player_to_begian_state_issmallAngles");
		}


	}

}
