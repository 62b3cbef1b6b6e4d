/*
 * Starts a play session from the mission index saved under "SelectedMission": Play stores that
 * mission in initGame, then LoadScenePlay loads the fixed "Play" scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MLInfinity : MonoBehaviour
{

    public List<MapNode> MapsProprties;
    public SealedFloat selectedMission;

    void Awake()
    {
        selectedMission.Load("SelectedMission");
    }

    public void Play()
    {

        // Only the mission data comes from the saved index; the stored selection is -1.
        initGame.selectedMission = -1f;
        initGame.Mission = MapsProprties[(int)selectedMission];

    
    }
    public void LoadScenePlay()
    {
        StartCoroutine(Loading());
    }

    public IEnumerator Loading()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync("Play");
        yield return async;
    }
}
