/*
 * Gives the object a random local rotation in Start, masked per axis by rotation, then moves it
 * each frame along axis.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour {
	
	public bool gravity = false;
	private Vector3 dir;
	public float speed = 30f;
	public Vector3 rotation = Vector3.forward;
	public Vector3 axis = Vector3.forward;
	
	void Start () {
		dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f));
		dir.Scale(rotation);
		transform.localEulerAngles = dir;
	}
	
	void Update () {
		// With Space.Self, axis follows the randomized rotation.
		transform.Translate(axis * speed * Time.deltaTime, Space.Self);
	}
}
