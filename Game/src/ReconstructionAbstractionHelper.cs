/*
 * Routes a round's reconstruction data to the manager for its game mode: Casual calls go to
 * CasualModeReconstructionManager and Competitive calls to CompetitiveModeManager. Setters that
 * take timeLeft also record it as the round's remaining time, so each gameplay change carries a
 * fresh time stamp. Other modes are mostly ignored without notice, while features one manager
 * lacks log an error instead. Screen-flow setters record which screen to rebuild, and
 * SaveDataToDiskIfPossible writes to disk only for Competitive.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ReconstructionAbstractionHelper
{
    //LAST WORD ID
    public static void SetGameplayLastWordEntryID(GameMode gameMode, int lastWordEntryID, float timeLeft)
    {
        // Unlisted modes skip the store here, and SetGameplayTimeLeftInRound ignores them too, so
        // the call has no effect for them.
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetLastWordEntryID(lastWordEntryID);
        }
        else if (gameMode == GameMode.Competitive)
        {
            CompetitiveModeManager.Singleton().SetGameplayLastWordEntryID(lastWordEntryID);
        }

        // Stamping the time with each change keeps the stored remaining time in step with the
        // latest gameplay event.
        SetGameplayTimeLeftInRound(gameMode, timeLeft);
    }
    //SCORE
    public static void SetGameplayScore(GameMode gameMode, int score, float timeLeft)
    {
        // Same pattern as the last word ID: store per mode, then stamp the remaining time.
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetScore(score);
        }
        else if (gameMode == GameMode.Competitive)
        {
            CompetitiveModeManager.Singleton().SetGameplayScore(score);
        }

        SetGameplayTimeLeftInRound(gameMode, timeLeft);
    }

    //PHRASES SKIPPED
    public static void SetPhrasesSkipped(GameMode gameMode, int phrasesSkipped)
    {
        // Competitive mode only logs an error, so the skip count is dropped; no time is stamped
        // here.
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetPhrasesSkipped(phrasesSkipped);
        }
        else if (gameMode == GameMode.Competitive)
        {
            Debug.LogError("Tracking the number of phrases skipped is not yet supported in Competitive Mode! Please implement!");
        }
    }

    /// <summary>
    /// Non-Casual modes return 0 after logging, so callers cannot tell zero skips from an
    /// unsupported mode.
    /// </summary>
    public static int GetPhrasesSkipped(GameMode gameMode)
    {
        if (gameMode == GameMode.Casual)
        {
            return CasualModeReconstructionManager.Singleton().GetPhrasesSkipped();
        }
        else if (gameMode == GameMode.Competitive)
        {
            Debug.LogError("Tracking the number of phrases skipped is not yet supported in Competitive Mode! Returning 0!");
            return 0;
        }
        else
        {
            Debug.LogErrorFormat("Getting phrases skipped not supported for mode {0}. Returning 0!", gameMode);
            return 0;
        }
    }

    //INTRO
    public static void SetGameplayIsIntro(GameMode gameMode, bool isIntro)
    {
        // GameplayGuessingIntroState sets this to true on entry when no local secondary display
        // exists.
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetIsIntro(isIntro);
        }
        else if (gameMode == GameMode.Competitive)
        {
            CompetitiveModeManager.Singleton().SetIsIntro(isIntro);
        }
    }

    //GAMEPLAY TEST MODE
    public static void SetGameplayTestMode(GameMode gameMode, GameplayTestMode gameplayTestMode)
    {
        // Unlike the gameplay setters, this records no remaining time.
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetGameplayTestMode(gameplayTestMode);
        }
        else if (gameMode == GameMode.Competitive)
        {
            CompetitiveModeManager.Singleton().SetGameplayTestMode(gameplayTestMode);
        }
    }


    //EMOJI LIST
    public static void AddEmojiToList(GameMode gameMode, EmojiDatabaseEntry_NetworkStruct emoji, float timeLeft)
    {
        // Converts the network struct to an EmojiDatabaseEntry so both overloads share the limit
        // check below.
        AddEmojiToList(gameMode, new EmojiDatabaseEntry(emoji), timeLeft);
    }

    public static void AddEmojiToList(GameMode gameMode, EmojiDatabaseEntry emoji, float timeLeft)
    {
        // The cap comes from the typer screen config and applies to both modes.
        int emojiLimit = TyperScreenConfig.Singleton().maximumTypedEmoji;
        int emojiIndex = 0;
        if (gameMode == GameMode.Casual)
        {
            // The current stored count doubles as the index the new emoji would take.
            emojiIndex = CasualModeReconstructionManager.Singleton().GetReconstructionEmojiCount();
        }
        else if (gameMode == GameMode.Competitive)
        {
            emojiIndex = CompetitiveModeManager.Singleton().GetReconstructionEmojiCount();
        }
        else
        {
            Debug.LogError("GameMode " + gameMode.ToString() + " not supported by reconstruction systems yet!");
            // An unsupported mode passes the check with index 0, but neither add branch below runs
            // for it.
            emojiIndex = 0;
        }

        // With a limit of 10, a count of 9 lets the tenth emoji in, while a count of 10 returns
        // here without adding anything or stamping time.
        if (emojiIndex >= emojiLimit)
        {
            Debug.LogError("Reconstruction Session Data's Emoji List Index is already greater than or equal to size limit of " + (emojiLimit - 1) + ". It is: " + emojiIndex);
            return;
        }

        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().AddEmojiToList(emoji);
        }
        else if (gameMode == GameMode.Competitive)
        {
            CompetitiveModeManager.Singleton().AddEmojiToList(emoji);
        }

        SetGameplayTimeLeftInRound(gameMode, timeLeft);
    }

    /// <summary>
    /// Removal itself is left to the mode's manager; the remaining time is stamped afterwards
    /// either way.
    /// </summary>
    public static void RemoveEmojiFromEndOfList(GameMode gameMode, float timeLeft)
    {
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().RemoveEmojiFromEndOfList();
        }
        else if (gameMode == GameMode.Competitive)
        {
            CompetitiveModeManager.Singleton().RemoveEmojiFromEndOfList();
        }

        SetGameplayTimeLeftInRound(gameMode, timeLeft);
    }

    /// <summary>
    /// Clears the mode's stored emoji list and then stamps the remaining time.
    /// </summary>
    public static void ResetReconstructionEmoji(GameMode gameMode, float timeLeft)
    {
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().ResetReconstructionEmoji();
        }
        else if (gameMode == GameMode.Competitive)
        {
            CompetitiveModeManager.Singleton().ResetReconstructionEmoji();
        }

        SetGameplayTimeLeftInRound(gameMode, timeLeft);
    }
    //FILLER EMOJI
    public static void SetGameplayFillerEmoji(GameMode gameMode, List<EmojiDatabaseEntry> fillerEmojis, float timeLeft)
    {
        // Stores filler keyboard emojis given as EmojiDatabaseEntry objects, then stamps the
        // remaining time.
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetFillerKeyboardEmojis(fillerEmojis);
        }
        else if (gameMode == GameMode.Competitive)
        {
            CompetitiveModeManager.Singleton().SetFillerKeyboardEmojis(fillerEmojis);
        }

        SetGameplayTimeLeftInRound(gameMode, timeLeft);
    }

    /// <summary>
    /// Same as above for the network array form, forwarded to the managers' array overloads.
    /// </summary>
    public static void SetGameplayFillerEmoji(GameMode gameMode, EmojiDatabaseEntry_NetworkStruct[] fillerEmojis, float timeLeft)
    {
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetFillerKeyboardEmojis(fillerEmojis);
        }
        else if (gameMode == GameMode.Competitive)
        {
            CompetitiveModeManager.Singleton().SetFillerKeyboardEmojis(fillerEmojis);
        }

        SetGameplayTimeLeftInRound(gameMode, timeLeft);
    }

    /// <summary>
    /// Every setter that takes timeLeft ends here; Casual and Competitive use differently named
    /// manager calls.
    /// </summary>
    private static void SetGameplayTimeLeftInRound(GameMode gameMode, float timeLeft)
    {
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetTimeLeftInRound(timeLeft);
        }
        else if (gameMode == GameMode.Competitive)
        {
            CompetitiveModeManager.Singleton().SetGameplayTimeLeftInRound(timeLeft);
        }
    }

    /// <summary>
    /// Unsupported modes get a new empty array instead of null, after an error is logged.
    /// </summary>
    public static EmojiDatabaseEntry_NetworkStruct[] GetFillerKeyboardEmojis(GameMode gameMode)
    {
        if (gameMode == GameMode.Casual)
        {
            return CasualModeReconstructionManager.Singleton().GetFillerKeyboardEmojis();
        }
        else if (gameMode == GameMode.Competitive)
        {
            return CompetitiveModeManager.Singleton().GetFillerKeyboardEmojis();
        }

        Debug.LogError("Tried to get filler keyboard emojis for unsupported game mode " + gameMode.ToString() + "! Returning Empty List instead!");
        EmojiDatabaseEntry_NetworkStruct[] EmptyArray = new EmojiDatabaseEntry_NetworkStruct[0]; 
        return EmptyArray;
    }
    
    //SECONDARY SCREEN CONTENT
    public static void SetGameplayData(GameMode gameMode, float timeLeft, int lastWordID, int score, int phrasesSkipped, int packID, bool isRandomPack, int playerID)
    {
        // The Competitive call takes neither isRandomPack nor playerID, so those two values are
        // dropped for that mode.
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetGameplayData(timeLeft, lastWordID, score, phrasesSkipped, packID, isRandomPack, playerID);
        }
        else if (gameMode == GameMode.Competitive)
        {
            CompetitiveModeManager.Singleton().SetGameplayData(timeLeft, lastWordID, score, phrasesSkipped, packID);
        }
    }

    //SCREEN FLOW
    public static void SetScreenToGameplay(GameMode gameMode)
    {
        // Besides the screen, this records the active pack ID, its random flag and the full round
        // length as time left; for Competitive the random flag call only logs an error.
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetReconstructionScreen(CasualModeReconstructionScreen.Gameplay);
        }
        else if (gameMode == GameMode.Competitive)
        {
            CompetitiveModeManager.Singleton().SetCachedCompetitiveModeScreen(CompetitiveModeScreen.Gameplay);
        }

        SetPackID(gameMode, TriviaCacheManager.Singleton().activeTriviaPack.packID);
        SetIsRandomPack(gameMode, TriviaCacheManager.Singleton().activeTriviaCacheIsRandom);
        SetGameplayTimeLeftInRound(gameMode, GameplayConfig.Singleton().GetGameplayTimeLength());
    }

    public static void SetScreenToPlayerSelect(GameMode gameMode)
    {
        // Screen setters like this one record only the screen; unlike SetScreenToGameplay they
        // store no pack or time.
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetReconstructionScreen(CasualModeReconstructionScreen.PlayerSelect);
        }
        else if (gameMode == GameMode.Competitive)
        {
            CompetitiveModeManager.Singleton().SetCachedCompetitiveModeScreen(CompetitiveModeScreen.PlayerSelect);
        }
    }

    public static void SetScreenToPackSelect(GameMode gameMode)
    {
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetReconstructionScreen(CasualModeReconstructionScreen.PackSelect);
        }
        else if (gameMode == GameMode.Competitive)
        {
            CompetitiveModeManager.Singleton().SetCachedCompetitiveModeScreen(CompetitiveModeScreen.PackSelect);
        }
    }

    /// <summary>
    /// Only Casual has this screen; any other mode logs an error and changes nothing.
    /// </summary>
    public static void SetScreenToPassPurchaseAnim(GameMode gameMode)
    {
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetReconstructionScreen(CasualModeReconstructionScreen.PassPurchaseAnim);
        }
        else
        {
            Debug.LogErrorFormat("Not yet implemented for mode '{0}'", gameMode.ToString());
        }
    }

    //SCREEN FLOW - END OF GAMEPLAY
    static void SetScreenToEndOfGameplay(GameMode gameMode)
    {
        // Casual returns to player select after a round, while Competitive asks the screen flow
        // helper what comes next.
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetReconstructionScreen(CasualModeReconstructionScreen.PlayerSelect);
        }
        else if (gameMode == GameMode.Competitive)
        {
            CompetitiveModeScreen screenToSetForReconstruction = CompetitiveModeScreenFlowHelper.GetScreenAfterFinishedGameplay();

            // On pass-the-phone the current team is flipped before the screen is cached, so the
            // stored current team is the one that plays next.
            if (screenToSetForReconstruction == CompetitiveModeScreen.PassThePhone)
            {
                TeamIndex teamThatJustPlayed = CompetitiveModeManager.Singleton().currentTeamIndex;
                TeamIndex teamThatIsGoingToPlayNext = CompetitiveModeManager.Singleton().GetOtherTeamIndex(teamThatJustPlayed);
                CompetitiveModeManager.Singleton().SetCurrentTeamIndex(teamThatIsGoingToPlayNext);
            }

            CompetitiveModeManager.Singleton().SetCachedCompetitiveModeScreen(screenToSetForReconstruction);
        }
    }

    public static void SetReconstructionDataForEndOfGameplay(GameMode gameMode)
    {
        // The screen is set first, so for Competitive any team switch is already made when
        // SetReconstructionDataForEndOfRound is called.
        SetScreenToEndOfGameplay(gameMode);

        if (gameMode == GameMode.Casual)
        {
            // Casual and Competitive each finalize their own end-of-round data; other modes only
            // reach the screen step, which also ignores them.
            CasualModeReconstructionManager.Singleton().SetReconstructionDataForEndOfRound();
        }
        else if (gameMode == GameMode.Competitive)
        {
            CompetitiveModeManager.Singleton().SetReconstructionDataForEndOfRound();
        }
    }

    public static void SetPlayerID(GameMode gameMode, int playerID)
    {
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetPlayerID(playerID);
        }
        else if (gameMode == GameMode.Competitive)
        {
            // Competitive stores a whole PlayerData, looked up by ID, against the current team's
            // round instead of the bare ID.
            TeamIndex currentTeamIndex = CompetitiveModeManager.Singleton().currentTeamIndex;
            PlayerData playerData = PlayerDataManager.Singleton().GetPlayerDataFromID(GameMode.Competitive, playerID);
            CompetitiveModeManager.Singleton().SetCurrentRoundPlayerData(currentTeamIndex, playerData);
        }
    }

    public static void SetPackID(GameMode gameMode, int packID)
    {
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetPackID(packID);
        }
        else if (gameMode == GameMode.Competitive)
        {
            CompetitiveModeManager.Singleton().SetReconstructionPackID(packID);
        }
    }

    public static void SetIsRandomPack(GameMode gameMode, bool isRandomPack)
    {
        // For Competitive this only logs an error and stores nothing.
        if (gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetIsRandomPack(isRandomPack);
        }
        else if (gameMode == GameMode.Competitive)
        {
            Debug.LogError("'isRandomPack' is not yet a part of CompetitiveModeData! Still needs to be implemented!");
        }
    }

    public static void SetShouldShowAllPacksUnlockedPopup(GameMode gameMode, bool value)
    {
        // Casual only; other modes log an error.
        if(gameMode == GameMode.Casual)
        {
            CasualModeReconstructionManager.Singleton().SetShouldShowAllPacksUnlockedPopup(value);
        }
        else
        {
            Debug.LogErrorFormat("Not yet supported for mode: {0}", gameMode);
        }
    }

    /// <summary>
    /// Only Competitive writes to disk here and returns its manager's SaveData result; every other
    /// mode returns false without saving.
    /// </summary>
    public static bool SaveDataToDiskIfPossible(GameMode gameMode)
    {
        if(gameMode == GameMode.Competitive)
        {
            return CompetitiveModeManager.Singleton().SaveData();
        }

        return false;
    }
}
