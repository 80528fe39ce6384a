/*
 * Drives a Bluetooth LE peripheral and the AR battle loop from one persistent object. Awake keeps
 * the first instance across scene loads and starts a scan; a peripheral whose name contains
 * "ARCore" is connected, subscribed for incoming packets and sent an initial byte. Outgoing
 * commands queue in dataList and drain on a 0.08 s repeating invoke, while validated incoming
 * packets are decoded to a float and forwarded to TmpMSg according to switch_state. The battle
 * side spawns enemies on timers under several gating flags, watches the "enemy" container to end
 * an explore battle, and tracks score, lives and game over through statics shared with other
 * managers.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Vuforia;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class Xcode:MonoBehaviour
{
	private BluetoothDeviceScript bluetoothDeviceScript;
	/// <summary>
	/// Static so it survives scene reloads: Awake reads it to decide whether a new instance starts
	/// Bluetooth or destroys itself.
	/// </summary>
	public static bool connected = false;
	private GameObject rotationCube; 
	private string gyroData = "0"; 
	private int connectingTimeCount;
	private GameObject xcodeObj;
	private GameObject TmpMSGobj;
	private GameObject map_player;//地图上对应player
	
	private int scoreFontSize;
	private int scoreFontSizeLarge;
	public static int Score = 0;
    public static bool gameOver = false;

	
	private static string serviceUUID = "FFE5";
	private static string characteristicUUID = "FFE9";
 
	/// <summary>
	/// Holds the peripheral address captured during the scan, not its advertised name; every write
	/// and subscribe call targets it.
	/// </summary>
	private static string deviceName = string.Empty;
	/// <summary>
	/// FIFO of pending outgoing packets, drained by SendDataEngine one entry per tick.
	/// </summary>
	private List<byte[]> dataList = new List<byte[]>();
	/// <summary>
	/// Starts as a string so the first queued byte array can never match it and is always sent.
	/// </summary>
	private object currentData = "1";
	private bool key = true;
	private bool is_receive_ult = true;
	private bool sendComplete = true;
	
	public static bool connectionLose = true;
	private AsyncOperation async;

	public static bool show_socre_label = true;

	private bool connectedKey;

	/// <summary>
	/// Bumped by is_connet; make_connet_date compares it with tenmp_i_is_connet to see whether
	/// anything arrived since its last run.
	/// </summary>
	private int i_is_connet;
	private int tenmp_i_is_connet;
	private int i_is_connet_num;

	private string line_data;
	/// <summary>
	/// Reinterprets the float's bits as a uint and reverses the bytes, so on a little-endian device
	/// 1.0f gives "3F800000".
	/// </summary>
	public string FloatToHex(float floatValue)
	{
		uint intFloatValue = BitConverter.ToUInt32(BitConverter.GetBytes(floatValue), 0);
		byte[] floatValuebytes = BitConverter.GetBytes(intFloatValue);
		Array.Reverse(floatValuebytes);
		return BitConverter.ToString(floatValuebytes).Replace("-", string.Empty);
	}
	
	/// <summary>
	/// Inverse of FloatToHex: the hex text is parsed as a uint whose bytes are reread as a float,
	/// so "3F800000" yields 1.0f on a little-endian device.
	/// </summary>
	public float HexToFloat(string hexString)
	{
		uint num = uint.Parse(hexString, System.Globalization.NumberStyles.AllowHexSpecifier);
		print("************************"+num);
		byte[] floatVals = BitConverter.GetBytes(num);
		print("************************"+floatVals);
		return BitConverter.ToSingle(floatVals, 0);
	}



	void Awake()
	{
		// Font size follows screen width, e.g. 1080 px gives 43 and the enlarged size (int)(43 *
		// 1.1) = 47.
		scoreFontSize = Screen.width/25;
		scoreFontSizeLarge = (int)(scoreFontSize * 1.1f);
		currentSize = scoreFontSize;
		guiStyle.fontSize = scoreFontSize;


		// Once a connection has set connected, later copies of this object destroy themselves so
		// only one instance owns the Bluetooth link.
		if (connected == false){
			DontDestroyOnLoad (gameObject);
			Debug.Log("Scan function:" + 1);
			bluetoothDeviceScript = BluetoothLEHardwareInterface.Initialize (true, false, null, null);
			// The short delay gives the plugin time to initialize before scanning starts.
			Invoke("Scan",0.5f);
		} else {
			Destroy (gameObject);
		}

	
	}

	void Start () {
	
		xcodeObj = GameObject.Find ("Xcode");
		map_player = GameObject.Find ("3rdPerson");
		TmpMSGobj = GameObject.Find("TmpMSg");
	}

	/// <summary>
	/// IsInvoking prevents a second repeating schedule, which would double the spawn rate.
	/// </summary>
	void InitNewEnemy()
	{
		if (!IsInvoking("NewEnemy")) {
			InvokeRepeating ("NewEnemy", 0.0f, 3.0f);
		}
		if (SceneManager.GetActiveScene().name=="ExploreMode") {
			GameObject.Find ("Enamy_point1").GetComponent<AudioSource> ().Stop ();
		}
	}
	void ClearNewEnemy()
	{
		CancelInvoke("NewEnemy");
	}
	
	private void Scan(){  //搜寻蓝牙设备
		// The first advertisement whose name contains "ARCore" is connected; Connect stops the
		// scan so later matches are not processed.
		BluetoothLEHardwareInterface.ScanForPeripheralsWithServices (null, (address,name) => {}, (address,name,rssi,advertisingInfo) => {
			
			Debug.Log("Scan function:" + 3);
			Debug.Log("Scan function1:" + address + "_____" + name);
			if(name.Contains("ARCore")){
				
				Debug.Log("Scan function:" + address + "_____" + name);
				deviceName = address;
				Connect();
				connected = true;
			}
		});	
	}
	void SendEffectCmdComplete(){
	}
	/// <summary>
	/// Each run sends a fixed packet; if run repeatedly, 40 consecutive runs with no change in
	/// i_is_connet while exploreState is 0 are treated as a lost link.
	/// </summary>
	void make_connet_date()    //发送连接指令通知小车确认发送数据
	{
		byte[] data = { 0XFF, 0X55, 0X04, 0X00, 0X01, 0X01, 0X03 };
		xcodeObj.SendMessage ("SendDataToBLE", data);
		
		// Any change in the counter, or a nonzero explore state, resets the miss count so only an
		// unbroken run of 40 misses triggers the reconnect.
		if((tenmp_i_is_connet == i_is_connet) && ExploreManager.exploreState == 0 )
		{
			i_is_connet_num++;
			if(i_is_connet_num == 40)
			{
				print("dis connet");
				CancelInvoke("make_connet_date");
				loadingPageAn.is_Connect_ble = false;
				// Returns to the loading scene and scans again; Awake there finds connected still
				// true, so only this instance keeps running.
				SceneManager.LoadScene("Loading");
				Scan();
			}
		}
		else
		{
			i_is_connet_num = 0;

		}
		tenmp_i_is_connet = i_is_connet;
	}

	private void Connect(){
		BluetoothLEHardwareInterface.StopScan ();
		Debug.Log("Connect deviceName:" + deviceName);
		// The second callback starts the address upload on every call, but only a name containing
		// FFE5 in either case schedules the subscription and the handshake.
		BluetoothLEHardwareInterface.ConnectToPeripheral (deviceName, (connectAction) => {
		}, 
		(adress, name)  => {
			StartCoroutine(SendmacToServer(deviceName));
			if(name.Contains("FFE5") || name.Contains("ffe5"))
			{
				Invoke ("BLEConnectComplete", 1.1f);
				// Subscribing at 1.0 s comes before the handshake write at 1.1 s, so replies to
				// the handshake are not missed.
				Invoke ("GetBLEData", 1.0f);
			}
			
			
		},null,null);
	}

	IEnumerator SendmacToServer(string str){
		// The request is only made when a network is reachable; an error result is ignored and the
		// coroutine simply ends.
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
			print("124");
			yield return new WaitForEndOfFrame();
			WWW www = new WWW("http://www.device-registry.example/?m=Arcore&a=w_ble_mac&mac="+str);
			yield return www;
			if (www.error != null)
			{	
				yield return null;
			}
		}
	}

	private void BLEConnectComplete(){     //小车和手机连接上后发送字符串给小车
		byte[] data1 = { 0x05 };
		BluetoothLEHardwareInterface.WriteCharacteristic(deviceName,  "ff90", "ff93", data1, data1.Length, false, null);
		if(SceneManager.GetActiveScene().name == "Loading"){
			Camera.main.SendMessage("ConnectOk");
		}
		

		// Clearing connectionLose and setting connected here marks the link as usable for the rest
		// of the game.
		connectionLose = false;
		Xcode.connected = true;

	}
	void change_is_receive_ut()
	{
		is_receive_ult = true;
	}
	/// <summary>
	/// A null array returns an empty string rather than throwing.
	/// </summary>
	public static string ToHexString(byte[] bytes) //0xae00cf => "AE00CF"
	{
		string hexString = string.Empty;
		if (bytes != null)
		{
			StringBuilder strB = new StringBuilder();
			
			for (int i = 0; i < bytes.Length; i++)
			{
				strB.Append(bytes[i].ToString("X2"));
			}
			hexString = strB.ToString();
		}
		return hexString;
	}

	void is_connet()
	{
		i_is_connet++;
	}


	void GetBLEData(){	
		BluetoothLEHardwareInterface.SubscribeCharacteristic (deviceName, "FFE0", "FFE4", (characteristic) => {
		}, (characteristic, maData)=> {   
			Debug.Log("get_data_form_ble1:");
			// Only packets of at least 10 bytes with FF 55 at the start, 02 at index 3 and 0D 0A
			// at indexes 8 and 9 are decoded; anything else is dropped silently.
			if(maData != null && maData.Length >= 10 && maData[0] == 0xFF && maData[1] == 0x55 && maData[3] == 0x02 && maData[8] == 0x0D && maData[9] == 0x0A)
			{
				string tem_maData = ToHexString(maData);
				
				Debug.Log("get_data_form_ble2:"+tem_maData+"**************switch_state"+tem_maData);
				
				get_data_form_ble(tem_maData);
			}
		});
	}
	string switch_state = string.Empty;
	void change_switch_state(string str)
	{
		switch_state = str;
	}
	bool frist_set_NewEnemy = true;//第一次进入这个函数

	void get_data_form_ble(string str)
	{ Debug.Log("get_data_form_ble3:"+str+"*********** "); 
			// Each byte is two hex characters, so offsets 8, 10, 12 and 14 are bytes 4 to 7;
			// taking them in reverse turns a little-endian float into big-endian hex, e.g. bytes
			// 00 00 80 3F become "3F800000", which is 1.0.
			line_data = str.Substring(14, 2) + str.Substring(12, 2) + str.Substring(10, 2) + str.Substring (8, 2);
		
		
		Debug.Log("get_data_form_ble4:"+line_data+"***********"+HexToFloat(line_data)+"***switch_state"+switch_state );
		
		
		
		
		// TmpMSg is looked up again when missing, so a message object that appears after Start is
		// still found.
		if(TmpMSGobj ==null)
		{
			TmpMSGobj =  GameObject.Find("TmpMSg");
		}
		// Only the values 0 to 3 are forwarded in follow_line mode; in AI_mode every decoded value
		// goes to set_ultrasonic.
		if(HexToFloat(line_data) == 0 || HexToFloat(line_data) == 2 || HexToFloat(line_data) == 1 || HexToFloat(line_data) == 3)
		{
			if(switch_state == "follow_line" && TmpMSGobj!=null)
			{
				TmpMSGobj.SendMessage("set_follow_line_data",HexToFloat(line_data));
			}
		}
		
		if(switch_state == "AI_mode" && TmpMSGobj!=null)
		{
			Debug.Log("get_data_form_ble5:"+line_data+"***********"+HexToFloat(line_data)+"***switch_state"+switch_state );
			TmpMSGobj.SendMessage("set_ultrasonic",HexToFloat(line_data));
		}
	}

	void GetAndroidBLEData(string androidData)
	{
	}

//*********************************************************Send***********************************************************

	public static void SendData(byte[] data)
	{
		// Writes happen only while the explore state is 0; at any other state the packet is
		// discarded.
		if(ExploreManager.exploreState == 0)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				 BluetoothLEHardwareInterface.WriteCharacteristic(deviceName, "ffe5", "ffe9", data, data.Length, false, null);
			}
			else
			{
				BluetoothLEHardwareInterface.WriteCharacteristic(deviceName, "ffe5", "ffe9", data, data.Length, false, null);
			}
		}
	}

	public static void SendBLEData(byte[] data)
	{

		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		
		jo.Call("_SendData",data);
	}
	void SendDataEngine()
	{
		// Arrays compare by reference here, so a packet is skipped only when the very same array
		// object was just sent; a new array with equal contents is still sent.
		if(dataList.Count > 0)
		{
			if(!currentData.Equals(dataList[0]))
			{
				SendData(dataList[0]);
				currentData = dataList[0];
				dataList.RemoveAt(0);
			}else
			{
				dataList.RemoveAt(0);
			}
		}else
		{
			// The drain loop stops itself when the queue is empty; SendDataToBLE restarts it on
			// the next add.
			CancelInvoke("SendDataEngine");
		}
	}

	void SendDataToBLE(byte[] data)
	{
		dataList.Add(data);

		if (!IsInvoking("SendDataEngine"))
			InvokeRepeating("SendDataEngine",0,0.08f);
	}
	void re_init_ble()
	{
		// Clearing connected lets the next Awake treat Bluetooth as not yet set up.
		connected = false;
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		
		jo.Call("InitBLE");
	}

	bool set_NewEnemy ;
	bool get_Battery = true;
	void set_isFiring_true()
	{
		ARBattleManager.fireKey = true;
	}
	void set_get_Battery_false()
	{
		get_Battery = false;
	}
	void set_get_Battery_true()
	{
		get_Battery = true;
	}
	void set_NewEnemy_state_true()
	{
		set_NewEnemy = true;
	}
	void set_NewEnemy_state_false()
	{
		set_NewEnemy = false;
	}
	void re_set_Enemy_life_temp()
	{
		Invoke ("set_Enemy_life_temp", 12f);
	}
	void set_Enemy_life_temp()
	{
	}
	

	bool is_Frozen_all;
	void set_is_Frozen_all_true()
	{
		is_Frozen_all = true;

		// Each call schedules another release, and the first one to fire cancels the rest, so
		// repeated freezes end 8 s after the earliest call.
		Invoke ("set_is_Frozen_all_false", 8f);
	}
	void set_is_Frozen_all_false()
	{

		CancelInvoke ("set_is_Frozen_all_false");
		is_Frozen_all = false;

		PlayState.Frozen_all_state = false;
	}
	
	void create_one_Enemy(int i)
	{
		// k runs 1 to 140: R01 to R07 each take 3 values (about 2% each), R08 takes 19 and R09 to
		// R13 take 20 each (about 14% each).
		int k = UnityEngine.Random.Range(1, 141);
		
	
		string str = "Legs_Spider_Med";
		
		//R01
		if(k>=1 && k<=3)
		{
			str = "R01";
		}
		
		//R02
		else if(k>=4 && k<=6)
		{
			str = "R02";
		}
		
		//R03
		else if(k>=7 && k<=9)
		{
			str = "R03";
		}
		
		
		//R04
		else if(k>=10 && k<=12)
		{
			str = "R04";
		}
		//R05
		else if(k>=13 && k<=15)
		{
			str = "R05";
		}
		//R06
		else if(k>=16 && k<=18)
		{
			str = "R06";
		}
		//R07
		else if(k>=19 && k<=21)
		{
			str = "R07";
		}
		//R08
		else if(k>=22 && k<=40)
		{
			str = "R08";
		}
		//R09
		else if(k>=41 && k<=60)
		{
			str = "R09";
		}
		//R10
		else if(k>=61 && k<=80)
		{
			str = "R10";
		}
		//R11
		else if(k>=81 && k<=100)
		{
			str = "R11";
		}
		//R12
		else if(k>=101 && k<=120)
		{
			str = "R12";
		}
		//R13
		else if(k>=121 && k<=140)
		{
			str = "R13";
		}
		
		GameObject Enamy = (GameObject)Instantiate(Resources.Load(str));
		
		// Assigning transform.parent keeps the world pose, so the 0.2 scale set relative to
		// ImageTarget carries over when the enemy moves under the "enemy" container that the wave
		// monitors count.
		Enamy.transform.parent = GameObject.Find("ImageTarget").transform;
		
		Enamy.transform.position = GameObject.Find ("Pos" + i.ToString()).transform.position;
		Enamy.transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
		Enamy.transform.parent = GameObject.Find("enemy").transform;
		
	}

	void create_two_Enemy()
	{
		int[] i1 = { 1, 2 };
		int[] i2 = { 1, 3 };
		int[] i3 = { 1, 4 };
		int[] i4 = { 2, 3 };
		int[] i5 = { 2, 4 };
		int[] i6 = { 3, 4 };
		
	
		
		// Picks one of the six unordered pairs of spawn points 1 to 4 with equal odds.
		int i = UnityEngine.Random.Range(1, 7);
		
		
		if (i == 1)
		{
			for (int k = 0; k < i1.Length; k++)
			{
				
				create_one_Enemy(i1[k]);
			}
		}
		else if (i == 2)
		{
			for (int k = 0; k < i2.Length; k++)
			{
				create_one_Enemy(i2[k]);
			}
			
		}
		else if (i == 3)
		{
			for (int k = 0; k < i3.Length; k++)
			{
				create_one_Enemy(i3[k]);
			}
			
		}
		else if (i == 4)
		{
			for (int k = 0; k < i4.Length; k++)
			{
				create_one_Enemy(i4[k]);
			}
			
		}
		else if (i == 5)
		{
			for (int k = 0; k < i5.Length; k++)
			{
				create_one_Enemy(i5[k]);
			}
			
		}
		else if (i == 6)
		{
			for (int k = 0; k < i6.Length; k++)
			{
				create_one_Enemy(i6[k]);
			}
			
		}
		
		
	}
	
	void create_three_Enemy()
	{
		int i1 = UnityEngine.Random.Range(1, 5);
		
		int[] i2 = {1, 2, 3, 4 };
		
		for (int k = 0; k < i2.Length; k++)
		{
			
			// Spawns at every point except one chosen at random, giving three enemies.
			if(i2[k] !=  i1) { create_one_Enemy(i2[k]); }
		}
		
		
	}
	
	void create_four_Enemy()
	{
		
		int[] i2 = { 1, 2, 3, 4 };
		for (int k = 0; k < i2.Length; k++)
		{
			
			create_one_Enemy(i2[k]);
		}
		
		
	}
	void NewEnemy()
	{///随机新建敌人
		// Spawning needs the right scene, no game over, battery allowed, no freeze and
		// set_NewEnemy true; any failed check skips this tick without side effects.
		if ((SceneManager.GetActiveScene().name=="ExploreMode")||(SceneManager.GetActiveScene().name=="ChallengeMode"))
		{
			if (is_game_over == false)
			{
				if (get_Battery == true)
				{
					if (is_Frozen_all == false)
					{
						if (set_NewEnemy == true)
						{
							if (frist_set_NewEnemy == true && loadingPageAn.batlle_type != "ChallengeMode")//第一次进入循环，获得一起随机出现的数量
							{
								// Outside ChallengeMode a wave size of 5 to 9 ticks is drawn,
								// since the upper bound is exclusive, and the empty-field monitor
								// is started.
								NewEnemy_num = UnityEngine.Random.Range(5, 10);
								frist_set_NewEnemy = false;
								if (!IsInvoking("get_NewEnemy_num"))
								{
									InvokeRepeating("get_NewEnemy_num", 0.0f, 1.0f);
								}
							}
							// For i in 1 to 100: 50 and 100 give four enemies (2%), 20, 40, 60 and
							// 80 give three (4%), odd multiples of 5 give two (10%), and the other
							// 84 values give one.
							int i = UnityEngine.Random.Range(1, 101);

							if (i % 50 == 0)
							{
								create_four_Enemy();
							}
							else if (i % 20 == 0)
							{
								create_three_Enemy();
							}
							else if ((i % 5 == 0) && (i % 10 != 0))
							{
								create_two_Enemy();
							}
							else
							{
								int j = UnityEngine.Random.Range(1, 5);
								create_one_Enemy(j);
							}


							NewEnemy_num--;
							// Only outside ChallengeMode does the count end a wave, clearing
							// set_NewEnemy and re-arming the first-entry draw.
							if (NewEnemy_num == 0 && loadingPageAn.batlle_type != "ChallengeMode")
							{
								set_NewEnemy_state_false();
								frist_set_NewEnemy = true;
							}
						}
					}
				}
			}
		}
	}
//游戏是否结束
	bool is_game_over = false;
	void set_is_game_over_true()
	{
		is_game_over = true;
	}

	int NewEnemy_num ;//一次随机生成的敌人数量
	int NewEnemy_num_1;//检测是否结束生成敌人
	
	void get_NewEnemy_num()
	{
		if (is_game_over == false && loadingPageAn.batlle_type != "ChallengeMode")
		{
			NewEnemy_num_1 = (GameObject.Find ("enemy").transform.GetChildCount ());
			
			// Once spawning has stopped and the container is empty, a second monitor is started to
			// confirm it before the battle ends.
			if (NewEnemy_num_1 == 0 && !set_NewEnemy && !IsInvoking("get_NewEnemy_num_agian"))
			{
				InvokeRepeating("get_NewEnemy_num_agian",0.0f,1.0f);
			}
		}
		else
		{
			CancelInvoke("get_NewEnemy_num");
		}
	}
	void get_NewEnemy_num_agian()
	{
		if (is_game_over == false)
		{
			NewEnemy_num_1 = (GameObject.Find ("enemy").transform.GetChildCount ());
			
			if (NewEnemy_num_1 == 0)
			{
				// Setting exploreState to 0 also re-enables SendData writes and the
				// make_connet_date timeout check.
				ExploreManager.exploreState = 0;
				CancelInvoke("get_NewEnemy_num");
				CancelInvoke("get_NewEnemy_num_agian");
				
				
				GameObject.Find("TmpMSg").SendMessage("chage_is_battle_state");
				if (map_player != null)
				{
					map_player.SendMessage("player_to_begian_state");
					map_player.SendMessage("set_Enamy_point");
					
					map_player.SendMessage("set_is_not_battle_true");
					
				}
				else
				{
					map_player = GameObject.Find("3rdPerson");
					map_player.SendMessage("player_to_begian_state");
					map_player.SendMessage("set_Enamy_point");
					
					map_player.SendMessage("set_is_not_battle_true");
				}
			}
		}
		else
		{
			CancelInvoke("get_NewEnemy_num");
		}
		
	}
	
	
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
			if (SceneManager.GetActiveScene().name=="Loading")
			{
				Camera.main.SendMessage("ConnectOk");
			}
		}
		
		// With allowSceneActivation false, loading holds at 0.9 progress; activation is granted
		// here once that point is reached.
		if (async != null)
		{
			if (async.progress >= 0.9f)
			{
				async.allowSceneActivation = true;
				async = null;
			}
		}
	}
	
	
	
	int currentSize;
	public GUIStyle guiStyle;
	void GetScore(int sco)
	{
		// The score label is shown at the larger size for 0.07 s as a pulse on every score gain.
		currentSize = scoreFontSizeLarge;
		Score = Score + sco;
		Invoke("ResetFontSize",0.07f);
	}
	
	void ResetFontSize()
	{
		currentSize = scoreFontSize;
	}
	
	
	void set_show_socre_label_false()
	{
		show_socre_label = false;
	}
	void set_show_socre_label_true()
	{
		show_socre_label = true;
	}
	void OnGUI ()
	{
		if(SceneManager.GetActiveScene().name.Equals ("ChallengeMode") && show_socre_label){
			guiStyle.fontSize = currentSize;
			GUILayout.Label ("\t" + Score.ToString(), guiStyle);
		}
	}
	
	
	
	void later_show_socre_label_true()
	{
		Invoke("set_show_socre_label_true",1.5f);
	}
	
	GameObject Effects;
	
 	bool plyer_Invincible;

	void destroy_Effects()
	{
		GameObject.Destroy (Effects);
	}
	void plyer_Invincible_true()
	{
		plyer_Invincible = true;
	}
	void plyer_Invincible_false()
	{
		plyer_Invincible = false;
	}

	void PlayerGetHit(){
		if (!gameOver && !ARBattleManager.playerInvincible && ARBattleManager.mode == ARMode.challenge) {

			// The local invincibility flag skips the life loss, but the life checks below still
			// run.
			if(!plyer_Invincible)
				ARBattleManager.playerLife--;
			
			// Lives start at 5; each hit hides the icon numbered one above the remaining life,
			// e.g. life 4 hides life5, and 0 ends the game.
			if (ARBattleManager.playerLife == 0) {
				
			
				GameObject tem_obj = GameObject.Find("enemy");
					// Destroy is deferred to the end of the frame, so the child count and indexes
					// stay stable while this loop runs.
					for(int i = 0; i< tem_obj.transform.GetChildCount(); i ++)
					{
						Effects = (GameObject)Instantiate(Resources.Load("Explosion_004"));
						
						
						
						Effects.transform.position = tem_obj.transform.GetChild(i).position;
						Effects.transform.rotation = tem_obj.transform.GetChild(i).rotation;
						tem_obj.transform.GetChild(i).GetComponent<AudioSource>().Play();
						
						GameObject.Destroy(tem_obj.transform.GetChild(i).gameObject);
						// Effects keeps only the last explosion, so destroy_Effects can remove
						// just that one; each explosion is also destroyed after 1 s.
						GameObject.Destroy(Effects, 1f);
					}
				
				gameOver = true;
				GameObject.Find ("life1").SetActive (false);
				Debug.Log ("Game Over");
				GameObject gameOverObj = GameObject.Find ("GameOver").transform.GetChild (0).gameObject;
				GameObject.Find ("GameOver").transform.GetChild (0).GetChild (2).GetComponent<TextMesh> ().text = Score.ToString();

				gameOverObj.GetComponent<AudioSource>().Play ();	
				set_show_socre_label_false();
				
				gameOverObj.SetActive (true);
				iTween.ScaleTo(gameOverObj, iTween.Hash("scale",new Vector3(1.0f,1.0f,1.0f),
			                "islocal",true,
			                "time",0.3f,
			                "easetype",iTween.EaseType.easeInOutExpo));
				TmpMSG.controllerIsActive = false;
				GameObject joystick = GameObject.Find ("Movejoystick");
				if (joystick != null) {
					joystick.GetComponent<EasyJoystick> ().enable = false;
				}
				joystick = GameObject.Find ("Firebutton");
				if (joystick != null) {
					joystick.GetComponent<EasyButton> ().enable = false;
				}
				joystick = GameObject.Find ("ChangeWeapon");
				if (joystick != null) {
					joystick.GetComponent<EasyButton> ().enable = false;
				}
				joystick = GameObject.Find ("Occlusion_vuforia");
				if (joystick != null) {
					joystick.GetComponent<EasyButton> ().enable = false;
				}
				// Stops the repeating spawn so no enemies appear behind the game-over screen.
				ClearNewEnemy ();
			} else if (ARBattleManager.playerLife == 4) {
				GameObject.Find ("life5").SetActive (false);
			} else if (ARBattleManager.playerLife == 3) {
				GameObject.Find ("life4").SetActive (false);
			} else if (ARBattleManager.playerLife == 2) {
				GameObject.Find ("life3").SetActive (false);
			} else if (ARBattleManager.playerLife == 1) {
				GameObject.Find ("life2").SetActive (false);
			}
		}
	}
	
	
	
	
	
	void BackToMenu(){
		GameObject.Find("ARCamera").GetComponent<VuforiaBehaviour>().enabled = false;
		show_socre_label = false;


		CancelInvoke();
		ResetSceneData();

		CancelInvoke();
		gameOver = false;
		// The menu loads in the background and Update activates it once loading reaches 0.9.
		async = SceneManager.LoadSceneAsync("Menu");
		async.allowSceneActivation = false;
	}
	void Reload(){
		gameOver = false;
		ResetSceneData();

		CancelInvoke();
		async = SceneManager.LoadSceneAsync("ChallengeMode");
		async.allowSceneActivation = false;
	}
	
	void ResetSceneData(){
		// Restores the difficulty, score, five lives and spawning flag that a fresh ChallengeMode
		// run expects.
		EnemyManager.game_difficulty = 0;
		EnemyManager.f_spee = 1;
		
		Score = 0;
		ARBattleManager.playerLife = 5;
		is_game_over = false;
	}

}
