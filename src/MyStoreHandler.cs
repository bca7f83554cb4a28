/*
 * Keeps the player's coin balance in PlayerPrefs, spends it on plane unlocks, grants coins after
 * rewarded ads, and applies the effects of in-app purchases. buyProduct compares the stored
 * balance with costOfProduct, deducts the price, writes an unlockedPlane_N key and fills the
 * shared dialog on Menus_Script_Handler.msh. A short balance fills the same dialog instead and
 * sets loadStore. Store purchases go out through GSSInAppPurchases with this object as the
 * callback listener, and PurchaseSuccessful maps the returned ID to an index in gssInApp.SKUS. The
 * menu's coin labels are refreshed from PlayerPrefs after each ad reward or purchase.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ConsoliGSS;

public class MyStoreHandler : MonoBehaviour,IGSSInAppPurchases{

    /// <summary>
    /// Holds the last value written by setTotalCoins; getTotalCoins reads PlayerPrefs instead, so
    /// this field is not the source of the balance.
    /// </summary>
    private int totalCoins;
    public GSSInAppPurchases gssInApp;
    public GameObject RemoveAdsButton, unlockAllButton,inAppSheet;

    // coins assigned per level, and the cost of each product
    public int[] totalRewardsPerLevel, costOfProduct;


    /// <summary>
    /// Set by the first instance to wake; a later copy destroys its own GameObject, so only one
    /// store handler stays in charge.
    /// </summary>
    public static MyStoreHandler myStoreInstance;

    private void Awake()
    {
        if (myStoreInstance == null)
        {
            myStoreInstance = this;
        }
        else if (myStoreInstance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    void Start () {
      // A stored value of 1 hides the remove-ads button; any other value shows it, including the 0
      // returned when the key was never written.
      if(PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            RemoveAdsButton.SetActive(false);
        }
        else
        {
            RemoveAdsButton.SetActive(true);
        }
    }

    //total coins earned in the game play
    public int getTotalCoins()
    {
        // PlayerPrefs returns 0 when the key does not exist yet, so a fresh install starts with no
        // coins.
        return PlayerPrefs.GetInt("totalCoins_Earned");
    }
    public void setTotalCoins(int coins)
    {
        totalCoins = coins;
        // Writes the new balance straight to PlayerPrefs, replacing the old value rather than
        // adding to it.
        PlayerPrefs.SetInt("totalCoins_Earned", totalCoins);
    }

    // total coins assigned to the level depending in the level complete
    public int assignCoinsPerLevel(int levelNumber)
    {
        // levelNumber is used as a direct index, so it must fall within the array set in the
        // Inspector.
        return totalRewardsPerLevel[levelNumber];
    }

    // check teh total coins available vs the cost of product
    bool returnCheckTotalCoinsForProduct(int productNumber)
    {
        //CHECK WHETHER THE MONEY EARNED IS GREATER OR EQUAL TO THE COST OF ITEM THAT THE USER IS TRYING TO PURCHASE TO PROCEED WHEN THE USER WANTS TO USE AIRPLANE IN THE STORE
        if (getTotalCoins() >= costOfProduct[productNumber])
        {
            return true;
        }
        return false;
    }
    public void buyProduct(int productNumber)
    {
        // A balance equal to the cost is enough: with 500 coins and a cost of 500 the purchase
        // goes through and leaves 0.
        if (returnCheckTotalCoinsForProduct(productNumber))
        {
            // The price is subtracted before the unlock key is written. For example, productNumber
            // 2 costing 700 with 1000 coins stores 300 and then sets unlockedPlane_3.
            setTotalCoins(getTotalCoins() - costOfProduct[productNumber]);
            // The same dialog panel serves both outcomes, and child 1 holds its message text.
            // loadStore is false here and true in the short-balance branch, so the menu can tell
            // the two cases apart.
            Menus_Script_Handler.msh.notEnoughCoins.SetActive(true);
            // Plane names are offset by one: productNumber 0 shows allPlanes[1], so allPlanes
            // needs at least productNumber + 2 entries.
            Menus_Script_Handler.msh.notEnoughCoins.transform.GetChild(1).GetComponent<Text>().text = "You have sucessfully unlocked " + Menus_Script_Handler.msh.allPlanes[productNumber + 1].name + " Do you want to use it now?";
            Menus_Script_Handler.msh.loadStore = false;
            // Product indices 0 to 4 map to unlockedPlane_1 to unlockedPlane_5; any other
            // affordable index deducts coins without writing an unlock key.
            if (productNumber == 0)
            {
                PlayerPrefs.SetString("unlockedPlane_1", "yes");
            }
            else if(productNumber == 1) 
            {
                PlayerPrefs.SetString("unlockedPlane_2", "yes"); 
            }
            else if (productNumber == 2)
            {
                PlayerPrefs.SetString("unlockedPlane_3", "yes");
            }
            else if (productNumber == 3)
            {
                PlayerPrefs.SetString("unlockedPlane_4", "yes");
            }
            else if (productNumber == 4)
            {
                PlayerPrefs.SetString("unlockedPlane_5", "yes");
            }
        }
        else
        {
            // No coins are deducted on this path, and the text is set before the panel is shown.
            Menus_Script_Handler.msh.notEnoughCoins.transform.GetChild(1).GetComponent<Text>().text = "You do not enough coins to buy this product. Do you want to load the store?";
            Menus_Script_Handler.msh.notEnoughCoins.SetActive(true);
            Menus_Script_Handler.msh.loadStore = true;
        }
    }

    /// <summary>
    /// Lets UI code show prices from the same array that buyProduct charges against.
    /// </summary>
    public int returnCostOfProduct(int productNumber)
    {
        return costOfProduct[productNumber];
    }


    #region REWARDED ADS

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable ties the reward handler to the object's
        // enabled state.
        ConsoliAds.onRewardedVideoAdShownEvent += rewardedAdCompleted2;
    }
    //unsubscribe
    void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdShownEvent -= rewardedAdCompleted2;
    }

    // shows rewarded ad with all impl and callbacks
    public void showRewardedAd()
    {
        // rewardedAdCompleted2 runs on every shown event it is subscribed to, so this flag marks
        // ads that were started from this store.
        Menus_Script_Handler.msh.inMyStoreRewardedAds = true;
        ConsoliGSSUtills.showRewardedVideo();
    }
    // Called when rewarded ad was just completed. You may give rewards to player in this function.
    private void rewardedAdCompleted2()
    {
        // Only ads started through showRewardedAd pay out. Each adds 200 coins, so 1000 becomes
        // 1200, and both coin labels are refreshed.
        if (Menus_Script_Handler.msh.inMyStoreRewardedAds)
        {
            myStoreInstance.setTotalCoins(myStoreInstance.getTotalCoins() + 200);
            Menus_Script_Handler.msh.planeSelection_Coins.text = myStoreInstance.getTotalCoins().ToString();
            Menus_Script_Handler.msh.totalCoinsEarned_text.text = myStoreInstance.getTotalCoins().ToString();
        }
        // Cleared whether or not a reward was given, so one ad start pays at most once.
        Menus_Script_Handler.msh.inMyStoreRewardedAds = false;
    }
    #endregion

    public void handlerIAPItem(string id)
    {
        // This object implements IGSSInAppPurchases and is passed as the listener for the result
        // callbacks below.
        GSSInAppPurchases.PurchaseItem(id, this);
    }
    //This will be invoked when a purchase is successfully Completed. 
    public void PurchaseSuccessful(string Id)
    {
        // Every SKU check runs in turn and reads SKUS[0] to SKUS[6], so the list must hold at
        // least seven entries. Index 0 removes ads, 1 unlocks levels, 2 to 4 add coins, 5 unlocks
        // all planes and 6 unlocks everything.
        if (Id.Equals(gssInApp.SKUS[0].ID))
        {
            ConsoliGSSUtills.logScreen("In Apps Purchased Successfully: Remove Ads");
            ConsoliGSSUtills.removeAds();
            RemoveAdsButton.SetActive(false);
        }
        if (Id.Equals(gssInApp.SKUS[1].ID))
        {
            ConsoliGSSUtills.logScreen("In Apps Purchased Successfully: Unlock All Levels");
            // Stores 10 as the unlock level before levelCheck runs on the menu handler.
            PlayerPrefs.SetInt("unlockLevel", 10);
            Menus_Script_Handler.msh.levelCheck();
        }
        if (Id.Equals(gssInApp.SKUS[2].ID))
        {
            ConsoliGSSUtills.logScreen("In Apps Purchased Successfully: 5000 Coins");
            // Coin packs add to the stored balance: 1000, 4000 and 10000 coins for SKU indices 2,
            // 3 and 4.
            myStoreInstance.setTotalCoins(myStoreInstance.getTotalCoins() + 1000);
        }
        if (Id.Equals(gssInApp.SKUS[3].ID))
        {
            ConsoliGSSUtills.logScreen("In Apps Purchased Successfully: 10,000 Coins");
            myStoreInstance.setTotalCoins(myStoreInstance.getTotalCoins() + 4000);
        }
        if (Id.Equals(gssInApp.SKUS[4].ID))
        {
            ConsoliGSSUtills.logScreen("In Apps Purchased Successfully: 15,000 Coins");
            myStoreInstance.setTotalCoins(myStoreInstance.getTotalCoins() + 10000);
        }
        if (Id.Equals(gssInApp.SKUS[5].ID))
        {
            ConsoliGSSUtills.logScreen("In Apps Purchased Successfully: Unlock All Airplanes");
            PlayerPrefs.SetString("unlockedPlane_1", "yes");
            PlayerPrefs.SetString("unlockedPlane_2", "yes");
            PlayerPrefs.SetString("unlockedPlane_3", "yes");
            PlayerPrefs.SetString("unlockedPlane_4", "yes");
            PlayerPrefs.SetString("unlockedPlane_5", "yes");
        }
        if (Id.Equals(gssInApp.SKUS[6].ID))
        {
            ConsoliGSSUtills.logScreen("In Apps Purchased Successfully: Unlock Everything");
            PlayerPrefs.SetString("unlockedPlane_1", "yes");
            PlayerPrefs.SetString("unlockedPlane_2", "yes");
            PlayerPrefs.SetString("unlockedPlane_3", "yes");
            PlayerPrefs.SetString("unlockedPlane_4", "yes");
            PlayerPrefs.SetString("unlockedPlane_5", "yes");
            // Combines the effects of SKU 5 and SKU 1 with ad removal, and also hides the
            // unlock-all button.
            PlayerPrefs.SetInt("unlockLevel", 10);
            ConsoliGSSUtills.removeAds();
            RemoveAdsButton.SetActive(false);
            unlockAllButton.SetActive(false);
            Menus_Script_Handler.msh.levelCheck();
        }
        // Runs after any ID, matched or not, so the labels always show the stored balance.
        Menus_Script_Handler.msh.planeSelection_Coins.text = myStoreInstance.getTotalCoins().ToString();
        Menus_Script_Handler.msh.totalCoinsEarned_text.text= myStoreInstance.getTotalCoins().ToString();
    }
    //used only by apple devices for restore purchase
    public void RestoreButtonClick()
    {
        GSSInAppPurchases.restorePurchases(this);
    }
    // This function will be invoked when purchase failed. 
    public void PurchaseFailed(string Id)
    {
        if (gssInApp.SKUS[0].ID.Equals(Id))
        {
            Debug.Log("######################## Remove Ads InApp Canceled ###########################");
        }
        if (gssInApp.SKUS[1].ID.Equals(Id))
        {
            Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
        }
        if (gssInApp.SKUS[2].ID.Equals(Id))
        {
            Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
        }
        if (gssInApp.SKUS[3].ID.Equals(Id))
        {
            Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
        }
        if (gssInApp.SKUS[4].ID.Equals(Id))
        {
            Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
        }
        if (gssInApp.SKUS[5].ID.Equals(Id))
        {
            Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
        }
        if (gssInApp.SKUS[6].ID.Equals(Id))
        {
            Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
        }
        // Closes the purchase sheet for every failed ID, including one that matches no SKU.
        inAppSheet.SetActive(false);
    }
}
