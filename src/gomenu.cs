using UnityEngine;
using UnityEngine.UI;

public class gomenu : MonoBehaviour {



	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	void g_omenu(){

		// Loads the scene by name, so "ctr_test" must be in the build settings.
		Application.LoadLevel ("ctr_test");

	}

}
