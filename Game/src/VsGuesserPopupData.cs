/// <summary>
/// Serializable value type carrying the prize image address, brand logo address and win-condition
/// text for a versus guesser popup; the win condition defaults to an empty string.
/// </summary>
[System.Serializable]
public struct VsGuesserPopupData
{
    public string prizeImageURL;
    public string prizeBrandLogoURL;
    public string challengeWinCondition;

    public VsGuesserPopupData(string prizeImageURL, string prizeBrandLogoURL, string challengeWinCondition = "")
    {
        this.prizeImageURL = prizeImageURL;
        this.prizeBrandLogoURL = prizeBrandLogoURL;
        this.challengeWinCondition = challengeWinCondition;
    }
}
