/*
 * Plays the splash animation, then plays this object's AudioSource at 0.1, 0.6 and 0.9 seconds,
 * and loads scene index 1 after 2.3 seconds; the two coroutines run side by side.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {

	public AudioClip Bubble;
	private bool SplashFlag = false;

	// Use this for initialization

	void Start ()
	{
		GetComponent<Animator> ().SetTrigger ("Splash");
		StartCoroutine (SoundDelays ());
		StartCoroutine (Delay ());
	}

	IEnumerator SoundDelays ()
	{
		yield return new WaitForSeconds (0.1f);
		transform.GetComponent<AudioSource> ().Play ();

		yield return new WaitForSeconds (0.5f);
		transform.GetComponent<AudioSource> ().Play ();

		yield return new WaitForSeconds (0.3f);
		transform.GetComponent<AudioSource> ().Play ();
	}

	IEnumerator Delay ()
	{
		yield return new WaitForSeconds (2.3f);
		Application.LoadLevel (1);
	}
}
