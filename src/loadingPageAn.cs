/*
 * Runs the menu scene: it reveals the mode choices, turns a click on one into the shared static
 * battle settings, and loads that mode's scene in the background. ConnectOk runs from Start when
 * the active scene is "Menu", or when T is pressed. It moves and scales SearchingMode and
 * EndlessMode apart, and its last tween calls HideText, which swaps the loading text for the
 * Explore and Challenge choices. After a choice, Update spins loadingObj every frame and lets the
 * new scene activate only once loading reaches 0.9.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class loadingPageAn: MonoBehaviour
{
    public GameObject SearchingMode;
    public GameObject EndlessMode;
    public GameObject LoadingText;
    public GameObject ExploreMode;
    public GameObject ChanllengeMode;
    public GameObject bGObj;
    public GameObject loadingObj;
    public GameObject[] menuText;
    public static bool is_Connect_ble;
    public static string batlle_type="ExploreMode";
    private Ray ray;
	private RaycastHit hit;
	private AsyncOperation async;
    // Use this for initialization
    void Start()
    {
        Xcode.Score = 0;
        EnemyManager.f_spee = 1;
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            		ConnectOk();
        }


    }

    // Update is called once per frame
    void Update()
    {

        // T sets Xcode.connected and runs the same reveal that Start runs in the Menu scene.
        if (Input.GetKeyDown(KeyCode.T))
        {
            Xcode.connected = true;
            ConnectOk();
        }

        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                // The mode is chosen by the hit collider's GameObject name, so these strings must
                // match the scene objects exactly.
                if (hit.collider.name == "ChallengeMode")
                {
                    Xcode.show_socre_label = true;
                    HideAllText();
                    bGObj.SetActive(true);
                    batlle_type = "ChallengeMode";
                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                    ARBattleManager.mode = ARMode.challenge;
                    // With activation held back, Unity loads the scene but does not switch to it,
                    // and progress stops at 0.9 until activation is allowed below.
                    async =  SceneManager.LoadSceneAsync("ChallengeMode");
                    async.allowSceneActivation = false;
                }
                else if (hit.collider.name == "ExploreMode")
                {
                    Xcode.show_socre_label = false;
                    HideAllText();
                    bGObj.SetActive(true);
                    batlle_type = "ExploreMode";
                    ARBattleManager.mode = ARMode.explore;
                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                    async = SceneManager.LoadSceneAsync("ExploreMode");
                    async.allowSceneActivation = false;
                }
            }
        }
        // async is never cleared, so once a mode is chosen this block runs every frame. The spin
        // is -150 degrees per second about z, so after 0.4 s the indicator has turned 60 degrees.
        if (async != null) {
			if (!loadingObj.activeSelf) {
				loadingObj.SetActive (true);
			}
			loadingObj.transform.Rotate (new Vector3 (0, 0, -150 * Time.deltaTime));
			// Unity reports 0.9 when loading is done and only activation remains, so checking for
			// 1.0 here would never switch scenes.
			if (async.progress >= 0.9f) {
				async.allowSceneActivation = true;
			}
		}
    }

    private void ConnectOk()
    {
        is_Connect_ble = true;
        if (!SearchingMode.active)
        {
            SearchingMode.SetActive(true);
        }
        if (!EndlessMode.active)
        {
            EndlessMode.SetActive(true);
        }
        iTween.ScaleTo(SearchingMode, iTween.Hash("scale", new Vector3(0.3f, 0.3f, 0.3f), "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInExpo));
        iTween.MoveTo(SearchingMode, iTween.Hash("x", -2.8f, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInExpo));
        iTween.ScaleTo(EndlessMode, iTween.Hash("scale", new Vector3(0.3f, 0.3f, 0.3f), "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInExpo));
        iTween.MoveTo(EndlessMode, iTween.Hash("x", 2.8f, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInExpo));

        // This is the only tween given an oncomplete callback. All five tweens last 0.5 s, so
        // HideText runs by name on this gameObject once the reveal has finished.
        iTween.RotateTo(EndlessMode, iTween.Hash("z", -90, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInExpo, "oncomplete", "HideText", "oncompletetarget", gameObject));

    }

	private void HideText()
	{
		LoadingText.SetActive(false);
        ExploreMode.SetActive(true);
        ChanllengeMode.SetActive(true);

    }
    private void HideAllText()
    {
        LoadingText.SetActive(false);
        ExploreMode.SetActive(false);
        ChanllengeMode.SetActive(false);

    }
}
