/*
 * Each frame tests a circle at this wheel against mask and writes the result to the parent
 * vehicle's front flag when isw1 is set, otherwise the back flag; touching ground also resets the
 * flip counter.
 */
using UnityEngine;

public class WheelColliderScript : MonoBehaviour
{

	public bool isw1;
	public Vehicle2DController vehicle;
	public LayerMask mask;
	float radius;


	// Use this for initialization
	void Start ()
	{
		vehicle = transform.parent.gameObject.GetComponent<Vehicle2DController> ();
		CalculateOverlapCircleRadius ();
		
	}

	public void CalculateOverlapCircleRadius ()
	{
		// Scales with both this object's and the parent's x scale; for example 0.5 and 1 give a
		// radius of 1.4.
		radius = transform.localScale.x * 2.8f * transform.parent.localScale.x;
	}

	// Update is called once per frame
	void Update ()
	{
		if (Physics2D.OverlapCircle (transform.position, radius, mask.value)) {
			if (isw1) {
				vehicle.fronWheelOnGround = true;
			} else {
				vehicle.backWheelOnGround = true;
			}
			vehicle.ResetRotation ();
		} else if (isw1) {
			vehicle.fronWheelOnGround = false;
		} else {
			vehicle.backWheelOnGround = false;
		}
	}
}
