/*
 * Manages the character shop: each PlayerSelected pairs a character's toggle, buy button and price
 * UI with its saved Lock value, where 100 means owned. Buying a character, or picking one already
 * owned, saves its index under "PlayerSel", the key the play scene reads to choose the player
 * prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

[System.Serializable]
public class PlayerSelected
{
    public string Name;
    public Toggle tglPlayer;
    public Button BtnBuy;
    public Image imgLock;
    public GameObject gPrice;
    public SealedFloat Price;
    public SealedFloat Lock;
}
public class charControl : MonoBehaviour {

    public AAAnimation aaCamera;
    public List<PlayerSelected> Players;
    public SealedFloat Selected;

    /// <summary>
    /// Owned characters have their buy UI hidden. Each button captures its own index through the
    /// local buyIndex.
    /// </summary>
    void Awake()
    {
        Selected.Load("PlayerSel");
        int index = 0;
        foreach(PlayerSelected item in Players)
        {
            // Ownership is stored under the character's name plus "Lock": a Name of "Cat" reads
            // "CatLock".
            item.Lock.Load(item.Name+"Lock");
            if (item.Lock == 100)
                ShowTruePlayer(item);
            int buyIndex = index;
            item.BtnBuy.onClick.AddListener(() => Buy(buyIndex));
            index++;
        }

       
    }
    public void GotoSelected()
    {
        Players[(int)Selected].tglPlayer.isOn = true;
        GUI.FocusControl(Players[(int)Selected].tglPlayer.name);

    }
    public void ChangePlayer(int index)
    {
        
        // Picking a character that is not owned leaves the saved selection unchanged.
        if(Players[index].Lock==100)
        {
            Selected = (float)index;
            Selected.Save("PlayerSel");
        }
    }
    public void Buy(int index)
    {
        if (PublicDataControl.PDC.GetCoinReal() >= (int)Players[index].Price)
        {
            // Price is compared against GetCoinReal, but Coin is reduced by Price / 100: a Price
            // of 500 lowers Coin by 5.
            PublicDataControl.PDC.Coin -= (float)Players[index].Price/100f;
            PublicDataControl.PDC.Save();
            ShowCG.Instance.Refresh();
            Players[index].Lock = 100f;
            Players[index].Lock.Save(Players[index].Name+"Lock");
            ShowTruePlayer(index);
            Selected = (float)index;
            Selected.Save("PlayerSel");
        }
        else
        {

            // With too few coins, ownership and selection stay unchanged and the "LowCoin" window
            // opens.
            SceneAndWindowController.Instance.Show("LowCoin");
        }
    }

    public void ShowTruePlayer(int index)
    {
        Players[index].BtnBuy.gameObject.SetActive(false);
        Players[index].gPrice.SetActive(false);
        Players[index].imgLock.gameObject.SetActive(false);

    }
    /// <summary>
    /// Same as the index overload, for callers holding the entry itself, as Awake does.
    /// </summary>
    public void ShowTruePlayer(PlayerSelected item)
    {
        item.BtnBuy.gameObject.SetActive(false);
        item.gPrice.SetActive(false);
        item.imgLock.gameObject.SetActive(false);

    }
}
