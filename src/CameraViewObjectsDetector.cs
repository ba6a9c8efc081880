using UnityEngine;

public class CameraViewObjectsDetector : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnTriggerEnter (Collider c)
	{
		Debug.Log ("Camera is viewing : " + c.name);
		// The match is by name, so the player object must be named exactly "FPS Player" for the
		// camera to end the game.
		if (c.name == "FPS Player") {
			MenuGamePlay.isGameOver = true;
		}
	}
}
