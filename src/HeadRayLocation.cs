/*
 * Holds a reference to a GameObject in its public, serialized Location field.
 */
using UnityEngine;

public class HeadRayLocation : MonoBehaviour {

	public GameObject Location;
}
