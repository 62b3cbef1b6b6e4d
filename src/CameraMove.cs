/*
 * Moves this object along its right axis at Speed units per second and shows the current speed and
 * the X distance from the start position.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraMove : MonoBehaviour
{
    public float Speed = 5;
    public Text txtSpeed;
    public Text txtMeter;
    public Vector3 startPos;
    // Update is called once per frame
    public void Update()
    {
        transform.Translate(transform.right * Speed * Time.deltaTime, Space.World);
        txtSpeed.text = Speed.ToString();
        txtMeter.text = (transform.position.x - startPos.x).ToString();
    }
    public void Awake()
    {
        // Captured in Awake, so the distance counts from where the object stood when it loaded.
        startPos = transform.position;
    }
    public void SpeedUp()
    {
        Speed++;
        txtSpeed.text = Speed.ToString();
    }
}
