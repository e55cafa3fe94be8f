using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keyboard of emoji buttons for one phrase: the phrase emojis plus filler emojis, topped up to the
/// size of the largest keyboard preset.
/// </summary>
public class EmojiKeyboardGrid : EmojiGrid
{
    public System.Action<EmojiDatabaseEntry> OnKeyboardButtonPressed = (_1) => { };

    /// <summary>
    /// Counts live buttons only; it drops to zero after ClearGrid or after the buttons are handed
    /// to a dummy keyboard.
    /// </summary>
    public int keyboardButtonCount { get { return _keyboardButtons.Count; } }
    protected List<EmojiKeyboardButton> _keyboardButtons = new List<EmojiKeyboardButton>();
    /// <summary>
    /// Filler emojis for the current phrase, kept so a rebuilt keyboard can reuse them through
    /// reconstruction data.
    /// </summary>
    protected List<EmojiDatabaseEntry> _currentFillerEmojis;
    /// <summary>
    /// Picks which UITyperGameplayScreen doubleton is read, so set this before building a keyboard.
    /// </summary>
    protected SOLBEZODisplayType _displayType;

    public System.Action OnKeyboardPopulationComplete = () => { };

    public void SetDisplayType(SOLBEZODisplayType displayType)
    { 
        _displayType = displayType;
    }

    public override void ClearGrid()
    {
        for (int i = 0; i < _keyboardButtons.Count; i++)
        {
            // Unsubscribe before clearing so a button that outlives the grid, as with a dummy
            // keyboard, no longer raises presses here.
            _keyboardButtons[i].OnEmojiButtonPressed -= HandleEmojiButtonPressed;
        }
        _keyboardButtons.Clear();
        base.ClearGrid();
    }

    /// <summary>
    /// Builds a keyboard for the gameplay given the trivia pack.
    /// </summary>
    public void BuildKeyboardFromPhrase(TriviaPackEntry triviaPackEntry)
    {
        ClearGrid();

        // Add the necessary emojis
        List<EmojiDatabaseEntry> keyboardEmojiList = new List<EmojiDatabaseEntry>();
        // Phrase emojis go first; GenerateFillerEmoji counts them toward the size limit and
        // excludes them from utility picks.
        keyboardEmojiList.AddRange(triviaPackEntry.emojiPhrase);

        var game = UITyperGameplayScreen.Doubleton(_displayType);
        var reconstructionData = game.reconstructionData;
        // Reconstruction data means the phrase is being restored, so the saved fillers are reused
        // and the board matches the one shown before.
        if (reconstructionData != null)
        {
            ReconstructFillerEmojis(triviaPackEntry, keyboardEmojiList, reconstructionData);
        }
        else
        {
            // We haven't generated filler emojis yet. Generate them for this phrase 
            _currentFillerEmojis = GenerateFillerEmoji(keyboardEmojiList);
        }

        // Add them to our list
        keyboardEmojiList.AddRange(_currentFillerEmojis);

        // Reorganize the list to be newcomer and colorblind friendly
        EmojiHelper.OrderEmojiListByDatabaseIndexing(ref keyboardEmojiList);
        // Row count comes from the last preset, the same preset that sets the size limit in
        // GenerateFillerEmoji.
        EmojiHelper.OrderEmojiListForReadability(ref keyboardEmojiList, TyperScreenConfig.Singleton().keyboardSizePresets[TyperScreenConfig.Singleton().keyboardSizePresets.Count-1].rows);

        // Queue all the emojis to get unloaded if we choose a different Trivia Pack while this phrase is being played
        EmojiDatabase.Singleton().QueueLoadedEmojisForUnloading(keyboardEmojiList);

        // Set the new keyboard 
        for (int i = 0; i < keyboardEmojiList.Count; i++)
        {
            // Buttons are created in final order, so the last button added is the last emoji of
            // the sorted list.
            AddEmojiButton(keyboardEmojiList[i]);
        }
    }

