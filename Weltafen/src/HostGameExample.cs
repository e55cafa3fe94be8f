/*
 * Demo host MonoBehaviour that connects a developer UI to the Weltafen plugin. Start finds child
 * widgets by name, restores the external player id from the save file, fills the build-type
 * dropdown from VsBuildType, initialises VersusManager with VsSettings and registers handlers with
 * VsCallbackManager. The handlers log, track ActiveChallenge and forward results to VsUI. Start
 * expects VersusManager.Singleton, VsCallbackManager.Singleton and VsUI_WeltafenButton.Singleton
 * to exist already, and reads VersusManager's Config before calling its Init.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Weltafen;

	public class HostGameExample : MonoBehaviour
	{
		/// <summary>
		/// Set by the first instance to wake; any later instance destroys its own GameObject.
		/// </summary>
		public static HostGameExample Singleton;
		
		Button m_button_weltafen;
		Button m_button_prize_popups;
		Button m_button_winChallenge;
		Button m_button_loseChallenge;
		Button m_button_cancelChallenge;
		Button m_button_updateChallenge;
		Button m_button_fulfillAllDLC;
		Button m_button_reinit;
		InputField m_inputfield_externalPlayerId;
		Dropdown m_dropdown_buildTypes;

		string m_str_externalPlayerId;
		const int N_DEFAULT_PAGE_INDEX = 0; //Use this constant to represent the default page index to display if you don't need to support page index

		VsDevUI_ProgressEvent_Instant m_devUI_progressEvent_instant;
		VsDevUI_ProgressEvent_Duration m_devUI_progressEvent_duration;

		private void Awake()
		{
			if (Singleton == null)
			{
				Singleton = this;
				// Persists the whole root hierarchy, so the child widgets looked up in Start
				// outlive scene loads along with this component.
				DontDestroyOnLoad(gameObject.transform.root.gameObject);
			}
			else if (Singleton != this)
			{
				VsLogger.Error("[VersusManager] Multiple VersusManager instances detected! Destroying duplicates."); 
			    Destroy(gameObject);
			}
		}


		/// <summary>
		/// Null while no challenge is active; OnChallengeActivated sets it, and successful win,
		/// lose or cancel results clear it.
		/// </summary>
		VsChallenge? m_vsChallenge;
		public VsChallenge? ActiveChallenge
		{
			get { return m_vsChallenge; }
			set { m_vsChallenge = value; }
		}
		

		void Start()
		{
			//1. Get components
			m_inputfield_externalPlayerId = GetChildComponent<InputField>("InputField_ExternalPlayerId");
			m_inputfield_externalPlayerId.onValueChanged.AddListener(ExternalPlayerIdValueChanged);
			m_str_externalPlayerId = GetExternalPlayerIdFromSaveData();
			m_inputfield_externalPlayerId.text = m_str_externalPlayerId;

			m_button_prize_popups = GetChildComponent<Button>("Button_PrizePopUps");
			m_button_prize_popups.onClick.AddListener(Button_PrizePopUps);

			m_button_reinit = GetChildComponent<Button>("Button_Reinit");
			m_button_reinit.onClick.AddListener(Button_Reinit);

			m_dropdown_buildTypes = GetChildComponent<Dropdown>("Dropdown_ServerEnvironment");
            List<string> stringOptions = new List<string>();
            // Dropdown option indices follow the enum's declaration order, and
            // OnValueChanged_BuildTypeDropdown casts an index straight back to VsBuildType, so the
            // third option becomes (VsBuildType)2.
            string[] options = System.Enum.GetNames(typeof(VsBuildType));
            foreach (string thisOption in options)
			{
				stringOptions.Add(thisOption);
			}
			m_dropdown_buildTypes.ClearOptions();
			m_dropdown_buildTypes.AddOptions(stringOptions);
			m_dropdown_buildTypes.onValueChanged.AddListener(OnValueChanged_BuildTypeDropdown);

			// The listener is already attached, so if this assignment changes the selection, the
			// configured build type is passed back through SetBuildType.
			m_dropdown_buildTypes.value = (int)VersusManager.Singleton.Config.GetBuildType();

			m_devUI_progressEvent_instant = GetChildComponent<VsDevUI_ProgressEvent_Instant>("Panel_PostEvent_Instant");
			m_devUI_progressEvent_instant.Init();

			m_devUI_progressEvent_duration = GetChildComponent<VsDevUI_ProgressEvent_Duration>("Panel_PostEvent_Duration");
			m_devUI_progressEvent_duration.Init();

			// Init the Weltafen plugin with VsSettings object
			VsSettings settings = new VsSettings(new string[0], m_str_externalPlayerId);
			VersusManager.Singleton.Init(settings);

			VsCallbackManager.Singleton.SetProgressCallback(GetChallengeProgress);
			VsCallbackManager.Singleton.SetFulfillPrizeCallback(DeveloperFulfillPrize);

			VsCallbackManager.Singleton.Set(VsDataLayerAction.Login, TrySucceedFail.Try, OnLoginTry);
			VsCallbackManager.Singleton.Set(VsDataLayerAction.Login, TrySucceedFail.Succeed, OnLoginSucceed);
			VsCallbackManager.Singleton.Set(VsDataLayerAction.LoginPassword, TrySucceedFail.Succeed, OnLoginPasswordSucceed);
			VsCallbackManager.Singleton.Set(VsDataLayerAction.LoginToken, TrySucceedFail.Succeed, OnLoginTokenSucceed);
			VsCallbackManager.Singleton.Set(VsChallengeCallbacks.StartChallenge, OnChallengeActivated);
			VsCallbackManager.Singleton.SetWonChallengesCallback(OnWonChallenges);
			
			VsCallbackManager.Singleton.Set(VsAnalyticsEvent.TAP_OPEN_WELTAFEN, OnOpenWeltafen);
			VsCallbackManager.Singleton.Set(VsAnalyticsEvent.TAP_CLOSE_WELTAFEN, OnCloseWeltafen);

			VsUI_WeltafenButton.Singleton.Init();
		}

		/// <summary>
		/// Returns an empty string when the save file is missing or a SerializationException is
		/// caught; other exceptions, such as a failed cast to VsSaveData, still propagate after the
		/// finally block.
		/// </summary>
		string GetExternalPlayerIdFromSaveData()
		{
			string filepath = VersusManager.Singleton.Config.SaveDataFilepath;
			string externalPlayerId = string.Empty;
			if (!File.Exists(filepath))
			{
				return externalPlayerId;
			}

			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Open(filepath, FileMode.Open);
			try
			{
				VsSaveData save = (VsSaveData)bf.Deserialize(file);
				externalPlayerId = save.externalPlayerId;
			}
			catch (SerializationException e)
			{
				Debug.LogError(e.Message);
			}
			finally
			{
				// Closing in finally releases the file handle whether or not deserialisation
				// succeeded.
				file.Close();
			}

			return externalPlayerId;
		}

		public void OnWonChallenges(List<VsChallenge> _challenges)
		{
			// The list of won challenges is not inspected; this only fetches prize page 0, and
			// OnGotPrizes then shows the pop-ups.
			VersusManager.Singleton.GetPrizes(0, OnGotPrizes);
		}

		public void OnGotPrizes(NetRequestStatus requestStatus)
		{
			// Runs without checking requestStatus, so the pop-ups are requested even if the prize
			// fetch reported an error.
			VsUI.Singleton.ShowPopUpsForNewPrizes();
		}

		public void OnOpenWeltafen()
		{
			VsLogger.Log("OnOpenWeltafen " + Time.time);
		}

		public void OnCloseWeltafen()
		{
			VsLogger.Log("OnCloseWeltafen " + Time.time);
		}

		public void OnLoginTry()
		{
			VsLogger.Log("OnLoginTry " + Time.time);
		}

		public void OnLoginSucceed()
		{
			VsLogger.Log("OnLoginSucceed " + Time.time);
		}

		public void OnLoginPasswordSucceed()
		{
			VsLogger.Log("OnLoginPasswordSucceed " + Time.time);
		}

		public void OnLoginTokenSucceed()
		{
			VsLogger.Log("OnLoginTokenSucceed " + Time.time);
		}

		public int GetChallengeProgress(string _str_progress)
		{
			// Non-numeric, empty or out-of-range text leaves 0, so "42" gives 42 while "abc" and
			// "" give 0.
			int n_progress = 0;
			int.TryParse(_str_progress, out n_progress);
			return n_progress;
		}
		#region Top Buttons 

		void Button_Weltafen()
		{
			m_str_externalPlayerId = m_inputfield_externalPlayerId.text;
			// Re-initialises only when not fully signed in, and then re-registers just the
			// progress, prize and start-challenge callbacks, not the login or analytics ones set
			// in Start.
			if (!VersusManager.Singleton.IsFullySignedIn)
			{
				// Init the Weltafen plugin with VsSettings object
				VsSettings settings = new VsSettings(new string[0], m_str_externalPlayerId);
				VersusManager.Singleton.Init(settings);

				VsCallbackManager.Singleton.SetProgressCallback(GetChallengeProgress);
				VsCallbackManager.Singleton.SetFulfillPrizeCallback(DeveloperFulfillPrize);

				VsCallbackManager.Singleton.Set(VsChallengeCallbacks.StartChallenge, OnChallengeActivated);
			}

			VsUI.Singleton.OpenWeltafen();
		}

		void Button_Reinit()
		{
			m_str_externalPlayerId = m_inputfield_externalPlayerId.text;
			VsSettings settings = new VsSettings(new string[0], m_str_externalPlayerId);
			// Unlike Button_Weltafen, this re-initialises unconditionally and registers no
			// callbacks.
			VersusManager.Singleton.Init(settings);
		}

		void Button_PrizePopUps()
		{
			VsUI.Singleton.ShowPopUpsForNewPrizes();
		}

		void Button_FulfillAllDLC()
		{
			FulfillAnyUnfulfilledPrizes();
		}

		#endregion
		#region Callbacks

		public void OnChallengeActivated(VsChallenge data)
		{
			VsLogger.Log("Host game - Activate Challenge! " + Time.time);
			ActiveChallenge = data;
		}

		public void OnChallengeCompleted(VsChallenge data)
		{
			VsLogger.Log("Host game - Completed Challenge! " + Time.time);
			VsLogger.Log("Challenge state: " + data.state + " " + Time.time);
		}

		public void OnChallengeWon(NetRequestStatus requestStatus, VsChallenge result)
		{
			VsLogger.Log("OnChallengeWon " + result.ToString() + " " + Time.time);
			bool b_callOK = true;
			// On error ActiveChallenge is left unchanged and no UI is shown.
			if(requestStatus.HasError)
			{
				b_callOK = false;
			}

			if (b_callOK)
			{
				ActiveChallenge = null;
				VsUI.Singleton.WonChallenge(result.prize);
			}
		}

		public void OnChallengeLose(NetRequestStatus requestStatus, VsChallenge result)
		{
			VsLogger.Log("OnChallengeLose " + result.ToString() + " " + Time.time);
			bool b_callOK = true;
			if (requestStatus.HasError)
			{
				b_callOK = false;
			}

			if (b_callOK)
			{
				ActiveChallenge = null;
				VsUI.Singleton.LostChallenge(result.prize);
			}
		}

		public void OnChallengeCancel(NetRequestStatus requestStatus, VsChallenge result)
		{
			VsLogger.Log("OnChallengeCancel " + result.ToString() + " " + Time.time);
			bool b_callOK = true;
			if (requestStatus.HasError)
			{
				b_callOK = false;
			}

			if (b_callOK)
			{
				ActiveChallenge = null;
				VsUI.Singleton.CancelledChallenge();
			}
		}

		public void OnChallengeUpdate(NetRequestStatus requestStatus, VsChallenge result)
		{
			// A successful update refreshes the UI but, unlike win, lose and cancel, keeps
			// ActiveChallenge set.
			VsLogger.Log("OnChallengeUpdate new progress value is: " + result.progress + " " + Time.time);
			bool b_callOK = true;
			if (requestStatus.HasError)
			{
				b_callOK = false;
			}

			if (b_callOK)
			{
				VsUI.Singleton.UpdatedChallenge();
			}
		}

		public void OnPrizeFulfilled()
		{
		}
		#endregion

        public bool DeveloperFulfillPrize(VsPrize _data)
        {
			// Reports every prize as fulfilled without granting anything.
			return true;
		}
		public void FulfillAnyUnfulfilledPrizes()
		{
			VersusManager.Singleton.FulfillAnyUnfulfilledPrizes();
		}

	   public void OnLoadedActiveChallenges()
		{
			// This is where you'd hide a 'Loading...' dialogue, if any
			VsLogger.Log("OnLoadedActiveChallenges " + Time.time);
		}
		#region Dev UI

		public void ExternalPlayerIdValueChanged(string _value)
		{
			m_str_externalPlayerId = _value;
		}

		void OnValueChanged_BuildTypeDropdown(int _n_value)
		{
			// The index maps directly to the enum value, relying on the dropdown being filled in
			// enum name order in Start.
			VersusManager.Singleton.SetBuildType((VsBuildType)_n_value);
		}


		#endregion

		// Find Children by name..
		public T GetChildComponent<T>(string name, bool includeInactive = false) where T : Component
		{
			// GetComponentsInChildren also includes this GameObject and skips inactive ones unless
			// includeInactive is true; Find returns the first component whose GameObject has the
			// given name, or null, which the dereferencing callers in Start would turn into a
			// NullReferenceException.
			var components = GetComponentsInChildren<T>(includeInactive);
			return new List<T>(components).Find(c => c.name == name);
		}
  }
