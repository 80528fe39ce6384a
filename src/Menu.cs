using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		Application.targetFrameRate = 60;

	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

    /// <summary>
    /// 进入AR战斗场景
    /// </summary>
    void EnterARBattle()
    {
        // The name must match a scene included in Build Settings.
        SceneManager.LoadScene("ctr_test");
    }
}
