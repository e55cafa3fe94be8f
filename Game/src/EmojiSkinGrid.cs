/// <summary>
/// A skin-tone selector grid that adds nothing to its EmojiGrid base.
/// </summary>
public class EmojiSkinGrid : EmojiGrid
{
}
