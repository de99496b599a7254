/*
 * Moves the object every frame along a direction picked once in Start, optionally drifting along
 * Physics.gravity too.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour {
	public bool gravity = false;
	private Vector3 dir;
	public float speed = 30f;
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;
	
	void Start () {
		// The random angles become a unit vector, and Scale zeroes the components where axis is 0,
		// so the default forward axis keeps only z.
		dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)).normalized;
		dir.Scale(axis);
		dir += baseDir;
	}
	
	void Update () {
		transform.Translate(dir * speed * Time.deltaTime);
		
		if (gravity) {
			transform.Translate(Physics.gravity * Time.deltaTime);
		}
	}
}
