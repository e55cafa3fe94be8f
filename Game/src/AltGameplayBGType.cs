/// <summary>
/// Three background choices for gameplay: None, an alternate image or an alternate color.
/// </summary>
public enum AltGameplayBGType
{
    None,
    AlternateImage,
    AlternateColor
}
