/*
 * Turns the release of any EasyButton into a firing request sent to the object named Xcode.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour
{
void OnEnable ()
{
// Subscribe to all buttons' events.
EasyButton.On_ButtonUp += On_ButtonUp;
}

void OnDisable ()
{
// Unsubscribe
EasyButton.On_ButtonUp -= On_ButtonUp;
}

void OnDestroy ()
{
// Unsubscribe
EasyButton.On_ButtonUp -= On_ButtonUp;
}

void On_ButtonUp (string buttonName)
{
// The button name is ignored, so every button triggers the same message.
GameObject.Find("Xcode").SendMessage("set_isFiring_true");
}
}
