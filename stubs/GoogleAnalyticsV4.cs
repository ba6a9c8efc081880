// Stand-in for the GoogleAnalyticsV4 analytics service: it writes each call to the log.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void StartSession ()
	{
		Debug.Log ("Analytics: session started");
	}

	public void LogScreen (string title)
	{
		Debug.Log ("Analytics screen: " + title);
	}
}
