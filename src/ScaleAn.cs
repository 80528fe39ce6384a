/*
 * Pulses the local scale between 0.2 and 0.08 without end. Each tween takes 0.5 s linearly, and
 * its oncomplete starts the other tween.
 */
using UnityEngine;

public class ScaleAn : MonoBehaviour {

	// Use this for initialization
	void Start () {
		ScaleUp ();
	}

void ScaleUp () {  
	iTween.ScaleTo(gameObject,iTween.Hash("x" ,0.2f, "y",0.2f , "z" , 0.2f , "islocal",true,"oncomplete" , "ScaleDown" ,"oncompletetarget",gameObject,"easetype" , iTween.EaseType.linear, "time", 0.5f));
}

void ScaleDown () {
	iTween.ScaleTo(gameObject,iTween.Hash("x" ,0.08f ,"y" , 0.08f , "z" , 0.08f ,"islocal",true, "oncomplete" , "ScaleUp" ,"oncompletetarget",gameObject,"easetype" , iTween.EaseType.linear , "time" , 0.5f));
	}

	// Update is called once per frame
	void Update () {
		
	}
}
