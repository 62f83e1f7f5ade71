/*
 * Shows the Unity Ads "rewardedVideo" placement and grants a reward only when the viewer finishes
 * the ad. The reward name is stored before the ad is shown, and the asynchronous result callback
 * reads it back.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class AdvertisementManager : MonoBehaviour {
    /// <summary>
    /// Carries the reward name from ShowRewardedAd to HandleShowResult. A second request made
    /// before the first callback arrives overwrites it.
    /// </summary>
    static string reward;
    public static void ShowRewardedAd(string reward) {

        AdvertisementManager.reward = reward;

        // If the placement isn't ready, nothing is shown and no callback fires, but the reward
        // name is still stored.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    static void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (reward.Equals("Hearts"))
                {
                    GameObject.Find("DailyScreen").BroadcastMessage("ReplenishHearts");
                } else if (reward.Equals("Coins"))
                {
                    // Adds 15 coins to the stored total (for example, 40 becomes 55) and saves it
                    // as a string.
                    GameSaveManager.AddSaveData(true, "totalCoins", "" + (PlayerPrefs.GetInt("totalCoins", 0)+15));
                }

                GameObject.Find("GameUi").transform.Find("Coins").GetComponent<Text>().text = "" + PlayerPrefs.GetInt("totalCoins");
                GameObject.Find("GameUi").transform.Find("TheCoin").GetComponent<Animator>().SetTrigger("MultiTick");
                break;
            // Skipped and failed ads grant nothing.
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }
}
