/*
 * Reveals a win rating by switching on the first N objects in a star list, one every half second,
 * with N picked from a rating string.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameWinAnimationManager : MonoBehaviour
{
    public List<GameObject> Stars;
    int count = 0;
    void Start()
    {
        
    }
    public void SetAnimation(string animationName)
    {
        // Any other string keeps the count from the previous call, or 0 before the first call.
        switch (animationName)
        {
            case "3star":
                count = 3;
                break;
            case "2star":
                count = 2;
                break;                
            case "1star":
                count = 1;
                break;
        }
        StartCoroutine(SetStars());

    }

    IEnumerator SetStars()
    {
        Debug.LogError(count);
        for (int i = 0; i < Stars.Count; i++)
        {
            // Stars past the count are turned off, so a lower rating hides stars an earlier call
            // showed; for example, "2star" with three stars shows indexes 0 and 1.
            if (i<count)
            {
                Stars[i].gameObject.SetActive(true);
            }
            else
            {
                Stars[i].gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    void Update()
    {
        
    }
}
