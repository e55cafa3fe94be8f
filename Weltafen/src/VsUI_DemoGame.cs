/*
 * Demo MonoBehaviour that initialises VersusManager and hooks the developer callbacks. Awake keeps
 * the first instance alive across scene loads and destroys later copies. Start builds settings
 * from two names and the Inspector-set external player id, calls Init, and then registers
 * handlers. These are a progress parser, a prize-fulfilment check, and handlers that only log for
 * login, challenge start, and open or close events.
 */
using UnityEngine;
namespace Weltafen {
public class VsUI_DemoGame : MonoBehaviour {
	/// <summary>
	/// The first instance to run Awake is kept here, and later instances compare against it.
	/// </summary>
	static VsUI_DemoGame m_Singleton;
	/// <summary>
	/// Filled in the Inspector and passed to VsSettings in Start.
	/// </summary>
	[SerializeField] private string m_str_externalPlayerId = default;
	void Awake() {
		if(m_Singleton == null) {
			m_Singleton = this;
			DontDestroyOnLoad(gameObject);
		} else if(m_Singleton != this) {
			Destroy(gameObject);
		}
	}
	void Start () {
		VsSettings settings = new VsSettings(
			new string[] {
				"Get Points",
				"Kill Zombies",
			},
			m_str_externalPlayerId);
		// Init runs before any of the callbacks below is registered.
		VersusManager.Singleton.Init(settings);

		//Developer Callbacks:
		VsCallbackManager.Singleton.SetProgressCallback(GetChallengeProgress);
		VsCallbackManager.Singleton.SetFulfillPrizeCallback(DeveloperFulfillPrize);

		// Login callbacks are keyed by action and stage; only Login gets a Try handler here.
		VsCallbackManager.Singleton.Set(VsDataLayerAction.Login, TrySucceedFail.Try, OnLoginTry);
		VsCallbackManager.Singleton.Set(VsDataLayerAction.Login, TrySucceedFail.Succeed, OnLoginSucceed);
		VsCallbackManager.Singleton.Set(VsDataLayerAction.LoginPassword, TrySucceedFail.Succeed, OnLoginPasswordSucceed);
		VsCallbackManager.Singleton.Set(VsDataLayerAction.LoginToken, TrySucceedFail.Succeed, OnLoginTokenSucceed);
		
		VsCallbackManager.Singleton.Set(VsChallengeCallbacks.StartChallenge, OnChallengeActivated);
		// Open and close are keyed by analytics events rather than by data-layer actions.
		VsCallbackManager.Singleton.Set(VsAnalyticsEvent.TAP_OPEN_WELTAFEN, OnOpenWeltafen);
		VsCallbackManager.Singleton.Set(VsAnalyticsEvent.TAP_CLOSE_WELTAFEN, OnCloseWeltafen);
	}

	public void OnOpenWeltafen() {
		// Time.time gives seconds since the game started, which timestamps each log line.
		VsLogger.Log("OnOpenWeltafen " + Time.time);
	}

	public void OnCloseWeltafen() {
		VsLogger.Log("OnCloseWeltafen " + Time.time);
	}

	public void OnLoginTry() {
		VsLogger.Log("OnLoginTry " + Time.time);
	}

	public void OnLoginSucceed () {
		VsLogger.Log("OnLoginSucceed " + Time.time);
	}

	public void OnLoginPasswordSucceed () {
		VsLogger.Log("OnLoginPasswordSucceed " + Time.time);
	}

	public void OnLoginTokenSucceed () {
		VsLogger.Log("OnLoginTokenSucceed " + Time.time);
	}
	
	/// <summary>
	/// Unparseable input yields 0 because TryParse zeroes its out value on failure. So "12" gives
	/// 12, while "12.5", "", null or a number beyond int range gives 0.
	/// </summary>
	public int GetChallengeProgress (string _str_progress) {
		int n_progress = 0;

		int.TryParse(_str_progress, out n_progress);

		return n_progress;
	}

	public void OnChallengeActivated (VsChallenge data) {
		VsLogger.Log ("Activate Challenge! " + Time.time);
	}

	/// <summary>
	/// Returns true for every prize, whatever its data.
	/// </summary>
	public bool DeveloperFulfillPrize (VsPrize _data) {
		//Enable this to activate the sweepstake prize "Mark Prize As Fulfilled" button.
		//It is intended to be activated when a prize won by challenge
		//has been received by the player (e.g. at the next login)
		return true;
	}
}
}
