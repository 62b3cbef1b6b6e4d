/*
 * Static fields carry the chosen mission, selection and ride from the menu scenes into the play
 * scene.
 */
using UnityEngine;

public class initGame : MonoBehaviour {

    public static SealedFloat selectedMission;
    public static MapNode Mission;
    public static SealedFloat RideIndex;
}
