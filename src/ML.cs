/*
 * Drives the mission-select menu. On wake it loads each mission's saved completion value and
 * enables a mission's toggle only when the mission before it is at 100. Turning a toggle on fills
 * the goal panel for that mission's game type and saves its index under "SelectedMission", which
 * Awake reads back to re-select it. Play copies the selection into initGame's static fields.
 * LoadScenePlay must come after Play, because Loading reads the scene name from initGame.Mission.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ML : MonoBehaviour
{

    public string Distance;
    public string GetCoin;
    public string GetItem;
    public Sprite noSuccessImage;
    public Sprite SuccessImage;
   
    public Text txtDistance;
    public Text txtCountCoin;
    public Text txtCountKey;
    public Text txtTotalTime;
    public Image imgItem;
    public GameObject ParentDistance;
    public GameObject ParentGetCoin;
    public GameObject ParentGetItem;


    public List<MapNode> MapsProprties;
    public SealedFloat selectedMission;
    public GameObject Scroll;

    void Awake()
    {
        int i = 0;
        // The first mission gets its listener without a lock check; i stays 0, so the captured
        // index is fixed.
        MapsProprties[i].MissionObject.onValueChanged.AddListener((e) => ClickMission(e, i));
        MapsProprties[i].Lock.Load("Mission00");

        // Each pass reads the previous entry's Lock, which the pass before loaded (or the line
        // above for entry 0), so the Load call must stay after this check.
        for (int i2 = 1; i2 < MapsProprties.Count; i2++) {
            if (MapsProprties[i2 - 1].Lock == 100) {
                MapsProprties[i2].MissionObject.interactable = true;
                // Copied into a per-pass local so each lambda keeps its own index instead of the
                // loop variable's final value.
                int ind = i2;
                MapsProprties[i2].MissionObject.onValueChanged.AddListener((e) => ClickMission(e, ind));
            }
            else
                MapsProprties[i2].MissionObject.interactable = false;
            
            // Keys are two-digit: index 3 reads "Mission03", index 12 reads "Mission12".
            MapsProprties[i2].Lock.Load("Mission" + string.Format("{0:00}", i2));
            if(MapsProprties[i2].Lock==100)
                MapsProprties[i2].MissionObject.GetComponent<Image>().sprite = SuccessImage;
            else
                MapsProprties[i2].MissionObject.GetComponent<Image>().sprite = noSuccessImage;
        }
       selectedMission = 0f;
        selectedMission.Load("SelectedMission");
        // Setting isOn raises onValueChanged when it changes the state, so the saved mission's
        // listener fills the panel and saves the index again.
        MapsProprties[(int)selectedMission].MissionObject.isOn = true;
    }
    void OnEnable()
    {
        SetScroll((int)selectedMission);
    }

    public void SelectMission(int index)
    {
        MapNode Map = MapsProprties[index];
        switch (Map.GT)
        {
            case GameType.Distance:
                ParentDistance.SetActive(true);
                ParentGetCoin.SetActive(false);
                ParentGetItem.SetActive(false);
                txtDistance.text = Fa.faConvert(string.Format(Distance, Map.Distance));
                break;
            case GameType.GetCoin:
                ParentDistance.SetActive(false);
                ParentGetCoin.SetActive(true);
                ParentGetItem.SetActive(false);
                txtCountCoin.text = Map.CoinCount.ToString();
                txtTotalTime.text = string.Format("{0}\"", Map.TotalTime);
                break;
            case GameType.GetItem:
                ParentDistance.SetActive(false);
                ParentGetCoin.SetActive(false);
                ParentGetItem.SetActive(true);
                txtCountKey.text = Map.KeyCount.ToString();
                imgItem.sprite = Map.ItemIcon;
                break;
        }
    }
    public void ClickMission(bool value, int index)
    {
        if (value)
        {
            SelectMission(index);
            selectedMission = (float)index;
            selectedMission.Save("SelectedMission");

        }
    }

    public void SetScroll(int index)
    {
        RectTransform content = Scroll.GetComponent<RectTransform>();
        RectTransform mission = MapsProprties[index].MissionObject.gameObject.GetComponent<RectTransform>();
        // Moves the content opposite to the mission's position: a mission at (205, -100) puts the
        // content at (-200, 129).
        content.anchoredPosition = new Vector2(-(mission.anchoredPosition.x-5), -(mission.anchoredPosition.y-29));

    }

    public void Play()
    {

        initGame.selectedMission = selectedMission;
        initGame.Mission = MapsProprties[(int)selectedMission];
    }
    public void LoadScenePlay()
    {
        StartCoroutine(Loading());
    }

    public IEnumerator Loading()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(initGame.Mission.Scene);
        yield return async;
    }
}
