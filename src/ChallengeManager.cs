using UnityEngine;

public class ChallengeManager : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Resets the shared static explore state so a fresh scene never inherits a stale value.
		ExploreManager.exploreState = 0;
	}
	// Update is called once per frame
	void Update () 
	{
	}
}
