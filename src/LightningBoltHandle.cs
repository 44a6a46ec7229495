using UnityEngine;

/// <summary>
/// One lightning bolt: a one-unit-long sprite laid between two points. OnPlay shows it for a
/// moment, then it hides itself and is free in LightningBoltManager's pool again.
/// </summary>
public class LightningBoltHandle : MonoBehaviour
{
    private const float TIME_SHOW = 0.2f;

    private Renderer render;

    void Awake()
    {
        render = GetComponent<Renderer>();
    }

    /// <summary>
    /// Centres the bolt between the points, turns it along the line and stretches it to the
    /// distance. It draws one order above the target it starts from.
    /// </summary>
    public void OnSetData(Vector3 from, Vector3 to, int sortingOrder)
    {
        Vector3 delta = to - from;
        float angle = (float)System.Math.Atan2(delta.y, delta.x) * Mathf.Rad2Deg;
        transform.position = (from + to) / 2f;
        transform.rotation = Quaternion.Euler(0, 0, angle);
        transform.localScale = new Vector3(delta.magnitude, 1, 1);
        if (render == null)
            render = GetComponent<Renderer>();
        if (render != null)
            render.sortingOrder = sortingOrder + 1;
    }

    public void OnPlay()
    {
        gameObject.SetActive(true);
        CancelInvoke("onHide");
        Invoke("onHide", TIME_SHOW);
    }

    void onHide()
    {
        gameObject.SetActive(false);
    }
}
