// Stand-in for EasyTouch's on-screen controls: EasyButton raises On_ButtonUp when a press on it is
// released while it is enabled; EasyJoystick can be switched off. Nothing is drawn.
using System;
using UnityEngine;

public class EasyButton : MonoBehaviour
{
	public bool enable = true;
	public static event Action<string> On_ButtonUp;

	// Host: a press on the button is let go.
	public void Release()
	{
		if (enable && gameObject.activeInHierarchy) On_ButtonUp?.Invoke(name);
	}
}

public class EasyJoystick : MonoBehaviour
{
	public bool enable = true;
}
