/*
 * Each frame follows the target's x plus xDistane and its y, keeping the camera's own z.
 */
using UnityEngine;

public class CameraFollower : MonoBehaviour {
    public GameObject target;
    public int xDistane;

    void Update () {
        transform.position = new Vector3(target.transform.position.x + xDistane,target.transform.position.y,transform.position.z);
	}
}
