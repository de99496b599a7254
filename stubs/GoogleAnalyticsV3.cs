// Plain stand-in of the analytics plug-in (not the plug-in): each call prints one line of what it would send.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void StartSession() { Debug.Log("Analytics: session started"); }
	public void LogScreen(string title) { Debug.Log("Analytics: screen " + title); }
}
