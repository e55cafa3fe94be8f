using System.Collections.Generic;


#region Data Structures
[System.Serializable]
public class TriviaPackEntry
{
    //Added entry ID to help with sorting, balancing issues and grouping language content back together
    public int entryID;
    public string wordPhrase = "Empty Wordphrase";
    public List<EmojiDatabaseEntry> emojiPhrase = new List<EmojiDatabaseEntry>();
    public string subCat = string.Empty;
    public string funFact = string.Empty;
    public int difficulty = 1;
    public TriviaContentProcessStep processStep;
    public bool isFavoriteContent;
    public List<CultureRegion> supportedCultureRegions = new List<CultureRegion>();

    public bool difficultyOutOfRange;
    public bool tooManyEmoji;
    public bool funFactTooLong;
    //This is what the editors are actually using for lookup in the later versions of this sheet.
    [UnityEngine.Serialization.FormerlySerializedAs("spreadsheetRowNumber_EditorOnly")]
    public int spreadsheetRowNumber;

    public bool GetPhraseValidity(bool packRequiresSubcategories)
    {
        // An entry is valid only if none of the flagged problems apply.
        return !(tooManyEmoji || funFactTooLong || difficultyOutOfRange || IsMissingSubcategory(packRequiresSubcategories));
    }

    public bool IsMissingSubcategory(bool packRequiresSubcategories)
    {
        if (packRequiresSubcategories)
        {
            // Empty and null subcategories both count as missing.
            return string.IsNullOrEmpty(subCat);
        }
        return false;
    }

    public override int GetHashCode()
    {
        // Combines ID and difficulty; for example ID 2 at difficulty 3 hashes to 628321. Large IDs
        // overflow and wrap, which is fine for hashing.
        return this.entryID * 314159 + difficulty;
    }

    public bool SupportedByTriviaRegion(CultureRegion triviaRegion)
    {
        //If we are using the old content that didn't specify supportedCultureRegions return that this content is supported by everything
        if (supportedCultureRegions == null || supportedCultureRegions.Count == 0)
        {
            // A missing or empty region list means the entry is playable in every region.
            return true;
        }
        //Otherwise return whether the supported region list contains the region in question
        return supportedCultureRegions.Contains(triviaRegion);
    }

    /// <summary>
    /// Entries in these process steps are never to be shown; the list is built once per domain.
    /// </summary>
    static TriviaPackEntry()
    {
        List<TriviaContentProcessStep> list = new List<TriviaContentProcessStep>();
        list.Add(TriviaContentProcessStep.None);
        list.Add(TriviaContentProcessStep.Archived);
        list.Add(TriviaContentProcessStep.BrainstormReview);
        list.Add(TriviaContentProcessStep.Emojineering);
        processStepsToNeverInclude = list;
    }

    public static List<TriviaContentProcessStep> processStepsToNeverInclude;
}
#endregion Data Structures
