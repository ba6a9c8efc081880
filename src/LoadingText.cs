using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class LoadingText : MonoBehaviour {
	public GameObject Loadingtext;

	// Use this for initialization
	void Start () {
	

	}
	
	// Update is called once per frame
	void Update () {
		// Shows the build index as the level number, so scene build order must match level
		// numbering.
		Loadingtext.GetComponent<Text> ().text = "Level "+SceneManager.GetActiveScene().buildIndex.ToString(); 
	}
}
