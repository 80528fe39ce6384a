/*
 * Applies pickup effects named by a code string passed to chage_game_state: freezing or clearing
 * every child of the "enemy" object, a timed boost of ARBattleManager.weaponType, or invincibility
 * sent to the player object. Timed effects end through Invoke: recovery_Frozen after 8 seconds
 * restores per-name animator speeds and tells the Xcode object, and recovery_weaponType after 5
 * seconds restores the saved value. The static flags let other scripts see a freeze and keep a
 * second boost from starting while one runs.
 */
using UnityEngine;

public class PlayState : MonoBehaviour {
	//当前模式的物体冻结
	public static bool Frozen_all_state=false;
	GameObject xcodeobject;
	GameObject user_player;
	private int temp_weaponType;
	//要求只能升一次
	public static bool weaponType_add_state = false;

	private GameObject Effects;
	// Use this for initialization
	void Start () {
		xcodeobject = GameObject.Find("Xcode");
		user_player = GameObject.Find ("Legs_Transformer_Med 2");



	}
	
	// Update is called once per frame

	void Update () {

	}
	//改变游戏状态
	void chage_game_state(string str)
	{
		//冰冻
		if(str.Contains("R07"))
		{
			Frozen_all_enemy();
		}
		else if(str.Contains("R04"))
		{
			over_all_enemy();
		}
		else if(str.Contains("R05"))
		{
		}
		else if(str.Contains("R03"))
		{
			if(!weaponType_add_state)
			{
				weaponType_add_state = true;
				// The pre-boost value is saved before it changes so the timer can undo it.
				temp_weaponType = ARBattleManager.weaponType;
				weaponType_add_1();
			}
		}
		else if(str.Contains("R02"))
		{
			if(!weaponType_add_state)
			{
				weaponType_add_state = true;
				temp_weaponType = ARBattleManager.weaponType;
				weaponType_add_2();
			}
		}
		else if(str.Contains("R01"))
		{
			plyer_Invincible(10);
		}
		else if(str.Contains("R06"))
		{
			plyer_Invincible(5);
		}
	}
	void destroy_Effects()
	{
		Destroy(Effects);
	}
	//清空物体
	void over_all_enemy()
	{
		GameObject temp = GameObject.Find("enemy");
		// Each child gets an explosion effect, plays its own AudioSource and is destroyed; Destroy
		// takes effect after the frame, so the loop still sees every child.
		for(int i = 0;i<temp.transform.GetChildCount();i++)
		{
			Effects = (GameObject)Instantiate (Resources.Load ("Explosion_004"), temp.transform.GetChild(i).position,
				temp.transform.GetChild(i).rotation);
			temp.transform.GetChild(i).GetComponent<AudioSource>().Play();
			Destroy (temp.transform.GetChild(i).gameObject);
			Destroy(Effects,1f);
		}
	}
	//冰冻物体
	void Frozen_all_enemy()
	{
		GameObject temp = GameObject.Find("enemy");
		int tempchild = temp.transform.GetChildCount();
		// A freeze starts only with more than one enemy child; otherwise nothing changes and no
		// timer is set.
		if(tempchild>1)
		{
			Frozen_all_state=true;
			if(xcodeobject==null)
			{
				xcodeobject = GameObject.Find("Xcode");
				xcodeobject.SendMessage("set_is_Frozen_all_true");
			}
			else
			{
				xcodeobject.SendMessage("set_is_Frozen_all_true");
			}

			for(int i= 0; i<temp.transform.GetChildCount();i++)
			{
				if(temp.transform.GetChild(i).GetComponent<Animator>().speed!=0)
				{
					temp.transform.GetChild(i).GetComponent<Animator>().speed= 0 ;
				}
			}

			// Frozen animators stay at speed 0 until recovery_Frozen runs 8 seconds later.
			Invoke("recovery_Frozen",8);
		}
	}
	//解除冰冻物体
	void recovery_Frozen()
	{
		CancelInvoke("recovery_Frozen");
		Frozen_all_state=false;
		GameObject temp = GameObject.Find("enemy");
		for(int i = 0;i<temp.transform.GetChildCount();i++)
		{

			// Speeds are restored by the code in each child's name, e.g. R01 gets 80 * 0.02 = 1.6;
			// a child matching none of these keeps speed 0.
			if(temp.transform.GetChild(i).name.Contains("R01"))
			{
				temp.transform.GetChild(i).GetComponent<Animator>().speed  = 80 * 0.02f;
			}
			else if(temp.transform.GetChild(i).name.Contains("R02"))
			{
				temp.transform.GetChild(i).GetComponent<Animator>().speed  = 80 * 0.02f;
			}
			else if(temp.transform.GetChild(i).name.Contains("R03"))
			{
				temp.transform.GetChild(i).GetComponent<Animator>().speed  = 30 * 0.02f;
			}
			else if(temp.transform.GetChild(i).name.Contains("R04"))
			{
				temp.transform.GetChild(i).GetComponent<Animator>().speed  = 1f;
			}
			else if(temp.transform.GetChild(i).name.Contains("R05"))
			{
				temp.transform.GetChild(i).GetComponent<Animator>().speed  = 30 * 0.02f;
			}
			else if(temp.transform.GetChild(i).name.Contains("R06"))
			{
				temp.transform.GetChild(i).GetComponent<Animator>().speed  = 40 * 0.02f;
			}
			else if(temp.transform.GetChild(i).name.Contains("R07"))
			{
				temp.transform.GetChild(i).GetComponent<Animator>().speed  = 40 * 0.02f;
			}
			else if(temp.transform.GetChild(i).name.Contains("R08"))
			{
				temp.transform.GetChild(i).GetComponent<Animator>().speed  = 40 * 0.02f;
			}
			else if(temp.transform.GetChild(i).name.Contains("R10"))
			{
				temp.transform.GetChild(i).GetComponent<Animator>().speed  = 20 * 0.02f;
			}
			else if(temp.transform.GetChild(i).name.Contains("R11"))
			{
				temp.transform.GetChild(i).GetComponent<Animator>().speed  = 20 * 0.02f;
			}
			else if(temp.transform.GetChild(i).name.Contains("R12"))
			{
				temp.transform.GetChild(i).GetComponent<Animator>().speed  = 20 * 0.02f;
			}
			else if(temp.transform.GetChild(i).name.Contains("R13"))
			{
				temp.transform.GetChild(i).GetComponent<Animator>().speed  = 20 * 0.02f;
			}
		}
		xcodeobject.SendMessage("set_is_Frozen_all_false");
	}
	//方块加速
	void weaponType_add_1()
	{
		// Integer arithmetic: 50 becomes 50 + 50*20/100 = 60, and 90 would give 108, which is cut
		// to the cap of 96.
		ARBattleManager.weaponType+=ARBattleManager.weaponType*20/100;
		if(ARBattleManager.weaponType>96)
		{
			ARBattleManager.weaponType = 96;
		}
		Invoke("recovery_weaponType",5f);
	}
	//方块加速
	void weaponType_add_2()
	{
		// Same as weaponType_add_1 with 10%, e.g. 50 becomes 55.
		ARBattleManager.weaponType+=ARBattleManager.weaponType*10/100;
		if(ARBattleManager.weaponType>96)
		{
			ARBattleManager.weaponType = 96;
		}
		Invoke("recovery_weaponType",5f);
	}
	//加速效果结束
	void recovery_weaponType()
	{
		CancelInvoke("recovery_weaponType");
		weaponType_add_state=false;
		// Restores the saved value, discarding any other change made to weaponType during the 5
		// seconds.
		ARBattleManager.weaponType = temp_weaponType;
	}
	//无敌效果
	void plyer_Invincible(float f)
	{
		// The duration, 10 or 5, is passed on to the player's Invincible handler.
		user_player.SendMessage("Invincible",f);
	}
}
