/*
 * Spins Player about its local Y axis. A touch that starts on a ClickLayer collider drags the
 * angle. After AutoRotateAfter seconds without a drag, Player turns on its own at 10 degrees a
 * second in the direction of the last release. Touch positions become world points through
 * raycasts of up to 200 units from the main camera.
 */
using UnityEngine;

public class TouchRotate : MonoBehaviour
{
    public static TouchRotate Instance;

    public float AutoRotateAfter = 3;

    public LayerMask ClickLayer;
    public GameObject Player;
    public Vector2 MinMax;
    public bool Rotate;

    Vector3 firstTouchPosition;
    float firstAngleY;

    Vector3 secondTouchPosition;

    float lastDirection = 1;
    float autoRotate;
    float timeBetweenTouch;


    public void Start()
    {
        Instance = this;
        autoRotate = AutoRotateAfter;
        // Picks 1 or -1 with even odds for the idle spin before any touch.
        lastDirection = new int[] { 1, 1, 1, -1, -1, -1 }[Random.Range(0, 6)];
    }

    private void Update()
    {
        if (Time.timeScale == 0) return;
        if (Player == null) return;

        foreach (Touch item in Input.touches)
        {
            switch (item.phase)
            {
                case TouchPhase.Began:
                    FirstClick(item.position);
                    break;
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    // A release to the right of the start point in world x spins positive and one
                    // to the left spins negative, even for touches that never started a drag.
                    if (firstTouchPosition.x <= GetWorldPosition(item.position).x)
                        lastDirection = 1;
                    else
                        lastDirection = -1;

                    // Only a touch held longer than 0.2 seconds restarts the idle countdown; a
                    // quick tap leaves it running.
                    if (!(Time.timeSinceLevelLoad - timeBetweenTouch <= 0.2f))
                        this.autoRotate = this.AutoRotateAfter;

                    Rotate = false;
                    break;
                default:
                    break;
            }

            // With several touches, the last one in Input.touches sets the drag point.
            if (Rotate)
                secondTouchPosition = GetWorldPosition(item.position);
        }

        if (Rotate)
        {
            // Each frame measures from the angle saved at touch start, so the drag sets an
            // absolute angle instead of adding up.
            Player.transform.localEulerAngles = new Vector3(Player.transform.localEulerAngles.x
            , firstAngleY + Library.Percent(secondTouchPosition.x - firstTouchPosition.x, .5f, MinMax.y)
            , Player.transform.localEulerAngles.z);
        }
        else if (this.autoRotate <= 0)
        {
            Player.transform.localEulerAngles = new Vector3(Player.transform.localEulerAngles.x
            , Player.transform.localEulerAngles.y + 10f * lastDirection * Time.deltaTime
            , Player.transform.localEulerAngles.z);
        }
        else
        {
            autoRotate -= Time.deltaTime;
        }
    }

    private void FirstClick(Vector3 Pos)
    {
        timeBetweenTouch = Time.timeSinceLevelLoad;

        if (GetTouchedObject(Pos) == null) return;

        Rotate = true;

        firstTouchPosition = GetWorldPosition(Pos);
        firstAngleY = Player.transform.localEulerAngles.y;
    }

    private Vector3 GetWorldPosition(Vector3 posScreen)
    {
        Ray ray = Camera.main.ScreenPointToRay(posScreen);
        RaycastHit hit;

        // On a miss the last point of the drag is kept.
        if (!Physics.Raycast(ray, out hit, 200, ClickLayer))
            return secondTouchPosition;

        return hit.point;
    }

    private GameObject GetTouchedObject(Vector3 posScreen)
    {
        Ray ray = Camera.main.ScreenPointToRay(posScreen);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 200, ClickLayer))
        {
            return hit.collider.gameObject;
        }
        return null;
    }
}
