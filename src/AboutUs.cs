/*
 * Toggles a version panel: odd-numbered calls of us_msg hide the mode objects and grow the version
 * object, and either a second call or the 5-second timer shrinks it and, half a second later,
 * show_loading brings the modes back.
 */
using UnityEngine;

public class AboutUs : MonoBehaviour {

	//游戏版本号
	public GameObject version;
	//对战模式
	public GameObject SearchingMode;
	//自由模式
	public GameObject EndlessMode;
	//闯关模式
	public GameObject ChallengeMode;
	//等待对手中模式
	public GameObject LoadingText;
	//探索模式
	public GameObject ExploreMode;
	/// <summary>
	/// Counts us_msg calls; its parity picks whether the panel opens or closes.
	/// </summary>
	private int i;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}
	//企业形象
	void us_msg()
	{
		if(IsInvoking("us_msg"))
			CancelInvoke("us_msg");
		i++;
		if( i%2==1)
		{	
			SearchingMode.SetActive(false);
			EndlessMode.SetActive(false);
			LoadingText.SetActive(false);
			iTween.ScaleTo(version, iTween.Hash("scale",new Vector3(0.5017668f,0.5017668f,0.5017668f),"islocal",true,"time",0.5f,"easetype",iTween.EaseType.easeInExpo));
			Invoke("us_msg",5f);
		}
		else{
			iTween.ScaleTo(version, iTween.Hash("scale",new Vector3(0,0,0),"islocal",true,"time",0.5f,"easetype",iTween.EaseType.easeInExpo));
			Invoke("show_loading",0.5f);
		}
	}
	void show_loading()
	{
		CancelInvoke("show_loading");
		SearchingMode.SetActive(true);
		EndlessMode.SetActive(true);
		//无ble显示等待对手
		if(!loadingPageAn.is_Connect_ble)
		{
			LoadingText.SetActive(true);
		}
	}
}
