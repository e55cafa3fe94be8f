/*
 * Describes one challenge as received from the service. Its helpers derive expiry and a readable
 * countdown by comparing the expiresAt string with the current UTC time.
 */
using System;

namespace Weltafen
{
  [Serializable]
  public struct VsChallenge
  {
    public string challengeInstanceId;
    public string challengeStructureId;
    public string winConditionId;
    public string state;
    public string progress;
    public int progressPercentage;
    public int minRankRequired;
    public int maxRankRequired;
    public VsPrize prize;
    public bool isEligible;
    public string ineligibilityReason;
    public string displayWinConditionName;
    public string displayName;
    public string displayShortDescription;
    public string displayLongDescription;
    public string completedAt;
    public string createdAt;
    public string settledAt;
    public string startedAt;
    public string expiresAt;
    public bool showTimeRemaining;
    public int timeLimit;

    /// <summary>
    /// A challenge counts as an instance once it has a start time.
    /// </summary>
    public bool IsInstance
    {
      get
      {
        return startedAt != null;
      }
    }

    /// <summary>
    /// A challenge with no expiry never expires; otherwise it is expired once the remaining time is
    /// zero or negative.
    /// </summary>
    public bool IsExpired
    {
      get
      {
        if (expiresAt == null)
        {
          return false;
        }

        var expired = TimeRemaining <= TimeSpan.Zero;
        return expired;
      }
    }

    /// <summary>
    /// Zero when there is no expiry. The string is parsed with DateTime.Parse and converted to UTC
    /// before the subtraction, so an expiry one hour ahead gives about 01:00:00 and a past expiry
    /// gives a negative span. A string that cannot be parsed throws.
    /// </summary>
    public TimeSpan TimeRemaining
    {
      get
      {
        if (expiresAt == null)
        {
          return new TimeSpan();
        }

        var ex = DateTime.Parse(expiresAt);
        var exUTC = ex.ToUniversalTime();
        var utcNow = DateTime.UtcNow;
        var difference = exUTC - utcNow;
        return difference;
      }
    }

    /// <summary>
    /// Picks the largest non-zero unit of the remaining span: 2 days 5 hours gives "2 days
    /// remaining", 1 day 3 hours gives "1 day remaining", 3 hours 20 minutes gives "3 hours
    /// remaining", and 40 seconds gives "&lt; 1 minute remaining". Expiry is checked first, and a
    /// missing expiry gives "Time remaining not found". Each check reads the clock again through
    /// TimeRemaining.
    /// </summary>
    public string TimeRemainingMessage
    {
      get
      {
        if (IsExpired)
        {
          return "Expired";
        }

        if (expiresAt == null)
        {
          return "Time remaining not found";
        }

        if (TimeRemaining.Days > 1)
        {
          return TimeRemaining.Days + " days remaining";
        }

        if (TimeRemaining.Days == 1)
        {
          return "1 day remaining";
        }

        if (TimeRemaining.Hours > 1)
        {
          return TimeRemaining.Hours + " hours remaining";
        }

        if (TimeRemaining.Hours == 1)
        {
          return "1 hour remaining";
        }

        if (TimeRemaining.Minutes > 1)
        {
          return TimeRemaining.Minutes + " minutes remaining";
        }

        if (TimeRemaining.Minutes == 1)
        {
          return "1 minute remaining";
        }

        return "< 1 minute remaining";
      }
    }
  }
}
