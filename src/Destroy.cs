using UnityEngine;

public class Destroy : MonoBehaviour {
    public float LongTime;
	// Use this for initialization
	void Start () {
        Destroy(this.gameObject, LongTime);
	}
}
