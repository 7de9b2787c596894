using UnityEngine;

/// <summary>
/// 활성화된 동안 크기를 맥동시킨다.
/// </summary>
public class ScaleAnimation : MonoBehaviour {
	public float speed = 6f;
	public float amount = 0.1f;

	void Update() {
		float s = 1f + (float)System.Math.Sin(Time.time * speed) * amount;
		transform.localScale = new Vector3(s, s, 1f);
	}
}
