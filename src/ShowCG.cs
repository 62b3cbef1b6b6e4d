/*
 * Shows the coin and gem balances from PublicDataControl.PDC in two texts and wires groups of
 * buttons to SceneAndWindowController to open the Coin or Gem window or go back. The static
 * Instance is set in Awake and cleared in OnDestroy. Refresh redraws the texts after balances
 * change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ShowCG : MonoBehaviour
{
    public static ShowCG Instance;
    public static Stack<string> BackScene = new Stack<string>();
    public Scale CurrentScale;
    public Text txtCoin;
    public Text txtGem;
    public OurScenes CoinScene;
    public OurScenes GemScene;

    public Button[] btnGotoCoin;
    public Button[] btnGotoGem;
    public Button[] btnGotoCoinWithBack;
    public Button[] btnGotoGemWithBack;
    public Button[] btnBack;

    void Awake()
    {
        Instance = this;

        // Sets normal time flow regardless of what an earlier scene left.
        Time.timeScale = 1f;
        if (PublicDataControl.PDC == null)
        {
            // The initializer sets CurrentScale after the constructor registers PDC, so scale is
            // ready before Reload and the display below. An existing PDC keeps its own scale.
            PublicDataControl PDC = new PublicDataControl { CurrentScale = CurrentScale };
            PDC.Reload();
        }

        // The format groups thousands and always shows at least one digit: 12345 gives "12,345"
        // and 0 gives "0".
        txtCoin.text = PublicDataControl.PDC.GetCoinReal().ToString("###,##0");
        txtGem.text = PublicDataControl.PDC.GetGemReal().ToString("###,##0");

        foreach (var item in btnGotoCoin)
        {
            item.onClick.AddListener(() => GotoScene("Coin"));
        }

        foreach (var item in btnGotoGem)
        {
            item.onClick.AddListener(() => GotoScene("Gem"));
        }
        foreach (var item in btnGotoCoinWithBack)
        {
            item.onClick.AddListener(() => GotoSceneWithBack("Coin"));
        }

        foreach (var item in btnGotoGemWithBack)
        {
            item.onClick.AddListener(() => GotoSceneWithBack("Gem"));
        }

        foreach (var item in btnBack)
        {
            item.onClick.AddListener(() => SceneAndWindowController.Instance.Back());
        }
    }

    void Tapsell_OnFinishADPlay(string Source, bool complete, int Award, SellPrice Coin)
    {
    }
    
    public void GotoScene(string Target)
    {
        if (SceneAndWindowController.Instance != null)
            SceneAndWindowController.Instance.Show(Target);
    }
    public void GotoSceneWithBack(string Target)
    {
        if (SceneAndWindowController.Instance != null)
        {
            // Back is called before Show, unlike GotoScene, which only calls Show.
            SceneAndWindowController.Instance.Back();
            SceneAndWindowController.Instance.Show(Target);
        }
    }
    public void OnDestroy()
    {
        Instance = null;
    }
    public void Refresh()
    {
        txtCoin.text = PublicDataControl.PDC.GetCoinReal().ToString("###,##0");
        txtGem.text = PublicDataControl.PDC.GetGemReal().ToString("###,##0");
    }
}
