using UnityEngine;

public class EndPoint : MonoBehaviour {
    public GameObject Point;

    
	// تابعی که در هر فریم آپدیت اجرا می‌شود
	void FixedUpdate () {
        if(Point.transform.position.x <= 0)
        {
            Destroy(this.gameObject);
        }
	}
}
