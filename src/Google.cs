/*
 * At start, finds the GoogleAnalyticsV3 component on the GAv3 object, opens a session and logs the
 * loaded scene's name as a screen.
 */
using UnityEngine;

public class Google : MonoBehaviour {
    public GoogleAnalyticsV3 googleAnalytics;
    // Use this for initialization
    void Start() {
        googleAnalytics = GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>();
        googleAnalytics.StartSession();
        googleAnalytics.LogScreen(Application.loadedLevelName);
    }
}
