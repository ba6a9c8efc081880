/*
 * Swaps a camera for a wrecked prefab, spawned with an explosion at the parent's ExplosionPoint
 * position cached in Start.
 */
using UnityEngine;

public class CctvScript : MonoBehaviour {

	public GameObject ExplosionParticle;	
	Vector3 explosionPosition;
	public GameObject cctvPrefab;

	// Use this for initialization
	void Start () {
		explosionPosition = gameObject.transform.parent.transform.FindChild ("ExplosionPoint").position;
	}

	public void DestroyCamera()
	{
		Instantiate (ExplosionParticle,explosionPosition,Quaternion.identity);
		gameObject.transform.parent.gameObject.GetComponent<Animator> ().enabled = false;
		Destroy(gameObject);
		// Unity defers Destroy to the end of the frame, so the parent is still reachable after
		// this object's Destroy call.
		Destroy(gameObject.transform.parent.transform.FindChild("Base").gameObject);
		Destroy(gameObject.transform.parent.transform.FindChild("ObjectDetector").gameObject);
		Instantiate (cctvPrefab,explosionPosition,Quaternion.identity);
	}
}
