/*
 * Only exposes a lerpPos reference, and Update is empty.
 */
using UnityEngine;

public class CoinLerp : MonoBehaviour {
    public GameObject lerpPos;

	// Update is called once per frame
	void Update () {
	
	}
}
