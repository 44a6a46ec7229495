/*
 * Finds and caches the first Feature in the scene. Show and Hide toggle it by moving it to the
 * local origin or 1500 units along x.
 */
using UnityEngine;
public class Feature : MonoBehaviour
{
    private static Feature instance;
    public static Feature Instance { get { if (instance == null) instance = GameObject.FindObjectOfType<Feature>(); return instance; } }

    public void Show()
    {
        gameObject.transform.localPosition = Vector3.zero;
    }
    public void Hide()
    {
        gameObject.transform.localPosition = new Vector3(1500, 0, 0);
    }
}
