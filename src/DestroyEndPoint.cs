using UnityEngine;

public class DestroyEndPoint : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        if (transform.position.x < 0)
        {
            Destroy(this.gameObject.transform.parent.gameObject);
        }
	}
}
