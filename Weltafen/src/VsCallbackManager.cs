/*
 * Keeps game-supplied delegates in fixed slots keyed by enum values and invokes them on request,
 * so challenge, prize, UI page, data layer and analytics events can be raised whether or not the
 * game has registered a handler. The constructor sizes every slot array once. Each Set method
 * overwrites a slot, and each Call method does nothing if the slot is empty or invokes it if
 * filled. The progress and prize fulfilment callbacks are single delegates that return a value,
 * with a fixed default when unset. One shared instance is reached through Singleton, but the
 * public constructor can also build separate instances whose slots are independent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Weltafen
{
  /// <summary>
  /// Callback slots are arrays indexed by enum value, sized in the constructor from each enum's
  /// value count. Enum values must therefore run from 0 upward with no gaps, or the lookup goes out
  /// of range.
  /// </summary>
  public class VsCallbackManager
  {
    /// <summary>
    /// Created by the Singleton getter on first access and returned unchanged afterwards.
    /// </summary>
    protected static VsCallbackManager m_singleton;
    /// <summary>
    /// A single delegate rather than a slot array, so a second SetProgressCallback replaces the
    /// first.
    /// </summary>
    private VsChallengeProgressCallback m_challengeProgressCallback;
    private VsFulfillPrizeCallback m_fulfillPrizeCallback;
    /// <summary>
    /// Indexed by the integer value of VsChallengeCallbacks, one delegate per value.
    /// </summary>
    private VsChallengeCallback[] m_a_challengeCallbacks;
    /// <summary>
    /// Receives the whole list once, after the per-challenge OnWonChallenges slot has run for each
    /// item.
    /// </summary>
    private VsChallengeListCallback m_wonChallengesCallback;
    private VsChallengeListCallback m_updatedChallengesCallback;
    /// <summary>
    /// These six page arrays are split by enter or exit and by argument type, so one page can hold
    /// up to six independent handlers.
    /// </summary>
    private VsCallback[] m_a_uiEnterPageCallbacks;
    private VsChallengeCallback[] m_a_uiEnterPageChallengeCallbacks;
    private VsPrizeCallback[] m_a_uiEnterPagePrizeCallbacks;
    private VsCallback[] m_a_uiExitPageCallbacks;
    private VsChallengeCallback[] m_a_uiExitPageChallengeCallbacks;
    private VsPrizeCallback[] m_a_uiExitPagePrizeCallbacks;
    /// <summary>
    /// Rows are data layer actions and columns are TrySucceedFail outcomes.
    /// </summary>
    private VsCallback[,] m_aa_dataLayerActionCallbacks;
    private VsCallback[] m_a_analyticsCallbacks;

    public VsCallbackManager()
    {
      // Enum.GetValues counts every declared value. With values 0 to 4, for example, the array has
      // 5 slots.
      int numChallengeCallbacks = Enum.GetValues(typeof(VsChallengeCallbacks)).Length;
      m_a_challengeCallbacks = new VsChallengeCallback[numChallengeCallbacks];

      // All six page arrays share this length, so a page value valid for one is valid for all.
      int numUIPages = Enum.GetValues(typeof(VsUIPage)).Length;
      m_a_uiEnterPageCallbacks = new VsCallback[numUIPages];
      m_a_uiExitPageCallbacks = new VsCallback[numUIPages];
      m_a_uiEnterPageChallengeCallbacks = new VsChallengeCallback[numUIPages];
      m_a_uiExitPageChallengeCallbacks = new VsChallengeCallback[numUIPages];
      m_a_uiEnterPagePrizeCallbacks = new VsPrizeCallback[numUIPages];
      m_a_uiExitPagePrizeCallbacks = new VsPrizeCallback[numUIPages];

      int numDataLayerActions = Enum.GetValues(typeof(VsDataLayerAction)).Length;
      int numTrySucceedFails = Enum.GetValues(typeof(TrySucceedFail)).Length;
      // One slot per action and outcome pair, for example 3 actions with 3 outcomes gives 9
      // callbacks.
      m_aa_dataLayerActionCallbacks = new VsCallback[numDataLayerActions, numTrySucceedFails];

      int numAnalyticsEvents = Enum.GetValues(typeof(VsAnalyticsEvent)).Length;
      m_a_analyticsCallbacks = new VsCallback[numAnalyticsEvents];
    }

    public static VsCallbackManager Singleton
    {
      get
      {
        // Only the first access logs and constructs, and later accesses skip this block.
        if (m_singleton == null)
        {
          VsLogger.Log("CALLBACK MANAGER ON ");
          m_singleton = new VsCallbackManager();
        }

        return m_singleton;
      }
    }

    public void SetProgressCallback(VsChallengeProgressCallback _callback)
    {
      m_challengeProgressCallback = _callback;
    }

    /// <summary>
    /// Returns 0 when the game has not registered a progress callback; otherwise the game parses
    /// the raw progress string.
    /// </summary>
    public int GetChallengeProgress(VsChallenge _challenge)
    {
      if (m_challengeProgressCallback == null)
      {
        return 0;
      }
      // Only the challenge's progress field reaches the callback, and _challenge must be non-null
      // here because it is read before the call.
      return m_challengeProgressCallback(_challenge.progress);
    }

    public void SetFulfillPrizeCallback(VsFulfillPrizeCallback _callback)
    {
      m_fulfillPrizeCallback = _callback;
    }

    /// <summary>
    /// Returns false when no fulfilment callback is set, so the prize counts as not fulfilled.
    /// </summary>
    public bool FulfillPrize(VsPrize _prize)
    {
      if (m_fulfillPrizeCallback == null)
      {
        return false;
      }
      return m_fulfillPrizeCallback(_prize);
    }

    /// <summary>
    /// Each slot holds one callback, and setting it again replaces the previous one. Passing null
    /// clears it.
    /// </summary>
    public void Set(VsChallengeCallbacks _challengeCallbackIdentity, VsChallengeCallback _callback)
    {
      // A value outside the array's range throws IndexOutOfRangeException instead of being
      // ignored.
      m_a_challengeCallbacks[(int)_challengeCallbackIdentity] = _callback;
    }

    public void Call(VsChallengeCallbacks _challengeCallbackIdentity, VsChallenge _challenge)
    {
      // An unset slot turns the call into a no-op, so callers need not check registration first.
      if (m_a_challengeCallbacks[(int)_challengeCallbackIdentity] == null)
      {
        return;
      }
      m_a_challengeCallbacks[(int)_challengeCallbackIdentity](_challenge);
    }

    public void SetWonChallengesCallback(VsChallengeListCallback _challengeCallbackIdentity)
    {
      m_wonChallengesCallback = _challengeCallbackIdentity;
    }

    /// <summary>
    /// For a list of 3 challenges, the OnWonChallenges slot runs 3 times in list order and then the
    /// list callback runs once. An empty list skips the loop but still passes the empty list to the
    /// list callback, while a null list throws at the foreach.
    /// </summary>
    public void WonChallenges(List<VsChallenge> _challenges)
    {
      foreach (VsChallenge challenge in _challenges)
      {
        Call(VsChallengeCallbacks.OnWonChallenges, challenge);
      }
      if (m_wonChallengesCallback == null)
      {
        return;
      }
      m_wonChallengesCallback(_challenges);
    }

    public void SetUpdatedChallengesCallback(VsChallengeListCallback _challengeCallbackIdentity)
    {
      m_updatedChallengesCallback = _challengeCallbackIdentity;
    }

    /// <summary>
    /// Unlike WonChallenges, no per-challenge slot is raised here, only the list callback.
    /// </summary>
    public void UpdatedChallenges(List<VsChallenge> _challenges)
    {
      if (m_updatedChallengesCallback == null)
      {
        return;
      }
      m_updatedChallengesCallback(_challenges);
    }

    /// <summary>
    /// Any other EnterOrExit value stores nothing.
    /// </summary>
    public void Set(VsUIPage _vsUIPage, EnterOrExit _enterOrExit, VsCallback _callback)
    {
      // The overload is chosen from the callback's static delegate type, which decides which of
      // the three array pairs is written. A bare null literal matches all three overloads and does
      // not compile, so clearing a slot needs a typed null.
      var uiPageIndex = (int)_vsUIPage;
      if (_enterOrExit == EnterOrExit.Enter)
      {
        m_a_uiEnterPageCallbacks[uiPageIndex] = _callback;
      }
      // Enter and Exit are distinct values, so at most one of these two branches runs.
      if (_enterOrExit == EnterOrExit.Exit)
      {
        m_a_uiExitPageCallbacks[uiPageIndex] = _callback;
      }
    }

    public void Set(VsUIPage _vsUIPage, EnterOrExit _enterOrExit, VsChallengeCallback _callback)
    {
      var uiPageIndex = (int)_vsUIPage;
      if (_enterOrExit == EnterOrExit.Enter)
      {
        m_a_uiEnterPageChallengeCallbacks[uiPageIndex] = _callback;
      }
      if (_enterOrExit == EnterOrExit.Exit)
      {
        m_a_uiExitPageChallengeCallbacks[uiPageIndex] = _callback;
      }
    }

    public void Set(VsUIPage _vsUIPage, EnterOrExit _enterOrExit, VsPrizeCallback _callback)
    {
      var uiPageIndex = (int)_vsUIPage;
      if (_enterOrExit == EnterOrExit.Enter)
      {
        m_a_uiEnterPagePrizeCallbacks[uiPageIndex] = _callback;
      }
      if (_enterOrExit == EnterOrExit.Exit)
      {
        m_a_uiExitPagePrizeCallbacks[uiPageIndex] = _callback;
      }
    }

    /// <summary>
    /// Page callbacks are optional; an empty slot is skipped without any logging.
    /// </summary>
    public void Call(VsUIPage _vsUIPage, EnterOrExit _enterOrExit)
    {
      // Uses the plain VsCallback arrays, so a handler stored through the challenge or prize
      // overload of Set is not run by this call.
      var uiPageIndex = (int)_vsUIPage;
      if (_enterOrExit == EnterOrExit.Enter)
      {
        if (m_a_uiEnterPageCallbacks[uiPageIndex] != null)
        {
          m_a_uiEnterPageCallbacks[uiPageIndex]();
        }
      }
      if (_enterOrExit == EnterOrExit.Exit)
      {
        if (m_a_uiExitPageCallbacks[uiPageIndex] != null)
        {
          m_a_uiExitPageCallbacks[uiPageIndex]();
        }
      }
    }

    public void Call(VsUIPage _vsUIPage, EnterOrExit _enterOrExit, VsChallenge _challenge)
    {
      var uiPageIndex = (int)_vsUIPage;
      if (_enterOrExit == EnterOrExit.Enter)
      {
        if (m_a_uiEnterPageChallengeCallbacks[uiPageIndex] != null)
        {
          // The index is recomputed from the cast, giving the same value as uiPageIndex.
          m_a_uiEnterPageChallengeCallbacks[(int)_vsUIPage](_challenge);
        }
      }
      if (_enterOrExit == EnterOrExit.Exit)
      {
        if (m_a_uiExitPageChallengeCallbacks[uiPageIndex] != null)
        {
          m_a_uiExitPageChallengeCallbacks[(int)_vsUIPage](_challenge);
        }
      }
    }

    public void Call(VsUIPage _vsUIPage, EnterOrExit _enterOrExit, VsPrize _prize)
    {
      var uiPageIndex = (int)_vsUIPage;
      if (_enterOrExit == EnterOrExit.Enter)
      {
        // A prize handler and a challenge handler on the same page are separate slots, and each
        // runs only from its own Call overload.
        if (m_a_uiEnterPagePrizeCallbacks[uiPageIndex] != null)
        {
          m_a_uiEnterPagePrizeCallbacks[(int)_vsUIPage](_prize);
        }
      }
      if (_enterOrExit == EnterOrExit.Exit)
      {
        if (m_a_uiExitPagePrizeCallbacks[uiPageIndex] != null)
        {
          m_a_uiExitPagePrizeCallbacks[(int)_vsUIPage](_prize);
        }
      }
    }

    public void Set(VsDataLayerAction _dataLayerAction, TrySucceedFail _trySucceedFail, VsCallback _callback)
    {
      // Both casts must fall within their own dimension; with 3 actions, for example, action value
      // 3 throws even if the outcome is valid.
      m_aa_dataLayerActionCallbacks[(int)_dataLayerAction, (int)_trySucceedFail] = _callback;
    }

    /// <summary>
    /// Invoked synchronously, so an exception thrown by the game's callback reaches the caller.
    /// </summary>
    public void Call(VsDataLayerAction _dataLayerAction, TrySucceedFail _trySucceedFail)
    {
      // Every action and outcome pair is optional, so an empty slot returns quietly.
      if (m_aa_dataLayerActionCallbacks[(int)_dataLayerAction, (int)_trySucceedFail] == null)
      {
        return;
      }
      m_aa_dataLayerActionCallbacks[(int)_dataLayerAction, (int)_trySucceedFail]();
    }

    public void Set(VsAnalyticsEvent _analyticsEvent, VsCallback _callback)
    {
      // Replaces any earlier analytics handler for this event.
      m_a_analyticsCallbacks[(int)_analyticsEvent] = _callback;
    }

    /// <summary>
    /// The event value only selects the handler, which takes no arguments, so any event data must
    /// be gathered by the game itself.
    /// </summary>
    public void Call(VsAnalyticsEvent _analyticsEvent)
    {
      if (m_a_analyticsCallbacks[(int)_analyticsEvent] == null)
      {
        return;
      }
      m_a_analyticsCallbacks[(int)_analyticsEvent]();
    }
  }
}
