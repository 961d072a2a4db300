using UnityEngine;
using UnityEngine.Purchasing;

public static partial class Scenes
{
    /// <summary>The shop, the ads and the Google Play parts of the menu.</summary>
    static void ServiceObjects(PlayerInfoManager player, MenuManager menu)
    {
        // The shop's buy buttons: five gold packs and the ad remover, each wired in the inspector to
        // the player's purchase handlers.
        var shop = Obj("ChargePopup");
        for (int i = 1; i <= 5; i++) BuyButton(player, Child(shop, "Button_Buy" + i), "gold_0" + i);
        var removeAds = Child(shop, "Button_RemoveAds");
        BuyButton(player, removeAds, "remove_ads");
        Set(player, "objiAPButtonAdRemove", removeAds);
        // The receipt check reads the product of the check object's button.
        Set(player, "iAPButtonAdRemove", Obj("IAPButton_RemoveAds").GetComponent<IAPButton>());

        // The reward popup's icons: AdManager.LoadRewardAD tells the rewards apart by these names.
        var resources = Engine.FindAny<ResourceManager>();
        resources.RewardCoinSprite = new Sprite { name = "video_gold" };
        resources.RewardContinueTurnSprite = new Sprite { name = "continue_5turnget" };
        resources.RewardContinueTimeSprite = new Sprite { name = "continue_20secget" };
    }

    static void BuyButton(PlayerInfoManager player, GameObject go, string productId)
    {
        var button = go.AddComponent<IAPButton>();
        button.productId = productId;
        button.onPurchaseComplete.AddListener(player.BuyItem);
        button.onPurchaseFailed.AddListener(player.BuyItemFailed);
    }
}
