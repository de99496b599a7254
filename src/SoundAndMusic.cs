using UnityEngine;

public class SoundAndMusic : Singleton<SoundAndMusic> {

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
