using UnityEngine;

/// <summary>
/// Gem packs bought from the store (BillingStore). Pack i is ProductIds[i] and gives Gems[i] gems
/// (in shown units).
/// </summary>
public class InitializeSoomla : MonoBehaviour
{
    public static InitializeSoomla Instance;
    public string[] ProductIds;
    public int[] Gems;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Paid: the gems are added and saved, the purchase is added to HistoryBuy (not yet sent) and
    /// sent to the server. Not paid: the player is told and nothing is added.
    /// </summary>
    public void BuyGem(int type)
    {
        string productId = ProductIds[type];
        if (!BillingStore.Purchase(productId))
        {
            MSGBox.Instance.Show("خرید انجام نشد");
            MSGBox.Instance.ShowButton("تایید");
            MSGBox.Instance.SetAction(() =>
            {
                SceneAndWindowController.Instance.Back();
            });
            return;
        }

        PublicDataControl.PDC.AddGem(Gems[type]);
        PublicDataControl.PDC.Save();
        ShowCG.Instance.Refresh();

        // The history is split on ';' when read back, so purchases are kept apart by ','.
        HistoryBuy h = new HistoryBuy();
        h.Relaod();
        h.History += productId + ",";
        h.SendToServer = false;
        h.Save();
        SaveInServer.Instance.SaveBuyGem();
    }
}
