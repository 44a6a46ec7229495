/*
 * Scene marker for locking a map. It shows the player's total stars against the stars a map type
 * needs, and toggles the lock, star and text renderers.
 */
using UnityEngine;

public class ModelMapUnlock : MonoBehaviour {

	[SerializeField]
	public GameSupport.MAP_TYPES type = GameSupport.MAP_TYPES.GRAY_1;
	public TextMesh textValue;
	public MeshRenderer textRenderer;
	public SpriteRenderer rendererName;
	public SpriteRenderer rendererStar;
	public SpriteRenderer rendererLock;


	// Use this for initialization
	void Start () {
		// Copies the name sprite's sorting layer and order to the text mesh renderer, so the text
		// draws at the same depth as the name.
		this.textRenderer.sortingLayerName = this.rendererName.sortingLayerName;
		this.textRenderer.sortingOrder = this.rendererName.sortingOrder;
	}

	public void OnHide(){		
		this.gameObject.SetActive (false);
	}

	public void OnLockMap(){
		this.rendererLock.gameObject.SetActive (true);
	}

	public void OnUnLockMap(){
		this.rendererLock.gameObject.SetActive (false);
		this.rendererStar.gameObject.SetActive (false);
		this.textRenderer.gameObject.SetActive (false);
	}

	public void OnSelectMap () {
		this.OnHide ();
	}

	public void OnDeselectMap () {
		this.gameObject.SetActive(true);
	}

	public void OnShow(GameSupport.MAP_TYPES _type){
		this.type = _type;
		this.gameObject.SetActive (true);
		// The text reads "total/required"; 30 stars against GREEN_3 shows 30/70.
		this.textValue.text = GameManager.Instance.modelGameMap.totalStar + "/" + onGetStarUnlockMap (_type);
	}

	private int onGetStarUnlockMap(GameSupport.MAP_TYPES type){
		// GRAY_1 returns 0 directly, without the GameManager map lookup.
		if (type == GameSupport.MAP_TYPES.GRAY_1) {
			return 0;
		}
		return GameManager.Instance.OnGetModelMap (type).OnGetStarUnlockMap ();
	}
}
