/*
 * Keeps track of the energy containers that monsters attack in defense levels, and of the sprites
 * shown with them. Start sorts the children: the first four are energy containers and the rest are
 * sprite renderers. OnRestartGame fills ListEnergyTransform, the live target list that
 * OnGetTarget, OnHit and OnDestroyEnergy read, so it must run before those three are called.
 * Destroying the last container sets the player's game over. The player's game-over and win events
 * hide everything.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnergyContainerManager : MonoBehaviour
{
    public static EnergyContainerManager Instance { get; private set; }
    /// <summary>
    /// Holds the containers still standing, and only these can be hit or chosen as targets. It
    /// stays null until onRestartGame runs.
    /// </summary>
    public List<Transform> ListEnergyTransform { get; private set; }
    List<EnergyContainerHandle> ListEnergyItems;

    List<SpriteRenderer> ListRenderer;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

	// Use this for initialization
	void Start ()
    {
        PlayerController.Instance.playerGameOver += onGameOver;
        PlayerController.Instance.playerGameWin += onGameWin;

        ListEnergyItems = new List<EnergyContainerHandle>();

        ListRenderer = new List<SpriteRenderer>();

        // Sorting is by child index, so child order in the hierarchy matters: indices 0 to 3 are
        // read as containers and later children as sprites. Children without the wanted component
        // are skipped, and the Contains checks keep duplicates out.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (i < 4)
            {
                EnergyContainerHandle item = transform.GetChild(i).GetComponent<EnergyContainerHandle>();
                if (item != null && !ListEnergyItems.Contains(item))
                {
                    ListEnergyItems.Add(item);
                }
            }
            else
            {
                SpriteRenderer item = transform.GetChild(i).GetComponent<SpriteRenderer>();
                if(item != null && !ListRenderer.Contains(item))
                {
                    ListRenderer.Add(item);
                }
            }
        }
    }

    void OnDestroy()
    {
        PlayerController.Instance.playerGameOver -= onGameOver;
        PlayerController.Instance.playerGameWin -= onGameWin;
    }

    //public
    public void OnRestartGame()
    {
        ModelLevel model = GameManager.Instance.modelLevel;
        // Only defense levels restore the containers, and other level types leave them as they
        // are.
        if (model.type == GameSupport.LEVEL_TYPE.DEFENSE)
        {
            onRestartGame();
        }
    }

    public void OnClearData()
    {
        for (int i = 0; i < ListEnergyItems.Count; i++)
        {
            ListEnergyItems[i].gameObject.SetActive(false);
        }
    }

    public void OnDestroyEnergy(EnergyContainerHandle item)
    {
        if (ListEnergyTransform.Contains(item.transform))
        {
            ListEnergyTransform.Remove(item.transform);

            PlayerController.Instance.OnDestroyEnergy();
        }

        // The count is checked even when the item was already removed, so a repeat call on an
        // empty list sets game over again.
        if (ListEnergyTransform.Count == 0)
        {
            PlayerController.Instance.OnSetStateGameOver();
        }
        else
        {
            ListMonsterHandle.Instance.OnRefreshTaget();
        }
    }
    public Transform OnGetTarget()
    {
        if (ListEnergyTransform.Count > 0)
        {
            // The upper bound of the integer Random.Range is exclusive, so with 3 containers the
            // index is 0, 1 or 2.
            int index = Random.Range(0, ListEnergyTransform.Count);
            return ListEnergyTransform[index];
        }

        // When no container is left, monsters fall back to targeting the player.
        return PlayerController.Instance.transform;
    }

    public void OnHit(Transform target, float hp)
    {
        // Hits on a container that was already destroyed are ignored.
        if(ListEnergyTransform.Contains(target))
        {
            EnergyContainerHandle item = target.GetComponent<EnergyContainerHandle>();
            item.OnHit(hp);
        }
    }

    //private
    void onRestartGame()
    {
        // A new list is built on each restart, so containers destroyed in the last round become
        // targets again.
        ListEnergyTransform = new List<Transform>();

        for (int i = 0; i < ListEnergyItems.Count; i++)
        {
            // Every container is reset to 500 before any start animation plays.
            ListEnergyItems[i].OnSetData(500f);
            ListEnergyTransform.Add(ListEnergyItems[i].transform);
        }

        //set anim
        for (int i = 0; i < ListEnergyItems.Count; i++)
        {
            ListEnergyItems[i].OnPlayAnimationStart();
        }

        for(int i = 0; i < ListRenderer.Count; i++)
        {
            ListRenderer[i].gameObject.SetActive(true);
        }
    }

    void onGameOver()
    {
        for (int i = 0; i < ListEnergyItems.Count; i++)
        {
            ListEnergyItems[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < ListRenderer.Count; i++)
        {
            ListRenderer[i].gameObject.SetActive(false);
        }
    }

    void onGameWin()
    {
        for (int i = 0; i < ListEnergyItems.Count; i++)
        {
            ListEnergyItems[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < ListRenderer.Count; i++)
        {
            ListRenderer[i].gameObject.SetActive(false);
        }
    }
}