    /// <summary>
    /// Restores saved fillers and checks the total against the keyboard size limit, regenerating
    /// fillers when it is off.
    /// </summary>
    protected void ReconstructFillerEmojis (
        TriviaPackEntry triviaPackEntry, 
        List<EmojiDatabaseEntry> keyboardEmojis,
        GameplayReconstructionData reconstructionData)
    {
        _currentFillerEmojis = new List<EmojiDatabaseEntry>(reconstructionData.fillerKeyboardEmojis);

        int totalEmojis = _currentFillerEmojis.Count + keyboardEmojis.Count;

        // Sanity check, make sure there are no bugs such that the reconstructed board does not have the correct emoji number
        int keyBoardMustHaveEmojis = TyperScreenConfig.Singleton().GetKeyboardSizeLimit();
        // A mismatch is logged and reported, then repaired: a short board is topped up and an
        // overfull board gets all new fillers.
        if (totalEmojis != keyBoardMustHaveEmojis)
        {
            string _recordMainFrameWarning = $"Phrase Reconstruction Error! Phrase: {triviaPackEntry.wordPhrase}\n" +
                                             $"Phrase id:{triviaPackEntry.entryID}\n" +
                                             $"Keyboard emojis: {keyboardEmojis.Count}\n" +
                                             $"Filler emojis from reconstruction: {_currentFillerEmojis.Count}\n" +
                                             $"Total emojis: {totalEmojis}\n" +
                                             $"Total should be {keyBoardMustHaveEmojis}.";
            Debug.LogError(_recordMainFrameWarning);
            CrashlyticsManager.LogException("PhraseReconstructionException", _recordMainFrameWarning);
            // The reconstruction did not have the necessary number of emojis. Regenerate the filler emojis and recombine them
            if (totalEmojis < keyBoardMustHaveEmojis)
            {
                // Phrase emojis first, then saved fillers, so the generator sees the full board
                // and adds only what is missing; with 20 of 24 present it adds 4.
                List<EmojiDatabaseEntry> reconstructionPlusKeyboardsEmojis = new List<EmojiDatabaseEntry>(keyboardEmojis);
                reconstructionPlusKeyboardsEmojis.AddRange(_currentFillerEmojis);  // I know this is weird, keyboardEmojis has to be first bc of ordering in GenerateFillerEmoji.

                _currentFillerEmojis.AddRange(GenerateFillerEmoji(reconstructionPlusKeyboardsEmojis));
            }
            // We've got too many emojis in total. We're just going to regenerate the filler emojis!
            else if (totalEmojis > keyBoardMustHaveEmojis)
            {
                // Saved fillers are dropped; fresh ones are built from the phrase emojis alone.
                _currentFillerEmojis = GenerateFillerEmoji(keyboardEmojis);
            }
        }
    }

    /// <summary>
    /// Returns the live list, not a copy; null until a keyboard has been built.
    /// </summary>
    public List<EmojiDatabaseEntry> GetCurrentFillerEmojis()
    {
        return _currentFillerEmojis;
    }

    protected void AddEmojiButton(EmojiDatabaseEntry emojiDatabaseEntry)
    {
        EmojiKeyboardButton emojiButton = null;

        // Check if emoji is a skinnable emoji; load correct prefab if it is
        EmojiSkinGroup skinGroup = EmojiDatabase.Singleton().GetSkinGroupForDatabaseEntry(emojiDatabaseEntry);
        // A skinnable emoji gets the skin selector prefab and its skin group so a long press can
        // open the skin-tone pop-up.
        if (skinGroup != null)
        {
            EmojiKeyboardButtonSkinnable skinnableButton = Object.Instantiate(TyperScreenConfig.Singleton().keyboardSkinSelectorButtonPrefab);
            skinnableButton.SetSkinGroup(skinGroup);
            emojiButton = skinnableButton;
        }
        else
            emojiButton = Object.Instantiate(TyperScreenConfig.Singleton().keyboardButtonPrefab);

        // Initialize it with information
        emojiButton.Init(emojiDatabaseEntry, GetGridSize(), false);

        // Instantiate button as child
        emojiButton.rectTransform.SetParent(rectTransform, false);

        // Listen for when the button is pressed
        emojiButton.OnEmojiButtonPressed += HandleEmojiButtonPressed;

        // Button order matches keyboardEmojiList, which GetLastEmojiKeyboardButton relies on.
        _keyboardButtons.Add(emojiButton);
    }

