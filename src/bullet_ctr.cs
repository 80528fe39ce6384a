using UnityEngine;

/// <summary>
/// A bullet: flies forward and is gone after a few seconds if it hits nothing.
/// </summary>
public class bullet_ctr : MonoBehaviour {
	public float Hurt_num = 25;
	public float speed = 0.2f;

	void Start () {
		Destroy(gameObject, 3f);
	}

	void Update () {
		transform.Translate(Vector3.forward * speed);
	}
}
