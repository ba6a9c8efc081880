/*
 * Logs a screen view when the scene starts and another once the static levelEnded flag is set,
 * clearing the flag so each end logs once.
 */
using UnityEngine;

public class AnalyticsTrackScript : MonoBehaviour
{

	private GoogleAnalyticsV4 googleAnalytics;
	public static bool levelEnded;
	// Use this for initialization
	void Start ()
	{
	
	googleAnalytics = GameObject.Find ("GAv4").GetComponent<GoogleAnalyticsV4> ();
	googleAnalytics.StartSession ();
	googleAnalytics.LogScreen (Application.loadedLevelName + " Started");


	}
	
	// Update is called once per frame
	void Update ()
	{
	if (levelEnded == true) {
		googleAnalytics.LogScreen (Application.loadedLevelName + " Ended");
		levelEnded=false;
		}
	}


}
