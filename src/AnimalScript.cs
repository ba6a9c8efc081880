/*
 * Drives an animal's Animator from static flags shared by every instance. Within 45 units of the
 * player, Run or Shoot picks running or hitting, and TakeHit plays a one-second hit reaction only
 * within 10 units.
 */
using ActionCode.WolfAI;
using UnityEngine;
using System.Collections;

public class AnimalScript : MonoBehaviour
{

	private float distanceToTarget;
	public GameObject player;
	private Animator animator;
	public static bool idle;
	public static bool Run;
	public static bool Shoot;
	
	void Start ()
	{

	animator = this.GetComponent<Animator> ();
	}

	// Update is called once per frame
	void Update ()
	{
	distanceToTarget =Vector3.Distance(this.transform.root.position, player.transform.position);
		Debug.Log ("RUN: " + Run + "\nAttack:" + Shoot);
		if (distanceToTarget<45f) {
		if (Run) {
				animator.SetBool("Running", true);
				animator.SetBool("Hitting", false);
			}

			// Shoot is checked after Run, so when both flags are true Hitting wins for that frame.
			if (Shoot) {
				animator.SetBool ("Hitting", true);
				animator.SetBool("Running", false);}
		}
	}

	public void TakeHit ()
	{
		if (distanceToTarget<10f) {
			animator.SetBool ("TakeHit", true);
			animator.SetBool("Running", false);
			animator.SetBool("Hitting", false);
			StartCoroutine("TakeHitCoroutine");
		}
	}

	/// <summary>
	/// Clears all three bools after one second of scaled time.
	/// </summary>
	IEnumerator TakeHitCoroutine()
	{
		yield return new WaitForSeconds(1f);
		animator.SetBool ("TakeHit", false);
		animator.SetBool("Running", false);
		animator.SetBool("Hitting", false);

	}
}
