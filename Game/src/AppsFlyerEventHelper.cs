/*
 * Sends analytics events through AppsFlyer for purchases, successful connections and finished
 * rounds. Every method first asks AppsFlyerManager whether tracking is enabled and does nothing if
 * it is not; otherwise it packs its arguments into a string dictionary and hands it to
 * trackRichEvent. A finished round also raises one extra milestone event chosen by the player's
 * total count of finished rounds, read from PlayerCohortManager.
 */
using System.Collections.Generic;

public static class AppsFlyerEventHelper
{
    public const string AF_COMPLETED_PURCHASE_GENERIC_EVENT = "completedPurchase";
    public const string AF_COMPLETED_PURCHASE_SPECIFIC_EVENT_PREFIX = "completedPurchase_";

    public const string AF_CONNECTION_SUCCEEDED_EVENT = "connectionSucceededEvent";

    public const string AF_ROUND_FINISHED_EVENT = "roundFinishedEvent";

    public const string AF_ROUND_FINISHED_ONE_EVENT = "roundFinished_one";
    public const string AF_ROUND_FINISHED_TWO_EVENT = "roundFinished_two";
    public const string AF_ROUND_FINISHED_THREE_EVENT = "roundFinished_three";
    public const string AF_ROUND_FINISHED_FOUR_EVENT = "roundFinished_four";
    public const string AF_ROUND_FINISHED_FIVE_EVENT = "roundFinished_five";
    public const string AF_ROUND_FINISHED_SIX_EVENT = "roundFinished_six";
    public const string AF_ROUND_FINISHED_SEVEN_OR_GREATER_EVENT = "roundFinished_sevenOrGreater";

    // general purchase events
    public static void CompletedPurchaseEvents(string passType, string sku)
    {
        // Both events share one dictionary holding only the sku; the second name is the prefix
        // plus passType, so a pass type of Gold sends completedPurchase and then
        // completedPurchase_Gold.
        if (AppsFlyerManager.Singleton().AppsFlyerEnabled())
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            dict.Add("sku", sku);
            AppsFlyer.trackRichEvent(AF_COMPLETED_PURCHASE_GENERIC_EVENT, dict);

            string specificEventName = AF_COMPLETED_PURCHASE_SPECIFIC_EVENT_PREFIX + passType;
            AppsFlyer.trackRichEvent(specificEventName, dict);
        }
    }

    // connection events
    public static void ConnectionSucceededEvent(string deviceRole, string connectionType, string connectedDevicePlatform, string connectionID)
    {
        if (AppsFlyerManager.Singleton().AppsFlyerEnabled())
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            // Each key is added once to a new dictionary, so Add never meets a duplicate key here.
            dict.Add("deviceRole", deviceRole);
            dict.Add("connectionType", connectionType);
            dict.Add("connectedDevicePlatform", connectedDevicePlatform);
            dict.Add("connectionID", connectionID);

            AppsFlyer.trackRichEvent(AF_CONNECTION_SUCCEEDED_EVENT, dict);
        }
    }

    // round events
    public static void RoundFinishedEvent(bool manualRoundQuit, string deviceRole, string packName, int packID, int phrasesScored, int phrasesSkipped)
    {
        if (AppsFlyerManager.Singleton().AppsFlyerEnabled())
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            dict.Add("manualRoundQuit", manualRoundQuit.ToString());
            // deviceRole is the only string argument passed through ToString, so it must not be
            // null here, while a null packName is stored as is.
            dict.Add("deviceRole", deviceRole.ToString());
            dict.Add("packName", packName);
            dict.Add("packID", packID.ToString());
            dict.Add("phrasesScored", phrasesScored.ToString());
            dict.Add("phrasesSkipped", phrasesSkipped.ToString());

            AppsFlyer.trackRichEvent(AF_ROUND_FINISHED_EVENT, dict);

            int currentTotalRoundsFinished = PlayerCohortManager.Singleton().totalRoundsFinished;

            // A fresh dictionary replaces the round details, so the milestone event carries only
            // totalRoundsFinished.
            dict = new Dictionary<string, string>()
            {
                {"totalRoundsFinished", currentTotalRoundsFinished.ToString()}
            };

            // Counts 1 through 6 each get their own event and anything from 7 up shares one, so a
            // total of 9 sends roundFinished_sevenOrGreater with totalRoundsFinished set to 9; a
            // count of 0 or below sends no milestone event.
            if (currentTotalRoundsFinished == 1)
            {
                AppsFlyer.trackRichEvent(AF_ROUND_FINISHED_ONE_EVENT, dict);
            }
            else if (currentTotalRoundsFinished == 2)
            {
                AppsFlyer.trackRichEvent(AF_ROUND_FINISHED_TWO_EVENT, dict);
            }
            else if (currentTotalRoundsFinished == 3)
            {
                AppsFlyer.trackRichEvent(AF_ROUND_FINISHED_THREE_EVENT, dict);
            }
            else if (currentTotalRoundsFinished == 4)
            {
                AppsFlyer.trackRichEvent(AF_ROUND_FINISHED_FOUR_EVENT, dict);
            }
            else if (currentTotalRoundsFinished == 5)
            {
                AppsFlyer.trackRichEvent(AF_ROUND_FINISHED_FIVE_EVENT, dict);
            }
            else if (currentTotalRoundsFinished == 6)
            {
                AppsFlyer.trackRichEvent(AF_ROUND_FINISHED_SIX_EVENT, dict);
            }
            else if (currentTotalRoundsFinished >= 7)
            {
                AppsFlyer.trackRichEvent(AF_ROUND_FINISHED_SEVEN_OR_GREATER_EVENT, dict);
            }
        }
    }
}
