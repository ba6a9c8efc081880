/*
 * Ends a level on trigger entry: an FPSPlayer collider advances through MenuGamePlay's win
 * handler, and a collider tagged Player loads the Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class LevelClearScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	void OnTriggerEnter (Collider c) {
        if (c.GetComponent<FPSPlayer>())
        {
            GameObject.Find("Gameplay").GetComponent<MenuGamePlay>().WinPanelContinue();
        }
        if (c.tag == "Player")
        {
            SceneManager.LoadScene("Menu");
        }
    }
}
