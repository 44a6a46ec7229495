using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools the lightning bolts drawn between a shocked target and the targets the shock chains to,
/// as children of this transform; a bolt counts as free while its GameObject is inactive.
/// </summary>
public class LightningBoltManager : MonoBehaviour
{
    public static LightningBoltManager Instance { get; private set; }

    public GameObject prefabLightningBolt;

    List<LightningBoltHandle> ListLightningBolt = new List<LightningBoltHandle>();

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Returns a bolt stretched from one point to the other, still hidden until its OnPlay.
    /// </summary>
    public LightningBoltHandle OnCreateLightning(Vector3 from, Vector3 to, int sortingOrder)
    {
        LightningBoltHandle lightning = onGetLightning();
        lightning.OnSetData(from, to, sortingOrder);
        return lightning;
    }

    LightningBoltHandle onGetLightning()
    {
        for (int i = 0; i < ListLightningBolt.Count; i++)
        {
            if (!ListLightningBolt[i].gameObject.activeSelf)
            {
                return ListLightningBolt[i];
            }
        }

        GameObject go = Instantiate(prefabLightningBolt, Vector3.zero, Quaternion.identity, transform);
        go.name = "lightning_bolt";
        LightningBoltHandle lightning = go.GetComponent<LightningBoltHandle>();
        go.SetActive(false);
        ListLightningBolt.Add(lightning);
        return lightning;
    }
}
