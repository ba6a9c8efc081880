/*
 * Counts hits on a lion; the fourth DropBeef call spawns Beef 0.2 units above the hit point and
 * destroys the lion.
 */
using UnityEngine;

public class LionScript : MonoBehaviour {
	public GameObject Beef;
	private int hits;
	// Use this for initialization
	void Start () {
		hits=0;
	}

	public void DropBeef (Vector3 point)
	{
		hits++;
		Debug.Log ("Hit a lion" + hits);
		if(hits>3)
		{
		Instantiate (Beef, point + new Vector3 (0f, 0.2f, 0f), Quaternion.identity);
		Destroy (this.gameObject);
		}
	}
}
