/*
 * Holds one public GameObject reference, Location, and has no behaviour of its own.
 */
using UnityEngine;


public class playerLocation : MonoBehaviour
{
	public GameObject Location;
}
