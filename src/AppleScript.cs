using UnityEngine;

public class AppleScript : MonoBehaviour {
	public GameObject Apple;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Spawns one Apple at twice unit scale and then removes the holder, so each holder drops an
	/// apple only once.
	/// </summary>
	public void DropApple (Vector3 point)
	{
		GameObject spawnedApple = Instantiate (Apple, point
		                                     
		                                     , Quaternion.identity) as GameObject;
		spawnedApple.transform.localScale = new Vector3 (2, 2, 2);
		Destroy (this.gameObject);
		
	}
}