    /// <summary>
    /// Given an incomplete keyboard filled with only the phrase emojis for that round, complete it with filler emojis.
    /// Returns a list of what emojis were generated to complete the keyboard.
    /// </summary>
    public List<EmojiDatabaseEntry> GenerateFillerEmoji(List<EmojiDatabaseEntry> incompleteKeyboardEmojiList)
    {
        // Create local variables
        List<EmojiDatabaseEntry> completedKeyboardEmojiList = new List<EmojiDatabaseEntry>();
        List<EmojiDatabaseEntry> fillerEmojisAdded = new List<EmojiDatabaseEntry>();
        
        completedKeyboardEmojiList.AddRange(incompleteKeyboardEmojiList);
        // Limit is rows times columns of the last preset, e.g. 4 rows by 6 columns gives 24 slots.
        int keyboardSizeLimit = TyperScreenConfig.Singleton().keyboardSizePresets[TyperScreenConfig.Singleton().keyboardSizePresets.Count-1].rows * TyperScreenConfig.Singleton().keyboardSizePresets[TyperScreenConfig.Singleton().keyboardSizePresets.Count-1].columns;
        bool stillAddingUtilityEmojis = true;
        EmojiDatabaseEntry nextFillerEmoji = null;

        // Pre-generate available emojis to ensure we do no ask iOS for new emojis that might have happened from a system update while we are running.
        if (completedKeyboardEmojiList.Count < keyboardSizeLimit)
        {
            // Cache is built only when fillers are actually needed.
            EmojiDatabase.Singleton().GenerateAvailableEmojiCache(completedKeyboardEmojiList);
        }

        // Keep adding filler emojis until we're full; first priority goes to Utility emojis then pick random ones as needed
        while (completedKeyboardEmojiList.Count < keyboardSizeLimit)
        {
            // Utility emojis are tried first; once none is left the flag stays false and every
            // later slot gets a random emoji.
            if (stillAddingUtilityEmojis)
            {
                nextFillerEmoji = EmojiDatabase.Singleton().GetHighestPriorityUtilityEmoji(completedKeyboardEmojiList);
                if (nextFillerEmoji != null)
                {
                    completedKeyboardEmojiList.Add(nextFillerEmoji);
                    fillerEmojisAdded.Add(nextFillerEmoji);
                }
                else
                {
                    // Couldn't find a usable Utility Emoji; we have run out!
                    stillAddingUtilityEmojis = false;
                }
            }

            // Also runs in the same pass that found no utility emoji, so each loop pass adds one
            // emoji and the loop always moves forward.
            if(!stillAddingUtilityEmojis)
            {
                // A null here would be added as is, so the available emoji cache must have emojis
                // to give.
                nextFillerEmoji = EmojiDatabase.Singleton().GetRandomAvailableEmoji();
                completedKeyboardEmojiList.Add(nextFillerEmoji);
                fillerEmojisAdded.Add(nextFillerEmoji);
            }
        }

        // Only the added fillers are returned, never the input emojis; an input already at the
        // limit gives an empty list.
        return fillerEmojisAdded;
    }

    public void PopulateDummyEmojiKeyboard(DummyKeyboardGrid dummyKeyboard)
    {
        // Dummy keyboard takes this grid's layout so the moved buttons keep their look.
        RectTransformHelper.CopyFromRectTransform(dummyKeyboard.rectTransform, rectTransform);

        for (int i = 0; i < _keyboardButtons.Count; i++)
        {
            // Buttons are reparented and disabled, then ClearGrid unsubscribes and forgets them;
            // they now belong to the dummy keyboard.
            _keyboardButtons[i].rectTransform.SetParent(dummyKeyboard.rectTransform);
            _keyboardButtons[i].SetInteractable(false);
            dummyKeyboard.AddEmojiKeyboardButton(_keyboardButtons[i]);
        }

        ClearGrid();
    }
        
    public void SetInteractable(bool interactable)
    {
        for (int i = 0; i < _keyboardButtons.Count; i++)
        {
            _keyboardButtons[i].SetInteractable(interactable);
        }
    }

    public void BeginPulsing()
    {
        for (int i = 0; i < _keyboardButtons.Count; i++)
        {
            _keyboardButtons[i].BeginPulsing();
        }
    }

    public void EndPulsing()
    {
        for (int i = 0; i < _keyboardButtons.Count; i++)
        {
            _keyboardButtons[i].EndPulsing();
        }
    }

    protected override void OnDestroy()
    {
        ClearGrid();
        base.OnDestroy();
    }

    #region event handling
    protected void HandleEmojiButtonPressed(EmojiDatabaseEntry emojiDatabaseEntry)
    {
        OnKeyboardButtonPressed(emojiDatabaseEntry);
    }
    #endregion
    
    public EmojiKeyboardButton GetLastEmojiKeyboardButton()
    {
        // Throws when no buttons exist.
        return _keyboardButtons[_keyboardButtons.Count-1];
    }
}
