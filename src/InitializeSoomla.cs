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

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    /// <summary>
    /// Paid: the gems are added and saved, the purchase is added to HistoryBuy (not yet sent) and
    /// sent to the server. Not paid: the player is told and nothing is added.
    /// </summary>
    public void BuyGem(int type)
    {
        if (ProductIds == null || Gems == null || type < 0 || type >= ProductIds.Length || type >= Gems.Length)
        {
            Debug.LogError("No gem pack " + type);
            return;
        }
        string productId = ProductIds[type];
        if (!BillingStore.Purchase(productId))
        {
            if (MSGBox.Instance != null)
            {
                MSGBox.Instance.Show("خرید انجام نشد");
                MSGBox.Instance.ShowButton("تایید");
                MSGBox.Instance.SetAction(() =>
                {
                    SceneAndWindowController.Instance.Back();
                });
            }
            return;
        }

        if (PublicDataControl.PDC == null)
        {
            PublicDataControl pdc = new PublicDataControl();
            pdc.Reload();
        }
        PublicDataControl.PDC.AddGem(Gems[type]);
        PublicDataControl.PDC.Save();
        if (ShowCG.Instance != null)
            ShowCG.Instance.Refresh();

        // The history is split on ';' when read back, so purchases are kept apart by ','.
        HistoryBuy h = new HistoryBuy();
        h.Relaod();
        h.History += productId + ",";
        h.SendToServer = false;
        h.Save();
        if (SaveInServer.Instance != null)
            SaveInServer.Instance.SaveBuyGem();
    }
}
