/*
 * A debugging MonoBehaviour that drives account, login, challenge and prize requests through the
 * shared VersusManager and reports each outcome through VsLogger. Start caches the manager, so
 * every DEBUG_ method depends on Start having run first. The coroutine methods run asynchronous
 * requests in sequence: each callback sets a captured flag, and the coroutine waits on that flag
 * with WaitUntil before it issues the next request. The remaining DEBUG_On* methods only log
 * whether a request succeeded. Account creation needs the terms-of-service agreement ID, which
 * DEBUG_OnFetchTOS reports once the manager has loaded it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Weltafen;

/// <summary>
/// A series of "hooks" for calling API functions in Versus from Unity directly
/// </summary>
public class VsTester : MonoBehaviour
{
   /// <summary>
   /// ACCOUNT_USER is used twice in DEBUG_TestLoginNewRC: as the login name for LoginWithPassword
   /// and as the name passed to RegisterPlayer.
   /// </summary>
   [Header("User Account Info")]
   public string ACCOUNT_USER;
   public string ACCOUNT_PASSWORD;
   public string ACCOUNT_TOKEN;
   public string ACCOUNT_BIRTHDAY;
	public string ACCOUNT_FULLNAME;

   /// <summary>
   /// This location is sent to CreateSession as the last step of the login sequence.
   /// </summary>
   public JSONLocation _locationCurr;

	/// <summary>
	/// Static and readonly, so every instance shares one fixed location built from a Vector2.
	/// </summary>
	protected static readonly JSONLocation LOCATION_DTLA = new JSONLocation(new Vector2(34.0481f, -118.25861f));

	[Header("Password Reset Data")]
	[SerializeField] protected string _existingPassword;
   [SerializeField] protected string _newPassword1;
   [SerializeField] protected string _newPassword2;
	
	[Header("Account Creation Data")]
   [SerializeField] protected string _createUser;
	[SerializeField] protected string _createPassword;

	private VersusManager _vsManager;

	private static CallbackRpcResultStatus
	  // Simple RPC w/ only a status callback (no params needed)
       bl;
	
	// Start is called before the first frame update
	void Start()
	{
      // The manager is cached once here, and every DEBUG_ method reads it through _vsManager.
      _vsManager = VersusManager.Singleton;
	}

	/// <summary>
	/// These empty handlers match three callback shapes: status only, status plus a bool, and
	/// status plus a challenge collection. Any of them can be passed where a callback is required
	/// and the response is not needed.
	/// </summary>
	protected void NullRod(NetRequestStatus netStatus)
   {
   }

	protected void NullRod(NetRequestStatus netStatus, bool success)
   {
   }

	protected void NullRod(NetRequestStatus netStatus, JSONResultCollection<VsChallenge> result)
	{
   }

	// Update is called once per frame
	void Update()
	{
      // Reads VersusManager.Singleton directly instead of the cached field, so this check does not
      // depend on Start having run.
      if (!VersusManager.Singleton.Config.DevCommandsEnabled)
         return;
	}

	private void DEBUG_CreateAccount()
   {
      // Sign-up needs the agreement ID, which is filled in by an earlier terms-of-service fetch.
      // If it is null, the method logs and returns without sending any request.
      if (_vsManager.AgreementIdWeltafen == null)
      {
         VsLogger.Log("[Tester] Cannot create account without first retrieving the ToS! ('T' Key)");
         return;
      }

      VsLogger.Log("[Tester] Creating account w/ agreement ID " + _vsManager.AgreementIdWeltafen);

      // Values are just duplicated here for testing.
      JSONParamsAccounts ja = new JSONParamsAccounts()
      {
         email = _createUser,
         password = _createPassword,
         deviceIdentifier = _vsManager.DeviceId,
			birthdate = "1988-08-08",
         locationEnabled = false,
         name = "Test Player",
         phone = "555-555-1212", 
         countryCode = "1",
         avatarUrl = "https://icon2.kisspng.com/20180529/gc/kisspng-splatoon-2-computer-icons-nintendo-switch-5b0d02c8423880.9236610515275793362713.jpg"
		};

      // The callback only logs the outcome and changes no state.
      _vsManager.SignUp(ja, (NetRequestStatus netStatus) =>
      {
         if (!netStatus.HasError)
            VsLogger.Log("[CreateAccount] Account created!");
         else
            VsLogger.Log("[CreateAccount] Account creation failed!");
      });
	}

	/// <summary>
	/// Test: newRC w/o tokens or playerIDs
	/// This will work if account exists with username and pwd provided
	/// </summary>
	/// <returns></returns>
	private IEnumerator DEBUG_TestLoginNewRC()
   {
      // Logging out first makes the sequence start with no token or player ID.
      _vsManager.Logout();
      VsLogger.Log("[Tester] Logging in with no token or playerID");
      // b_cr_returned marks that a callback has run, and b_proceed records whether it succeeded.
      // The lambdas capture both variables, so a callback's writes are seen by the WaitUntil
      // predicate, which is checked once per frame.
      bool b_cr_returned = false, b_proceed = false;

      // VERY GENERIC - only needed when account token is lost.
      _vsManager.LoginWithPassword(ACCOUNT_USER, ACCOUNT_PASSWORD, (NetRequestStatus netStatus) =>
      {
         if (!netStatus.HasError)
         {
            b_proceed = true;
            VsLogger.Log("[Full Login] Initial log-in successful!");
         }
         else
         {
            VsLogger.Log("[Full Login] Login failed! Check username/password.");
         }

         b_cr_returned = true;
      });

      // WaitUntil is re-checked every frame. If the callback never runs, the coroutine stays
      // suspended here.
      yield return new WaitUntil(() => b_cr_returned == true);

		// A failed login ends the coroutine, so no registration or session request is sent.
		if (!b_proceed)
		{
         yield break;
		}

      // Both flags must be reset before they are reused. Otherwise the next WaitUntil would pass
      // at once, because b_cr_returned is still true from the login.
      b_cr_returned = false;
      b_proceed = false;

      _vsManager.RegisterPlayer(ACCOUNT_USER, (NetRequestStatus netStatus) =>
      {
         if (!netStatus.HasError)
         {
            VsLogger.Log("[Full Login] Player successfully registered!");
            b_proceed = true;
         }
         else
         {
            VsLogger.Log("[Full Login] " + netStatus);
         }

         b_cr_returned = true;
      });

      yield return new WaitUntil(() => b_cr_returned == true);

      b_proceed = false;
      b_cr_returned = false;

      // The session request comes only after the registration callback has answered.
      _vsManager.CreateSession(_locationCurr, (NetRequestStatus netStatus) =>
      {
         if (!netStatus.HasError)
         {
            VsLogger.Log("[Full Login] Session created!");
         }
         else
         {
            VsLogger.Log("[Full Login] " + netStatus);
         }

         b_cr_returned = true;
      });

      yield return new WaitUntil(() => b_cr_returned == true);
   }

	#region Callbacks
	/// <summary>
	/// On success both agreement IDs are already held by the manager. DEBUG_CreateAccount later
	/// requires AgreementIdWeltafen to be non-null.
	/// </summary>
	void DEBUG_OnFetchTOS(NetRequestStatus netStatus)
   {
      if (netStatus.HasError)
      {
         VsLogger.Log("[ToS] Failed!");
         return;
      }

      VsLogger.Log("[ToS:W] " + _vsManager.AgreementIdWeltafen);
      VsLogger.Log("[ToS:G] " + _vsManager.AgreementIdGame);
   }

	void DEBUG_OnLogin(NetRequestStatus netStatus)
   {
      if (!netStatus.HasError)
      {
         VsLogger.Log("[LogIn] Success!");
         return;
      }

      VsLogger.Log("[LogIn] Failed!");
   }

   #region Challenges

	/// <summary>
	/// Attempts to join the first available challenge
	/// </summary>
	/// <returns></returns>
	private IEnumerator DEBUG_JoinChallenge()
   {
      // The conditions short-circuit, so page 0 is indexed only after the collection is known to
      // be non-null. Only the first page is checked here.
      if (_vsManager.AvailableChallenges == null ||
          _vsManager.AvailableChallenges[0] == null ||
          _vsManager.AvailableChallenges[0].Count == 0)
      {
         VsLogger.Log("[JoinChallenge] No available challenges found! (Try pressing 'Q'?)");
         yield break;
      }

      bool b_cr_returned = false;

      // The request is for the first challenge on the first page.
      _vsManager.JoinChallenge(_vsManager.AvailableChallenges[0][0], (NetRequestStatus netStatus, VsChallenge result) =>
      {
         if (!netStatus.HasError)
         {
            VsLogger.Log("[JoinChallenge] Challenge joined!");
         }
         else
         {
            VsLogger.Log("[JoinChallenge] " + netStatus);
         }

         b_cr_returned = true;
      });

      yield return new WaitUntil(() => b_cr_returned == true);
	}

	/// <summary>
	/// Called once game has ended and result is obtained.
	/// </summary>
	/// <param name="_netStatus"></param>
	/// <param name="_challenge"></param>
	private void OnChallengeResolution(NetRequestStatus _netStatus, VsChallenge _challenge)
   {
      // The challenge is logged in both cases. Time.time is in seconds since startup and marks
      // when the resolution arrived.
      if (_netStatus.HasError)
      {
         VsLogger.Log("[ChallengeResolution] ERROR: " + _netStatus);
      }

      VsLogger.Log("Challenge Resolution: " + _challenge + " " + Time.time);
   }

	/// <summary>
	/// Redeems (collects) the first prize found from the user's Prizes collection
	/// </summary>
	/// <returns></returns>
	private IEnumerator DEBUG_RedeemPrize()
	{
      // Same guard as in DEBUG_JoinChallenge, but applied to the Prizes pages.
      if (_vsManager.Prizes == null ||
          _vsManager.Prizes[0] == null ||
          _vsManager.Prizes[0].Count == 0)
      {
         VsLogger.Log("[RedeemPrize] No prizes found!");
         yield break;
      }

      VsPrize _prize = null;

      // find a prize in 'awarded' state, then break out
      for (int i = 0; i < _vsManager.Prizes.NumPages && _prize == null; i++)
      {
         // The outer loop condition stops paging once a prize is set, while break only leaves the
         // inner loop. Example: page 0 holds one "claimed" prize and page 1 holds two "awarded"
         // prizes. At i=0 nothing matches; at i=1, j=0 matches and breaks; the outer condition
         // then ends the loop, so the first awarded prize is chosen.
         List<VsPrize> _prizes = _vsManager.Prizes[i];

			// Null pages are skipped instead of ending the search.
			if (_prizes == null)
				continue;

         for (int j = 0; j < _prizes.Count; j++)
			{
            // string.Equals does an exact, case-sensitive comparison, and a null state never
            // matches.
            if (string.Equals(_prizes[j].state, "awarded"))
				{
               _prize = _prizes[j];
               break;
				}
			}
		}

      if (_prize != null)
		{
         bool b_cr_returned = false;

         // The wait below holds the coroutine until this callback has run.
         _vsManager.RedeemPrize(_prize, (NetRequestStatus netStatus) =>
         {
            if (!netStatus.HasError)
            {
               VsLogger.Log("[RedeemPrize] Prize redeemed!");
            }
            else
            {
               VsLogger.Log("[RedeemPrize] " + netStatus);
            }

            b_cr_returned = true;
         });

         // Wait...
         yield return new WaitUntil(() => b_cr_returned == true);
      }
      else
		{
         VsLogger.Log("[RedeemPrize] No prizes found in awarded status!");
         yield break;
		}
	}

	/// <summary>
	/// Fulfills (marks as fulfilled) the first prize found from the user's Prizes collection
	/// </summary>
	/// <returns></returns>
	private IEnumerator DEBUG_FulfillPrize()
   {
      // The guard and the search match DEBUG_RedeemPrize, so both methods act on the first prize
      // in the "awarded" state.
      if (_vsManager.Prizes == null ||
          _vsManager.Prizes[0] == null ||
          _vsManager.Prizes[0].Count == 0)
		{
         VsLogger.Log("[RedeemPrize] No prizes found!");
         yield break;
		}

      VsPrize _prize = null;

      // find a prize in 'awarded' state, then break out
      for (int i = 0; i < _vsManager.Prizes.NumPages && _prize == null; i++)
      {
         List<VsPrize> _prizes = _vsManager.Prizes[i];

         if (_prizes == null)
            continue;

         for (int j = 0; j < _prizes.Count; j++)
         {
            if (string.Equals(_prizes[j].state, "awarded"))
            {
               _prize = _prizes[j];
               break;
            }
         }
      }

      if (_prize != null)
      {
         bool b_cr_returned = false;

         // The wait below holds the coroutine until this callback has run.
         _vsManager.MarkPrizeFulfilled(_prize, (NetRequestStatus netStatus) =>
         {
            if (!netStatus.HasError)
            {
               VsLogger.Log("[FulfillPrize] Prize fulfilled!");
            }
            else
            {
               VsLogger.Log("[FulfillPrize] " + netStatus);
            }

            b_cr_returned = true;
         });

         // Wait...
         yield return new WaitUntil(() => b_cr_returned == true);
      }
      else
      {
         VsLogger.Log("[FulfillPrize] No prizes found in redeemed status!");
         yield break;
      }
   }
	#endregion Challenges

	#region Session
	void DEBUG_OnPing(NetRequestStatus netStatus)
   {
      if (!netStatus.HasError)
      {
         VsLogger.Log("[Ping] OK!");
         return;
      }

      VsLogger.Log("[Ping] Failed!");
   }

	/// <summary>
	/// Registration is reported as denied when the request failed or when the server answered
	/// false.
	/// </summary>
	void DEBUG_OnRegCheck(NetRequestStatus netStatus, bool canReg)
   {
      if (netStatus.HasError || !canReg)
      {
         VsLogger.Log("[RegCheck] Registration denied!");
         return;
      }

      VsLogger.Log("[RegCheck] Can register!");
	}

	/// <summary>
	/// Logs whether the request to resend the verification email succeeded.
	/// </summary>
	void DEBUG_OnVerifyRequest(NetRequestStatus netStatus)
   {
      if (netStatus.HasError)
		{
         VsLogger.Log("[ResendVerify] Failure!");
         return;
		}

      VsLogger.Log("[ResendVerify] Verification email resent!");
	}
	#endregion Session

	#region Password Management
	/// <summary>
	/// Logs whether the password-reset email request succeeded.
	/// </summary>
	void DEBUG_OnResetRequest(NetRequestStatus netStatus)
   {
      if (netStatus.HasError)
   	{
         VsLogger.Log("[ResetPW] Failure!");
         return;
      }

      VsLogger.Log("[ResetPW] Reset email sent!");
	}

	/// <summary>
	/// Logs whether the password change succeeded.
	/// </summary>
	void DEBUG_OnPasswordChange(NetRequestStatus netStatus)
   {
      if (netStatus.HasError)
		{
         VsLogger.Log("[ChangePW] Failure!");
         return;
		}

      VsLogger.Log("[ChangePW] Password changed!");
	}

	#endregion Password Management

	#endregion

}
