/*
 * Keeps the most recently awakened instance in Instance and spawns the tile-destroy effect under
 * the tile's parent, at the tile's local position.
 */
using UnityEngine;
using Achievements;

public class ParticleManager : MonoBehaviour {
    public GameObject TileDestroyEffectPrefab;


    static public ParticleManager Instance { get; set; }

    void Awake()
    {
        Instance = this;
    }

    public void PlayDestroyEffect(TileObject tileObject)
    {
        GameObject tileDestroyEffectObj = EffectSpawner.Instance.Spawn(TileDestroyEffectPrefab, tileObject.transform.parent.gameObject, tileObject.transform.localPosition);
        // Scale is set to one, so the effect does not keep whatever scale it had when spawned.
        tileDestroyEffectObj.transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
