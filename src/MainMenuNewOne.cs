/*
 * Stretches a texture over the screen, reuses or creates the global object, then starts a
 * two-second wait.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MainMenuNewOne : MonoBehaviour {

	public GUITexture guiTexture1;
	public GameObject globalPrefab;
	private GameObject instanceGlobalPrefab = null;

	// Use this for initialization
	void Start () {
	
		// Inset from (0,0) to the current screen size in pixels fills the screen.
		guiTexture1.pixelInset = new Rect(0, 0, Screen.width, Screen.height);

		// Unity names instances "Global(Clone)", so an existing one is reused, not duplicated.
		instanceGlobalPrefab = GameObject.Find("Global(Clone)");
		if(instanceGlobalPrefab == null)
		{
			instanceGlobalPrefab = Instantiate(globalPrefab, transform.position, Quaternion.identity) as GameObject;
		}

		StartCoroutine(LoadLevelSelectScene(2f));

	}

	IEnumerator LoadLevelSelectScene(float delayTime)
	{
		yield return new WaitForSeconds (delayTime);

	}

}
