/*
 * Creates an effect as a child of the given parent through NGUITools.AddChild, then places it at
 * the given local position. Awake stores the most recently woken spawner as Instance.
 */
using UnityEngine;

/// <summary>
/// 이펙트 프리팹을 부모 밑에 생성한다.
/// </summary>
public class EffectSpawner : MonoBehaviour {
	public static EffectSpawner Instance { get; set; }

	void Awake() {
		Instance = this;
	}

	public GameObject Spawn(GameObject prefab, GameObject parent, Vector3 localPosition) {
		GameObject effect = NGUITools.AddChild(parent, prefab);
		effect.transform.localPosition = localPosition;
		return effect;
	}
}
