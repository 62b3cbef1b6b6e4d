/*
 * Removes this object's Rigidbody when it collides with a Ground-tagged collider.
 */
using UnityEngine;

public class onGroundDisRig : MonoBehaviour {

	void OnCollisionEnter (Collision collision)
	{
		if (collision.collider.CompareTag ("Ground"))
			Destroy (GetComponent<Rigidbody> ());
	}
}
