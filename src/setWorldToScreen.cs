using UnityEngine;
using UnityEngine.UI;

public class setWorldToScreen : MonoBehaviour
{
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{

    }
}
