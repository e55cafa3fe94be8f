using System;

/// <summary>
/// Points of both teams, for one round or for the whole match. A class, so two fields can share
/// one score object; the wire format is scoreTeamA then scoreTeamB as Int32.
/// </summary>
[Serializable]
public class CompetitiveModeScoreData
{
    public int scoreTeamA;
    public int scoreTeamB;

    public int GetTeamScore(TeamIndex teamIndex)
    {
        return teamIndex == TeamIndex.TeamA ? scoreTeamA : scoreTeamB;
    }

    public void SetTeamScore(TeamIndex teamIndex, int score)
    {
        if (teamIndex == TeamIndex.TeamA)
        {
            scoreTeamA = score;
        }
        else
        {
            scoreTeamB = score;
        }
    }
}
