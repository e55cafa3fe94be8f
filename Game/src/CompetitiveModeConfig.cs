/*
 * Holds competitive-mode settings and chooses teams from teamDefinitions: by TeamId with a linear
 * scan, at random via Random.Range, or by stepping through the list with wraparound. The random
 * and stepping choices can exclude one team. A lookup that misses logs an error instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CompetitiveModeConfig", menuName = "ScriptableObject/CompetitiveModeConfig")]
public class CompetitiveModeConfig : ModeConfig
{
  public float saveAttemptInterval = 1f;
  public Color textColor;
  public int roundsToWin;
  public TeamEmojiSticker teamEmojiStickerPrefab;
  public List<TeamDefinition> teamDefinitions;

  public TeamDefinition GetTeamDefinitionFromId(TeamId teamId)
  {
    TeamDefinition teamDefinition = null;
    for (int i = 0; i < teamDefinitions.Count; i++)
    {
      if (teamDefinitions[i].teamId == teamId)
      {
        teamDefinition = teamDefinitions[i];
        break;
      }
    }

    if (teamDefinition == null)
    {
      Debug.LogErrorFormat("Could not find an existing team definition for id {0}", teamId.ToString());
    }

    return teamDefinition;
  }

  public TeamDefinition GetRandomTeam()
  {
    // Random.Range with int arguments excludes the upper bound, so any index from 0 to Count - 1
    // can come out; the list must not be empty.
    return teamDefinitions[UnityEngine.Random.Range(0, teamDefinitions.Count)];
  }

  public TeamDefinition GetRandomTeam(TeamDefinition forbidThisTeam)
  {
    // Works on a copy, so removing the excluded team leaves teamDefinitions untouched; Remove
    // drops only the first matching entry.
    var list = new List<TeamDefinition>(teamDefinitions);

    if (list.Contains(forbidThisTeam))
    {
      list.Remove(forbidThisTeam);
    }

    return list[UnityEngine.Random.Range(0, list.Count)];
  }

  public TeamDefinition GetNextTeamInOrder(TeamDefinition currentTeam, TeamDefinition forbidThisTeam = null)
  {
    int currentIndex = GetIndexOfTeam(currentTeam.teamId);
    int errorCount = 0;
    // Advances at most twice. With teams A, B, C, current A and forbid B, index 1 is B so it loops
    // again, and index 2 gives C. If the second advance still lands on the forbidden team, the
    // error is logged and that team is returned.
    do
    {
      if (errorCount >= 2)
      {
        Debug.LogErrorFormat("Error while trying to get team after {0}. Is the list of teams too short?", currentTeam.teamName);
        break;
      }
      
      currentIndex++;
      if (currentIndex >= teamDefinitions.Count)
      {
        currentIndex = 0;
      }
      errorCount++;
    } while (teamDefinitions[currentIndex] == forbidThisTeam);

    return teamDefinitions[currentIndex];
  }

  protected int GetIndexOfTeam(TeamId teamId)
  {
    int indexOfTeam = -1;
    for (int i = 0; i < teamDefinitions.Count; i++)
    {
      if (teamDefinitions[i].teamId == teamId)
      {
        indexOfTeam = i;
        break;
      }
    }

    if (indexOfTeam == -1)
    {
      Debug.LogErrorFormat("Could not find an existing team definition for id {0}. Returning team definition at index 0.", teamId.ToString());
      indexOfTeam = 0;
    }
    
    return indexOfTeam;
  }

  public TeamId[] GetTwoRandomTeamIDs()
  {
    // Both picks go through the config held by MainController.Singleton(), not this instance, and
    // the first pick is excluded from the second draw.
    TeamDefinition teamOne = MainController.Singleton().competitiveModeConfig.GetRandomTeam();
    TeamDefinition teamTwo = MainController.Singleton().competitiveModeConfig.GetRandomTeam(teamOne);

    return new[] { teamOne.teamId, teamTwo.teamId };
  }
}
