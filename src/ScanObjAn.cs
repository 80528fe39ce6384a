using UnityEngine;

public class ScanObjAn : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
        // Scaling by deltaTime gives 80 degrees per second, about 1.33 per frame at 60 fps.
        this.transform.Rotate(new Vector3(0f, 0f, -80f * Time.deltaTime), Space.Self);
    }
}
