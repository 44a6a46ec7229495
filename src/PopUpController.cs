using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A yes/no popup. It sits under a backdrop object: callers open it by activating
/// transform.parent, and closing hides that same parent.
/// </summary>
public class PopUpController : MonoBehaviour
{
    public Text txtTitle;

    public void SetTitle(string title)
    {
        txtTitle.text = title;
    }

    /// <summary>
    /// Closes the popup as the No button does, leaving whatever it offered undone.
    /// </summary>
    public void OnBtnNoClick()
    {
        transform.parent.gameObject.SetActive(false);
    }
}
