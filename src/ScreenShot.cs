/*
 * Saves a screenshot every frame: RobotA0.png, RobotA1.png, and so on.
 */
using UnityEngine;

public class ScreenShot : MonoBehaviour
{
	int img;

	void Start()
	{
	}
	void Update()
	{
		Application.CaptureScreenshot ("RobotA" + img + ".png");
		img++;
		print ("img" + img);
	}
}
