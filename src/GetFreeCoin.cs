/*
 * Wires the button to show the Get_Coin video through TapsellControl. Each time it is enabled, the
 * button works only if a video is available, and a new one is requested otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetFreeCoin : MonoBehaviour
{
    public  Button btnPlay;
    void Start ()
    {
        btnPlay.onClick.AddListener(() => { TapsellControl.ShowVideo(ZoneTapsel.Get_Coin); });
	}
    static UnityEngine.Events.UnityAction bh=null;
    void OnEnable()
    {
       
        btnPlay.interactable = TapsellControl.available_GetCoin;
        if(! TapsellControl.available_GetCoin)
        {
            TapsellControl.Instance.Request(ZoneTapsel.Get_Coin);
        }
    }
}
