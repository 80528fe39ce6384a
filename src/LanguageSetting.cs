/*
 * Picks a language index from the device's system language in Awake and, in Start, sets the
 * assigned labels and button captions to Chinese when that index is 1; otherwise the scene's
 * existing texts stay.
 */
using UnityEngine;

public class LanguageSetting : MonoBehaviour {
	public GameObject challengeText;
	public GameObject exploreText;
	public GameObject Linding;
	public GameObject BtnMenu;
	public GameObject BtnRetry;
	public GameObject GameOVer_title;
	/// <summary>
	/// Static, so other scripts can read the choice; 1 for any Chinese system language, 0
	/// otherwise.
	/// </summary>
	public static int languageState=0;



	// Use this for initialization
	void Awake () {
	//		状态判断
	//		0：默认英文
	//		1：中文
		//select language
		if(Application.systemLanguage==SystemLanguage.Chinese||Application.systemLanguage==SystemLanguage.ChineseSimplified||Application.systemLanguage==SystemLanguage.ChineseTraditional)
		{
			languageState=1;
		}else {
			languageState=0;
		}
		Debug.Log("Application.systemLanguage:"+Application.systemLanguage+"SystemLanguage.Chinese"+SystemLanguage.Chinese);
	
	}
	void Start () {




		if(languageState == 1){
			//title
			//update the mode name

			if(challengeText != null){
				challengeText.GetComponent<TextMesh>().text = "挑战模式";
			}
			if(exploreText != null){
				exploreText.GetComponent<TextMesh>().text = "探索模式";
			}

			if(Linding != null){
				Linding.GetComponent<TextMesh>().text = "搜索链接ARCore.";
			}
			if(BtnMenu != null){
				// The caption is read from the button's first child, so each button needs a
				// TextMesh there.
				BtnMenu.transform.GetChild(0).GetComponent<TextMesh>().text = "返回主页";
			}
			if(BtnRetry != null){
				BtnRetry.transform.GetChild(0).GetComponent<TextMesh>().text = "再来一次";
			}
			if(GameOVer_title != null){
				GameOVer_title.GetComponent<TextMesh>().text = "游戏结束";
			}
		}

	}
}
