/*
 * Only holds GameObject arrays assigned in the Inspector; it has no behavior.
 */
using UnityEngine;

public class ComponentsLocation : MonoBehaviour
{
    public GameObject[] AberPiade;
    public GameObject[] Koche;

    public GameObject[] Others;
    public GameObject[] OthersLabeKhiabon;
}
