using UnityEngine;

/// <summary>
/// On "TmpMSg": keeps the car's last readings and the battle flag, and stops AI mode.
/// </summary>
public class TmpMSG : MonoBehaviour
{
	public static bool controllerIsActive = true;
	public bool is_battle;
	public float follow_line_data;
	public float ultrasonic;

	void chage_is_battle_state()
	{
		is_battle = !is_battle;
	}

	void stop_AI_mode()
	{
		GameObject.Find("3rdPerson").SendMessage("set_AI_mode_false");
		GameObject.Find("Xcode").SendMessage("change_switch_state", string.Empty);
	}

	void set_follow_line_data(float f)
	{
		follow_line_data = f;
		print("follow_line_data:" + f);
	}

	void set_ultrasonic(float f)
	{
		ultrasonic = f;
		print("ultrasonic:" + f);
	}
}
