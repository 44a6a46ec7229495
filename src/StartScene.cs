using UnityEngine;
using UnityEngine.SceneManagement;
public class StartScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Loads by scene name, so the scene must be in the build settings under this exact name.
    /// </summary>
    public void loadSceneLoading() {
        SceneManager.LoadScene("1.Loading");
    }
}
