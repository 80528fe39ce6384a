using UnityEngine;

public class ExploreManager : MonoBehaviour 
{
	public static int exploreState=0;
	// Use this for initialization
	void Start ()
	{
		// Statics outlive scene loads, so each scene start resets this.
		exploreState = 0;
	}
}
