/// <summary>
/// Base for the panel showing the current trivia entry, with hide, show and subcategory text
/// accessors.
/// </summary>
public abstract class PhraseInfoContainer : RectTransformBehaviour {
	public abstract void HideTriviaPackEntryInfo();
	public abstract void ShowCurrentTriviaPackEntryInfo();
	public abstract void SetSubcategoryText(string text);
	public abstract string GetSubcategoryText();
	
}
