using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using Weltafen;

namespace Weltafen
{
    public class VersusManager : MonoBehaviour
    {
        private static VersusManager _singleton = null;

        /// <summary>
        /// TypeNameHandling.None keeps type names out of the save file and ignores any that appear
        /// in it. IgnoreSerializableAttribute = false makes types marked [Serializable] serialize
        /// their fields.
        /// </summary>
        private static readonly JsonSerializerSettings SaveDataSerializerSettings = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { IgnoreSerializableAttribute = false },
            TypeNameHandling = TypeNameHandling.None
        };

        VsLocationManager _gpsManager = new VsLocationManager();

        protected VsConfig _config = null;

        protected VsSaveData m_saveData;

        [NonSerialized]
        public VsAccount Account;
        [NonSerialized]
        public JSONAgreement WeltafenAgreement;
        [NonSerialized]
        public JSONAgreement GameAgreement;
        protected VsPaginatorChallenges _challengesAvailable;
        protected VsPaginatorChallenges _challengesActive;
        protected VsPaginatorChallenges _challengesHistory;
        protected VsPaginatorPrizes _prizeList;
        [NonSerialized]
        public string SessionId;
        string[] m_a_str_eventNames;

        public VsSDKVersion SDKVersion = new VsSDKVersion("2.0.0");
        [NonSerialized]
        public string SDKType = "unity";

        private float m_f_time_last_playsession_update_posted;
        private float m_f_duration_between_playsession_updates;
        private DateTime m_dt_sessionStart; // UTC of start of current play session automatically tracked.

        private Vector2? _cachedLocation;

        private List<VsJSONProgressEvent> PlaysessionStartEvents; // Goes with EndEventAndPost method, to help with keeping track of currently active starts.

        private List<VsChallenge> ActiveChallengeList;

        VsEndpoint_RegistrationCheck m_endpoint_registrationCheck;

        public VersusManager()
        {
        }

        public bool UserHasLoggedInBefore { get { return m_saveData.hasUserEverLoggedIn; } }

        public VsAccount SignUpAccount { get; private set; }
        public bool DeveloperFulfillPrize(VsPrize _prize)
        {
            return VsCallbackManager.Singleton.FulfillPrize(_prize);
        }

        [NonSerialized]
        public List<VsPrizeViewRecord> PrizeViewRecords;


        #region Public Properties
        /// <summary>
        /// Tells us if the Versus SDK has been initialized.
        /// </summary>
        public bool IsInitialized { get; private set; }
        /// <summary>
        /// Tells us if the Versus SDK has both registered the external player and has a valid session token.
        /// </summary>
        public bool IsFullySignedIn { get; private set; }
        /// <summary>
        /// VsConfig object read from the Resources folder.
        /// </summary>
        public VsConfig Config { get { return _config; } }
        /// <summary>
        /// The application id provided by the server upon creating the game build.
        /// </summary>
        public string ApplicationId { get { return _config.ApplicationId; } }
        /// <summary>
        /// Whether the SDK should request registration for the provided external player Id or create a new one derived from the device id.
        /// </summary>
        public bool UseExistingExternalPlayerIdIfFound { get { return _config.UseExistingExternalPlayerIdIfFound; } }
        /// <summary>
        /// The device's unique identifier.
        /// </summary>
        public string DeviceId { get { return SystemInfo.deviceUniqueIdentifier; } }

        /// <summary>
        /// The base string for URL RPC.
        /// </summary>
        public string UrlRpc { get { return _config.GetUrlRpc(); } }
        /// <summary>
        /// The account id after successful account registration.
        /// </summary>
        public string AccountId
        {
            get { return Account.AccountId; }
            set { Account.AccountId = value; }
        }
        public string TrackingId
        {
            get { return m_saveData.trackingId; }
        }

        void UpdateTrackingID(ref VsSaveData _saveData, string _trackingId)
        {
            _saveData.trackingId = _trackingId;
        }

        /// <summary>
        /// The account token associated with the logged in account.
        /// </summary>
        public string TokenAccount { get { return Account.TokenAccount; } }
        /// <summary>
        /// Tells you if an account token exists, which guarantees login or sign up.
        /// </summary>
        public bool HasAccountToken { get { return !(TokenAccount == null); } }

        /// <summary>
        /// The session token that is active after log in.
        /// </summary>
        public string TokenSession { get { return Account.TokenSession; } }
        /// <summary>
        /// Tells you if a session token exists, which guarantees a fully logged in user.
        /// </summary>
        public bool SessionActive { get { return !(TokenSession == null); } }

        /// <summary>
        /// Tells us if the external player has been registered with the server.
        /// </summary>
        public bool IsExternalPlayerIdRegistered { get { return Account.IsExternalPlayerIdRegistered; } }

        /// <summary>
        /// Tells us whether any external player id has been registered with the server, which would include the one derived from the device's unique id.
        /// </summary>
        public bool AreAnyPlayerIdsRegistered { get { return Account.AreAnyPlayerIdsRegistered; } }

        /// <summary>
        /// The external player id from the client's device.
        /// </summary>
        public string ExternalPlayerId { get { return Account.ExternalPlayerId; } }
        /// <summary>
        /// The id associated with the Weltafen's developer terms of service; it's empty until you retrieve your account's agreements.
        /// </summary>
        public string AgreementIdWeltafen { get { return WeltafenAgreement.agreementId; } }

        #region Account-Related Properties
        /// <summary>
        /// The Email associated with the account.
        /// </summary>
        public string Email { get { return Account.Email; } }
        /// <summary>
        /// The id associated with this game's terms of service; it's empty until you retrieve your account's agreements.
        /// </summary>
        public string AgreementIdGame { get { return GameAgreement.agreementId; } }
        #endregion
        #endregion

        public void SetBuildType(VsBuildType _buildType)
        {
            _config.SetBuildType(_buildType);
        }

        #region Public Properties
        /// <summary>
        /// The list of currently available challenges, automatically instantiated after login.
        /// </summary>
        public VsPaginatorChallenges AvailableChallenges { get { return _challengesAvailable; } }
        /// <summary>
        /// The list of currently active challenges, automatically instantiated after login.
        /// </summary>
        public VsPaginatorChallenges ActiveChallenges { get { return _challengesActive; } }
        /// <summary>
        /// The list of all previously active challenges, automatically instantiated after login.
        /// </summary>
        public VsPaginatorChallenges HistoryChallenges { get { return _challengesHistory; } }
        /// <summary>
        /// The paginator object that allows you to access the list of prizes.
        /// </summary>
        public VsPaginatorPrizes Prizes { get { return _prizeList; } }

        /// <summary>
        /// A static reference to the main singleton after it has been initialized.
        /// </summary>
        public static VersusManager Singleton { get { return _singleton; } }


        public bool LocationPollingActive { get; set; }

        /// <summary>
        /// The event names provided with the initialization settings.
        /// </summary>
        public string[] EventNames { get { return m_a_str_eventNames; } }
        #endregion

        #region ETC

        void Awake()
        {
            // Changes Newtonsoft's process-wide default settings for all code in the app, not just
            // this SDK. Save and Load pass their own settings instead.
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                NullValueHandling = NullValueHandling.Ignore,
                DefaultValueHandling = DefaultValueHandling.Ignore
            };

            // The first instance becomes the persistent singleton. Later instances destroy their
            // GameObject, but the rest of Awake still runs on them, including the config load.
            if (_singleton == null)
            {
                _singleton = this;
                DontDestroyOnLoad(gameObject);
            }

            else if (_singleton != this)
            {
                VsLogger.Log("[VersusManager] Multiple VersusManager instances detected! Destroying duplicates.");

                Destroy(gameObject);
            }


     

            _config = Resources.Load<VsConfig>("VsConfig");


            // Don't mind me. Just making sure stuff gets serialized when publishing it...
            if (DateTime.Now.Year < 0)
            {
                Debug.Log(new List<JSONDevice>());
                Debug.Log(new List<JSONPlayer>());
                Debug.Log(new List<JSONDoc>());
                Debug.Log(new List<string>());
                
                Debug.Log(new List<VsChallenge>());
            }
        }

        /// <summary>
        /// Initialize Versus SDK with your external player id - prefer to use your already-created online-play player ids, but a device unique identifier works, too.
        /// Make sure you store a different register Id for each platform so as to avoid naming conflicts on the leaderboards. 
        /// </summary>
        /// <param name="_settings"></param>
        public void Init(VsSettings _settings)
        {
            m_a_str_eventNames = _settings.EventNames;
            // A second Init only reloads the account and lists. The location polling, region
            // check, application info and play-session timer from the first Init are left running.
            // The event names are still replaced first.
            if (IsInitialized)
            {
                Reinit(_settings.ExternalPlayerId);
                return;
            }

            VsLogger.Log("Initializing Weltafen w/ externalPlayerId: " + _settings.ExternalPlayerId + " " + Time.time);

            IsInitialized = true;

            // The saved account must be loaded before the external player id comparison below,
            // because Account is created by Load.
            Load();

            // A different external player id means another player on this device. The stored login
            // is discarded before adopting the new id, so one player's tokens are never used for
            // another.
            if (_settings.ExternalPlayerId != Account.ExternalPlayerId)
            {
                VsLogger.Log("External Player ID: " + _settings.ExternalPlayerId + " doesn't match savedata: " + Account.ExternalPlayerId);
                Logout();
                Account.ExternalPlayerId = _settings.ExternalPlayerId;
            }

            
            if (HasAllowedLocationPermission)
            {
                Debug.Log("Init->Started Location Polling");

                LocationPollingActive = true;
                // Update is called twice in a row to advance the location manager immediately
                // instead of waiting for the next frames. RestartGPS does the same.
                Update();
                Update();
            }
           

            // Auto-login only starts when a token survived the external player id check above.
            if (HasAccountToken) { AutoLogin(); }
            

            // The paginators are recreated right away with default parameters. Their pages are
            // requested after a successful login.
            ResetChallengesActive();
            ResetChallengesAvailable();
            ResetChallengesHistory();
            ResetPrizeList();

            ConfirmValidRegion();

            ApplicationInfo(OnApplicationInfo);

            VsUI.Singleton.Init();


            // The play-session timer starts at Init, so the first report covers the time from Init
            // onward.
            m_f_time_last_playsession_update_posted = Time.time;
            m_f_duration_between_playsession_updates = 60f * 5f;
            m_dt_sessionStart = DateTime.UtcNow;

            VsLogger.Log("ExternalPlayerId is " + Account.ExternalPlayerId);
        }


        private void Reinit(string _str_externalPlayerId)
        {
            
            VsLogger.Log("Reinitializing Weltafen w/ externalPlayerId: " + _str_externalPlayerId + " " + Time.time);

            Load();

            if (_str_externalPlayerId != Account.ExternalPlayerId)
            {
                VsLogger.Log("External Player ID: " + _str_externalPlayerId + " doesn't match savedata: " + Account.ExternalPlayerId);
                Logout();
                Account.ExternalPlayerId = _str_externalPlayerId;
            }


            if (HasAccountToken) { AutoLogin(); }


            ResetChallengesActive();
            ResetChallengesAvailable();
            ResetChallengesHistory();
            ResetPrizeList();

            VsUI.Singleton.Reinit();

            VsLogger.Log("ExternalPlayerId is " + Account.ExternalPlayerId);
        }

        public void Reinit()
        {
            Reinit(Account.ExternalPlayerId);
        }

        /// <summary>
        /// Uses the stored token login and user account info.
        /// </summary>
        private void AutoLogin()
        {
            Login(
                netStatus =>
                {
                    VsLoadingSpinner.Singleton.Hide();
                    if (netStatus.HasError)
                    {
                        VsLogger.ErrorWithAutoLogin(netStatus);
                    }
                    else
                    {
                        VsLogger.Log("Weltafen Auto-Login Successful! Token: " + TokenAccount);
                        VsUI.Singleton.AccountSettings.SetEmailAddress(Email);
                    }
                }
                );
        }

        private void RequestAllChallengesAndPrizes()
        {
            GetAvailableChallenges(0, NullRod);
            GetActiveChallenges(0, NullRod);
            GetHistoryChallenges(0, NullRod);
            GetPrizes(0, NullRod);
        }

        private void Update()
        {
            if (LocationPollingActive && _gpsManager != null)
            {
                _gpsManager.Update();
            }

            PostPeriodicEvents();
        }

        public void RestartGPS()
        {
            LocationPollingActive = true;
            if (_gpsManager != null)
            {
                _gpsManager.Restart();
                _gpsManager.Update();
                _gpsManager.Update();
            }
        }

        /// <summary>
        /// These events get included in periodic update calls.
        /// </summary>
        private void PostPeriodicEvents()
        {
            if (!IsInitialized)
            {
                return; // Make sure this only happens after initialization.
            }

            // Periodic events are held back until login has completed the registration and session
            // steps. Time spent signed out accumulates into the first interval posted after
            // sign-in, because m_dt_sessionStart is not reset here.
            if (!Singleton.IsFullySignedIn)
            {
                return; // Need to wait at least until authenticated...
            }

            float f_this_interval = Time.time - m_f_time_last_playsession_update_posted;


            // With the interval set in Init to 5 minutes (60 × 5 = 300 s), an event posts on the
            // first frame at or after 300 s since the last post or since Init.
            if (f_this_interval >= m_f_duration_between_playsession_updates)
            {
                DateTime dt_now_utc = DateTime.UtcNow;
                // Reports the time elapsed since the last report as a "__PLAY_SESSION__" event.
                // The next interval starts from the same UtcNow value, so consecutive intervals
                // neither overlap nor leave gaps.
                PostEvent("__PLAY_SESSION__", m_dt_sessionStart, dt_now_utc);
                m_dt_sessionStart = dt_now_utc;
                // Time.time is scaled game time, so the 300-second interval stretches or shrinks
                // with Time.timeScale. The reported start and end times use wall-clock UTC.
                m_f_time_last_playsession_update_posted = Time.time;
            }
        }
        #endregion
        #region Local Account Management
        /// <summary>
        /// The first known location is cached and returned for the rest of the run. Later updates
        /// from the location manager are not used here.
        /// </summary>
        private Vector2? GetLocation()
        {
            if (_cachedLocation != null)
            {
                return _cachedLocation.Value;
            }

            else if(_gpsManager.HasLocation)
            {
                _cachedLocation = _gpsManager.Location;
                return _cachedLocation.Value;
            }

            else
            {
                return null;
            }
        }

        /// <summary>
        /// Resets the available challenge list and only requests challenges with status "active" and time-bound conditions met.
        /// </summary>
        /// <param name="listParams">Optional list query parameters; defaults are used when null.</param>
        public void ResetChallengesAvailable(JSONParamsChallengeList? listParams = null)
        {
            if (listParams == null)
            {
                listParams = new JSONParamsChallengeList()
                {
                    onlyShowEligibleChallenges = true,
                    page = 1,
                    pageSize = 25,
                    sdk = Singleton.SDKType,
                    sdkVersion = (string)Singleton.SDKVersion,
                };
            }

            _challengesAvailable = new VsPaginatorChallenges(VsChallengeListType.Available, listParams.Value);
        }
        /// <summary>
        /// Resets the list of active challenges that have been joined by the logged-in account.
        /// </summary>
        /// <param name="listParams">Optional list query parameters; defaults are used when null.</param>
        public void ResetChallengesActive(JSONParamsChallengeList? listParams = null)
        {
            if (listParams == null)
            {
                listParams = new JSONParamsChallengeList()
                {
                    page = 1,
                    pageSize = 25,
                    sdk = Singleton.SDKType,
                    sdkVersion = (string)Singleton.SDKVersion,
                };
            }

            _challengesActive = new VsPaginatorChallenges(VsChallengeListType.Active, listParams.Value);
        }
        /// <summary>
        /// Resets the list of challenges that have been previously played and marked.
        /// </summary>
        /// <param name="listParams">Optional list query parameters; defaults are used when null.</param>
        public void ResetChallengesHistory(JSONParamsChallengeList? listParams = null)
        {
            if (listParams == null)
            {
                listParams = new JSONParamsChallengeList()
                {
                    page = 1,
                    pageSize = 25,
                    sdk = Singleton.SDKType,
                    sdkVersion = (string)Singleton.SDKVersion,
                };
            }

            _challengesHistory = new VsPaginatorChallenges(VsChallengeListType.History, listParams.Value);
        }
        /// <summary>
        /// Resets the list of prizes won by the logged-in account.
        /// </summary>
        /// <param name="listParams">Optional list query parameters; defaults are used when null.</param>
        public void ResetPrizeList(JSONParamsPrizeList? listParams = null)
        {
            if (listParams == null)
            {
                listParams = new JSONParamsPrizeList()
                {
                    page = 1,
                    pageSize = 25,
                    sdk = Singleton.SDKType,
                    sdkVersion = (string)Singleton.SDKVersion,
                };
            }

            _prizeList = new VsPaginatorPrizes(listParams.Value);
        }

        #region Save and Load Local Account Data
        /// <summary>
        /// Copies the account and prize view records into m_saveData before writing, so edits made
        /// only in Account are persisted. The whole file is overwritten.
        /// </summary>
        public void Save()
        {
            Account.UpdateSaveData(ref m_saveData);
            UpdateSaveDataWithPrizeViewRecords(ref m_saveData);

            VsLogger.Log("[VersusManager] Saving to file...");

            string json = JsonConvert.SerializeObject(m_saveData, SaveDataSerializerSettings);
            File.WriteAllText(_config.SaveDataFilepath, json);


            VsLogger.Log("[VersusManager] File saved!");
        }

        public bool Load()
        {
            VsLogger.Log("[VersusManager] Loading save data...");

            bool b_did_load_data = false;
            bool b_delete_corrupted_savedata = false;

            // A missing file and a corrupted file both end in a fresh, empty account. Only a
            // JsonException triggers deletion. Other IO errors propagate after finally has run.
            if (File.Exists(_config.SaveDataFilepath))
            {
                try
                {
                    string json = File.ReadAllText(_config.SaveDataFilepath);
                    m_saveData = JsonConvert.DeserializeObject<VsSaveData>(json, SaveDataSerializerSettings);

                    b_did_load_data = true;

                    LoadPrizeViewRecordsFromSaveData(m_saveData);
                }
                catch (JsonException e)
                {
                    VsLogger.Error("Failed to deserialize. Reason: " + e.Message);
                    VsLogger.Error("Deleting save file...");
                    b_delete_corrupted_savedata = true;
                }

                finally
                {
                    // The delete runs in finally so a corrupt file is removed even if the error
                    // logging throws.
                    if (b_delete_corrupted_savedata)
                    {
                        File.Delete(_config.SaveDataFilepath);
                    }
                }
            }

            if (b_did_load_data)
            {
                VsLogger.Log("[VersusManager] Save data loaded!");
                Account = new VsAccount(m_saveData);
            }

            else
            {
                VsLogger.Log("[VersusManager] Save data not found!");
                // PrizeViewRecords is reset only on this path. On success it is rebuilt by
                // LoadPrizeViewRecordsFromSaveData.
                Account = new VsAccount();
                PrizeViewRecords = new List<VsPrizeViewRecord>();
            }

            return b_did_load_data;
        }
        #endregion
        /// <summary>
        /// Remove token from local file but keep the tracking id to see this person again.
        /// </summary>
        public void Logout()
        {
            VsLogger.Log("[VersusManager] Signing out!");

            // Callbacks bracket the logout with Try and Succeed. No Fail is ever reported.
            VsCallbackManager.Singleton.Call(VsDataLayerAction.Logout, TrySucceedFail.Try);

            // The end-session request is started but not awaited. The local state below is cleared
            // regardless of its outcome.
            if (!string.IsNullOrEmpty(SessionId))
            {
                EndSession(NullRod);
            }

            IsFullySignedIn = false;

            if (File.Exists(_config.SaveDataFilepath))
            {
                File.Delete(_config.SaveDataFilepath);
            }

            m_saveData.Reset();
            // The external player id is captured before Account.Reset and restored afterward, so
            // the next login uses the same player identity.
            var currentExternalPlayerId = Account.ExternalPlayerId;
            Account.Reset();
            VsAnalyticsManager.Singleton.ResetUserId();

            VsLogger.Log("Replacing ExternalPlayerId from initialization settings with " + currentExternalPlayerId);
            Account.ExternalPlayerId = currentExternalPlayerId;

            VsCallbackManager.Singleton.Call(VsDataLayerAction.Logout, TrySucceedFail.Succeed);
        }

        /// <summary>
        /// Ends the local session without contacting the server.
        /// </summary>
        public void EndLocalSession()
        {
            IsFullySignedIn = false;
            Account.EndSession();
        }
        #endregion
        #region Versus Exchange API Wrapper
        /// <summary>
        /// Attempt to log in with the stored email and password.
        /// </summary>
        /// <param name="email"></param>
        /// <param name="password"></param>
        /// <param name="callback">Callback data structure on NetworkRequestStatus</param>
        /// <returns></returns>
        public Coroutine Login(string email, string password, CallbackRpcResultStatus callback)
        {
            return StartCoroutine(Login_CR(VsPasswordOrToken.Password, callback, email, password));
        }

        public Coroutine Login(CallbackRpcResultStatus callback)
        {
            return StartCoroutine(Login_CR(VsPasswordOrToken.Token, callback));
        }

        private IEnumerator Login_CR(VsPasswordOrToken passwordOrToken, CallbackRpcResultStatus callback, string email = null, string password = null)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.Login, TrySucceedFail.Try);
            NetRequestStatus netStatusFull = new NetRequestStatus();

            bool b_error = false;

            bool b_continue = false;

            if (passwordOrToken == VsPasswordOrToken.Password)
            {
                LoginWithPassword(email, password, netStatus =>
                {
                    if (netStatus.HasError)
                    {
                        VsLogger.Error("[Full Login] Failed to log in!");
                        netStatusFull = netStatus;
                        b_error = true;
                    }
                    else
                    {
                        VsLogger.Log("[Full Login] Initial log-in successful! Token: " + TokenAccount);
                    }
                    
                    b_continue = true;
                });
            }

            else if (passwordOrToken == VsPasswordOrToken.Token)
            {
                LoginWithToken(netStatus =>
                {
                    if (netStatus.HasError)
                    {
                        VsLogger.Error("[Full Login] Failed to log in!");
                        netStatusFull = netStatus;
                        b_error = true;
                    }
                    else
                    {
                        VsLogger.Log("[Full Login] Initial log-in successful! Token: " + TokenAccount);
                    }

                    b_continue = true;
                }
                );
            }


            // Each network step sets b_continue from its callback. The coroutine waits for that
            // flag, so a callback that never runs leaves this coroutine suspended indefinitely.
            yield return new WaitUntil(() => { return b_continue; });

            if (b_error)
            {
                VsCallbackManager.Singleton.Call(VsDataLayerAction.Login, TrySucceedFail.Fail);
                callback(netStatusFull);
                yield break;
            }           

            // Check if player registered and try to register it if missing
            b_continue = false;
            bool b_player_is_already_registered = EnsureRegisteredPlayer(netStatus =>
            {
                if (netStatus.HasError)
                {
                    VsLogger.Error("[Full Login] Failed to register active player! " + netStatus);
                    netStatusFull = netStatus;
                    b_error = true;
                }
                else
                {
                    VsLogger.Log("[Full Login] Player successfully registered!");
                }

                b_continue = true;
            });

            // EnsureRegisteredPlayer returns true without starting a request, so no callback will
            // ever fire. The flag is set here to avoid waiting forever.
            if (b_player_is_already_registered)
            {
                b_continue = true;
            }

            yield return new WaitUntil(() => { return b_continue; });

            // The registration state is checked again after the wait, because a request that
            // succeeds may still leave the external player id unregistered.
            if (!IsExternalPlayerIdRegistered)
            {
                VsLogger.Error("Failed to register active player! " + Time.time);
                b_error = true;
            }

            if (b_error)
            {
                VsCallbackManager.Singleton.Call(VsDataLayerAction.Login, TrySucceedFail.Fail);
                callback(netStatusFull);
                yield break;
            }

            // An existing session token is reused. A new session is only created when none exists.
            if (!SessionActive)
            {
                b_continue = false;
                CreateSession(netStatus =>
                {
                    if (netStatus.HasError)
                    {
                        VsLogger.Error("[Full Login] Failed to create session! " + netStatus);
                        netStatusFull = netStatus;
                        b_error = true;
                    }
                    else
                    {
                        VsLogger.Log("[Full Login] Session created!");
                    }

                    b_continue = true;
                });


                yield return new WaitUntil(() => { return b_continue; });

                // As with registration, the token is checked after the callback instead of
                // trusting the callback's status alone.
                if (!SessionActive)
                {
                    VsLogger.Error("Failed to Create Session! " + Time.time);
                    b_error = true;
                }
            }

            if (b_error)
            {
                VsCallbackManager.Singleton.Call(VsDataLayerAction.Login, TrySucceedFail.Fail);
                callback(netStatusFull);
                yield break;
            }

            // Set only after the login, registration and session steps have all succeeded.
            // PostPeriodicEvents starts posting from this point.
            IsFullySignedIn = true;

            bool b_should_update_savedata = false;
            // Update user has successfully logged back in value:
            if (!m_saveData.hasUserEverLoggedIn)
            {
                m_saveData.hasUserEverLoggedIn = true;
                b_should_update_savedata = true;
            }

            if (!m_saveData.hasUserAppliedTrackingId)
            {
                m_saveData.hasUserAppliedTrackingId = true;
                b_should_update_savedata = true;
            }

            // Saves only when one of the flags changed, to avoid writing the file on every login.
            if (b_should_update_savedata)
            {
                Save();
            }

            VsCallbackManager.Singleton.Call(VsDataLayerAction.Login, TrySucceedFail.Succeed);
            // The lists are fetched only after full sign-in, because these requests belong to the
            // logged-in account.
            RequestAllChallengesAndPrizes();

            callback(netStatusFull);
        }

        /// <summary>
        /// Ping is designed to check connection acceptance on the server specified by the provided base RPC URL.
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine Ping(CallbackRpcResultStatus callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.Ping, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_Ping.PingCR(callback));
        }

        /// <summary>
        /// Attempt to join a challenge.
        /// </summary>
        /// <param name="_challenge">Challenge instance that contains challenge the player should try to join.</param>
        /// <param name="_callback"></param>
        /// <returns></returns>
        public Coroutine JoinChallenge(VsChallenge _challenge, CallbackRpcResultStruct<VsChallenge> _callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.JoinChallenge, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_JoinChallenge.JoinChallengeCR(_challenge, _callback));
        }

        /// <summary>
        /// Attempt to redeem a prize at a prize redemption location using a prize redemption
        /// qr code or code and/or outside of a game component.
        /// </summary>
        /// <param name="prize"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine RedeemPrize(VsPrize prize, CallbackRpcResultStatus callback)
        {
            return StartCoroutine(VsEndpoint_RedeemPrize.RedeemPrizeCR(prize, callback));
        }

        /// <summary>
        /// Attempt to have a prize's redemption code resent to the player's account email.
        /// </summary>
        /// <param name="prize"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine ResendRedeemPrizeEmail(VsPrize prize, CallbackRpcResultStatus callback)
        {
            return StartCoroutine(VsEndpoint_ResendRedeemPrizeEmail.ResendRedeemPrizeEmailCR(prize, callback));
        }

        /// <summary>
        /// Attempt to create an account for the user.
        /// </summary>
        /// <param name="accountNew"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine SignUp(JSONParamsAccounts accountNew, CallbackRpcResultStatus callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.SignUp, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_SignUp.SignUpCR(accountNew, callback));
        }


        public Coroutine RegisterPlayer(string playerId, CallbackRpcResultStatus callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.RegisterPlayer, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_RegisterPlayer.RegisterPlayerCR(playerId, callback));
        }


        /// <summary>
        /// Request current Game and Developer Terms of Service agreements.
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine GetAgreements(CallbackRpcResultStatus callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.GetAgreements, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_GetAgreements.GetAgreementsCR(callback));
        }

        /// <summary>
        /// Attempt to set those Game terms of service as accepted by the user.
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine AcceptGameAgreements(CallbackRpcResultStatus callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.AcceptAgreementsForGame, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_AcceptAgreements.AcceptTOSCR(true, callback));
        }

        /// <summary>
        /// Attempt to set those Weltafen terms of service as accepted by the user.
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine AcceptWeltafenAgreements(CallbackRpcResultStatus callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.AcceptAgreementsForWeltafen, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_AcceptAgreements.AcceptTOSCR(false, callback));
        }

        /// <summary>
        /// Attempt to get information on an Application with the provided application Id.
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine ApplicationInfo(CallbackRpcResultStruct<JSONResultApplicationInfo> callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.ApplicationInfo, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_ApplicationInfo.ApplicationInfoCR(callback));
        }

        /// <summary>
        /// Attempt to login user with their email and password.
        /// </summary>
        /// <param name="email"></param>
        /// <param name="password"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine LoginWithPassword(string email, string password, CallbackRpcResultStatus callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.LoginPassword, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_Login.LoginWithPasswordCR(email, password, callback));
        }

        /// <summary>
        /// Attempt to login user with their stored token.
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine LoginWithToken(CallbackRpcResultStatus callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.LoginToken, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_Login.LoginWithTokenCR(VersusManager.Singleton.Account.TokenAccount, callback));
        }

        /// <summary>
        /// Begin session for user and start playing the game.
        /// </summary>
        /// <param name="location">GPS coordinates of where the user's game is being played - one x,y pair makes a global "session."</param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine CreateSession(JSONLocation location, CallbackRpcResultStatus callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.CreateSession, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_CreateSession.CreateSessionCR(location, callback));
        }

        /// <summary>
        /// Called for you when the user ends a session to process any uncommited challenge progress.
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine EndSession(CallbackRpcResultStatus callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.EndSession, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_EndSession.EndSessionCR(callback));
        }

        /// <summary>
        /// Mark a prize as played/fulfilled via code in-game but not via redeeming at physical prize redemption location.
        /// </summary>
        /// <param name="prize"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine MarkPrizeFulfilled(VsPrize prize, CallbackRpcResultStatus callback = null)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.MarkPrizeFulfilled, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_MarkPrizeFulfilled.MarkPrizeFulfilledCR(prize, callback));
        }

        /// <summary>
        /// Attempt to have an email verification email resent to the player's account email.
        /// </summary>
        /// <param name="email"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine ResendVerificationEmail(string email, CallbackRpcResultStatus callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.ResendVerificationEmail, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_ResendVerificationEmail.ResendVerificationEmailCR(email, callback));
        }

        /// <summary>
        /// Attempt to have a password reset email resent to the player's account email.
        /// </summary>
        /// <param name="email"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine SendPasswordResetEmail(string email, CallbackRpcResultStatus callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.SendPasswordResetEmail, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_SendPasswordResetEmail.SendPasswordResetEmailCR(email, callback));
        }

        /// <summary>
        /// Attempts to update the user's account password.
        /// </summary>
        /// <param name="email"></param>
        /// <param name="passCurr"></param>
        /// <param name="passNew1"></param>
        /// <param name="passNew2"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine ChangePassword(string email, string passCurr, string passNew1, string passNew2, CallbackRpcResultStatus callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.ChangePassword, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_ChangePassword.ChangePasswordCR(email, passCurr, passNew1, passNew2, callback));
        }

        /// <summary>
        /// Attempt to confirm that the player network connection is valid.
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine RegistrationCheck(CallbackRpcResultBool callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.RegistrationCheck, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_RegistrationCheck.RegistrationCheckCR(callback));
        }
        #endregion

        public void UpdateTrackingAfterApplyingId(string _accountId)
        {
            // Clears the anonymous tracking id once a real account id exists. From then on
            // GetTrackingId returns the account id.
            UpdateTrackingID(ref m_saveData, null);
            AccountId = _accountId;

            if (!m_saveData.hasUserAppliedTrackingId)
            {
                m_saveData.hasUserAppliedTrackingId = true;
            }


            // Persists immediately so the cleared tracking id and the applied flag survive a
            // restart.
            Save();
        }

        /// <summary>
        /// Returns true when no registration request was started, meaning the callback will not be
        /// called. Returns false when RegisterPlayer was started and the callback will report the
        /// outcome.
        /// </summary>
        bool EnsureRegisteredPlayer(CallbackRpcResultStatus callback)
        {
            if (UseExistingExternalPlayerIdIfFound)
            {
                if (AreAnyPlayerIdsRegistered)
                {
                    // It doesn't make sense to use this option if none are registered!
                    Account.UseFirstRegisteredPlayerAsExternalPlayerId();
                    return true; // Don't need to register the external player.
                }
                else
                {
                    VsLogger.Log("Existing externalPlayerId not found! Registering externalPlayerId: " + Account.ExternalPlayerId);
                    RegisterPlayer(Account.ExternalPlayerId, callback);
                    return false; // Need to register the external player.
                }
            }
            else
            {
                if (IsExternalPlayerIdRegistered)
                {
                    VsLogger.Log("Verified client's externalPlayerId exists already and is registered: " + Account.ExternalPlayerId);
                    return true; // We already know this external player id has been registered!
                }
                else
                {
                    VsLogger.Log("Client's externalPlayerId is not yet registered! Registering: " + Account.ExternalPlayerId);
                    RegisterPlayer(Account.ExternalPlayerId, callback);
                    return false;
                }
            }
        }

        public void AddRegisteredPlayerId(string externalPlayerId)
        {
            Account.AddRegisteredPlayerId(externalPlayerId);

            Save();
        }
		#region RPC Wrappers


		#region Login and Session
		/// <summary>
		/// Begin session for user and start playing the game.
		/// Allows use of gps if possible, otherwise - 0,0;
		/// </summary>
		/// <returns></returns>
		public Coroutine CreateSession(CallbackRpcResultStatus callback)
		{
			// Returns null without starting a request when a session token already exists. The
			// callback is not invoked in that case.
			if (SessionActive)
				return null;

			Vector2? location = GetLocation();

			// Without a known location, the session is created at (0, 0).
			if (location == null)
			{
				location = new Vector2(0, 0);
			}

			JSONLocation jsonLocation = new JSONLocation(location.Value);

			return CreateSession(jsonLocation, callback);
		}
        #endregion
        #region Get Challenges and Prizes
        /// <summary>
        /// Request data on the list of available challenges.
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        public void GetAvailableChallenges(int pageIdx, CallbackRpcResultStatus callback)
        {
            // The paginator is created on demand in case this is called before Init.
            if (AvailableChallenges == null)
            {
                ResetChallengesAvailable();
            }

            AvailableChallenges.RequestPage(pageIdx, callback);
        }

        /// <summary>
        /// Request data on the list of available challenges, but do not add it to the paginator.
        /// </summary>
        /// <param name="listParams"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine GetAvailableChallenges(JSONParamsChallengeList listParams, CallbackRpcResultPage<VsChallenge> callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.GetAvailableChallenges, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_GetAvailableChallenges.GetAvailableChallengesCR(listParams, callback));
        }

        /// <summary>
        /// Request data on the list of active challenges.
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        public void GetActiveChallenges(int pageIdx, CallbackRpcResultStatus callback)
        {
            if (ActiveChallenges == null)
            {
                ResetChallengesActive();
            }

            ActiveChallenges.RequestPage(pageIdx, callback);
        }

        /// <summary>
        /// Request data on the list of active challenges, but do not add it to the paginator.
        /// </summary>
        /// <param name="listParams"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine GetActiveChallenges(JSONParamsChallengeList listParams, CallbackRpcResultPage<VsChallenge> callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.GetActiveChallenges, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_GetActiveChallenges.GetActiveChallengesCR(listParams, callback));
        }

        /// <summary>
        /// Request data on the list of challenge history.
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        public void GetHistoryChallenges(int pageIdx, CallbackRpcResultStatus callback)
        {
            if (HistoryChallenges == null)
            {
                ResetChallengesHistory();
            }

            HistoryChallenges.RequestPage(pageIdx, callback);
        }

        /// <summary>
        /// Request data on the list of previously played challenges, but do not add it to the paginator.
        /// </summary>
        /// <param name="listParams"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine GetHistoryChallenges(JSONParamsChallengeList listParams, CallbackRpcResultPage<VsChallenge> callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.GetHistoryChallenges, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_GetHistoryChallenges.GetHistoryChallengesCR(listParams, callback));
        }

        public void SetEmail(string _str_email)
        {
            SignUpAccount = new VsAccount();
            SignUpAccount.Email = _str_email;
        }


        /// <summary>
        /// Request data on the list of prizes won by the user.
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        public void GetPrizes(int pageIdx, CallbackRpcResultStatus callback)
        {
            // The prize list is rebuilt on every call, so earlier pages are discarded before
            // requesting pageIdx.
            ResetPrizeList();
            VsUI.Singleton.ChallengesAndPrizes.Reinit();
            Prizes.RequestPage(pageIdx, callback);
        }

        /// <summary>
        /// Request data on the list of prizes already won by the user, but do not add it to the paginator.
        /// </summary>
        /// <param name="listParams"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public Coroutine GetPrizes(JSONParamsPrizeList listParams, CallbackRpcResultPage<VsPrize> callback)
        {
            VsCallbackManager.Singleton.Call(VsDataLayerAction.GetPrizes, TrySucceedFail.Try);
            return StartCoroutine(VsEndpoint_GetPrizes.GetPrizesCR(listParams, callback));
        }
        #endregion
        #endregion

        #region Progress Event Posting ETC

        public void AddActiveChallenge(VsChallenge _challenge)
        {
            if (ActiveChallengeList == null)
                ActiveChallengeList = new List<VsChallenge>();

            // Relies on VsChallenge equality, so the same instance, or an equal one, is not added
            // twice.
            if (!ActiveChallengeList.Contains(_challenge))
                ActiveChallengeList.Add(_challenge);
                
        }

        /// <summary>
        /// Post a progress event with value data.
        /// Allows for posting event start and end times equal to the times this method is called.
        /// </summary>
        /// <param name="_str_eventName">The name of the progress event you wish to record.</param>
        /// <param name="_n_value">The value associated with the progress event. Useful for doing things like getting totals.</param>
        /// <param name="_callback">The method to be called when the server's response comes back.</param>
        public void PostEvent(string _str_eventName, int _n_value = 1, CallbackRpcResultStruct<JSONResultProgressEvent> _callback = null)
        {
            // Start and end are both the current UTC time, so this records an instant event
            // carrying _n_value.
            VsJSONProgressEvent _progressEvent = new VsJSONProgressEvent(_str_eventName, DateTime.UtcNow, DateTime.UtcNow, _n_value);

            PostProgressEvent(_progressEvent, _callback);
        }

        /// <summary>
        /// Post a progress event with a duration representing the time lapsed since a time from the past.
        /// Example: moon walk - event name can be "distance_traveled", start time: time of launch, and end time: current time.
        /// </summary>
        /// <param name="_str_eventName"></param>
        /// <param name="_dt_start">Time object representing when the start of the event occurred</param>
        /// <param name="_dt_end">Time object representing the end of the event</param>
        /// <param name="_callback"></param>
        public void PostEvent(string _str_eventName, DateTime _dt_start, DateTime _dt_end, CallbackRpcResultStruct<JSONResultProgressEvent> _callback = null)
        {
            // Duration events carry a value of 0. The duration between the two times is what is
            // reported.
            VsJSONProgressEvent _progressEvent = new VsJSONProgressEvent(_str_eventName, _dt_start, _dt_end, 0);

            PostProgressEvent(_progressEvent, _callback);
        }

        /// <summary>
        /// Marks the start of a progress event.
        /// </summary>
        /// <param name="_str_eventName">The name of the event to start.</param>
        /// <param name="_dt_start">The time the event occurred. Times are stored in UTC, so be mindful of that.</param>
        public void StartEvent(string _str_eventName, DateTime? _dt_start = null)
        {
            if (_dt_start == null)
                _dt_start = DateTime.UtcNow;

            // Stored with end equal to start. EndEventAndPost later moves the end to the closing
            // time.
            VsJSONProgressEvent _playSession = new VsJSONProgressEvent(_str_eventName, _dt_start.Value, _dt_start.Value, 0);

            if (PlaysessionStartEvents == null)
                PlaysessionStartEvents = new List<VsJSONProgressEvent>();

            PlaysessionStartEvents.Add(_playSession);
        }

        /// <summary>
        /// Marks the end of a progress event and sends it to the server.
        /// </summary>
        /// <param name="_str_eventName">The name of the event that needs to be closed.</param>
        /// <param name="_dt_end">The time of the end of the event. Times are stored in UTC, so be mindful of that.</param>
        /// <param name="_callback"></param>
        public void EndEventAndPost(string _str_eventName, DateTime? _dt_end = null, CallbackRpcResultStruct<JSONResultProgressEvent> _callback = null)
        {
            if (_dt_end == null)
                _dt_end = DateTime.UtcNow;

            // If StartEvent was never called, nothing is posted and the callback is not invoked.
            if (PlaysessionStartEvents == null)
                return;

            // Every started entry with a matching name is closed and posted, so duplicate
            // StartEvent calls post duplicates. Posted entries are removed from the list.
            for (int i = 0; i < PlaysessionStartEvents.Count; i++)
            {
                if (PlaysessionStartEvents[i].eventName == _str_eventName)
                {
                    PlaysessionStartEvents[i].UpdateEndedAt(_dt_end.Value);
                    PostProgressEvent(PlaysessionStartEvents[i], _callback);
                    PlaysessionStartEvents.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Progress events are silently dropped unless at least one challenge has been added
        /// through AddActiveChallenge. The callback is never invoked in that case.
        /// </summary>
        void PostProgressEvent(VsJSONProgressEvent _progressEvent, CallbackRpcResultStruct<JSONResultProgressEvent> _callback = null)
        {
            if (ActiveChallengeList == null)
                return;

            if (ActiveChallengeList.Count == 0)
                return;

            StartCoroutine(VsEndpoint_ProgressEvent.ProgressEventCR(_progressEvent, _callback));

        }

        /// <summary>
        /// Check to see if any prizes haven't been fulfilled yet and if so request that the Prize Delegate fulfill them.
        /// </summary>
        public void FulfillAnyUnfulfilledPrizes()
        {
            VsLogger.Log("FULFILL ANY UNFULFILLED PRIZES " + Time.time);
            if (Prizes == null)
            {
                VsLogger.Error("Prizes haven't been loaded from server yet! " + Time.time);
                return;
            }

            // Pages that have not been downloaded are null and skipped, so only prizes already
            // fetched are fulfilled.
            for (int i_page = 0; i_page < Prizes.NumPages; i_page++)
            {
                if (Prizes[i_page] == null)
                    continue;

                for (int i_prize = 0; i_prize < Prizes[i_page].Count; i_prize++)
                {
                    if (Prizes[i_page][i_prize] == null)
                        continue;

                    VsPrize _prize = Prizes[i_page][i_prize];
                    if (ShouldDeveloperFulfillPrize(_prize))
                    {
                        // A prize is marked fulfilled on the server only after the game's delegate
                        // reports success. A failed delegate call leaves it for the next attempt.
                        bool _b_success = DeveloperFulfillPrize(_prize);
                        if (_b_success)
                        {
                            VsLogger.Log("Fulfilled Prize " + i_prize + " (" + _prize.displayName + ")" + Time.time);
                            MarkPrizeFulfilled(_prize);
                        }
                    }
                }
            }

        }

        public bool ShouldDeveloperFulfillPrize(VsPrize _vsPrize)
        {

            // Only "in-game" prizes not yet in state "fulfilled" go to the developer. Others are
            // redeemed elsewhere.
            if (_vsPrize.fulfillmentMethod != "in-game")
                return false;

            if (_vsPrize.state == "fulfilled")
                return false;

            return true;

        }
        #endregion
        public void ConfirmValidRegion()
        {
            StartCoroutine(VsEndpoint_Ping.PingCR(OnConfirmedValidRegion));
        }

        public void OnConfirmedValidRegion(NetRequestStatus _netRequestStatus)
        {
            ValidRegionConfirmed = !_netRequestStatus.HasError;
            VsLogger.Log("ValidRegionConfirmed: " + ValidRegionConfirmed + " " + Time.time);

            VsUI_WeltafenButton _weltafenButton = FindObjectOfType<VsUI_WeltafenButton>();
            if (_weltafenButton == null)
            {
                VsLogger.Log("Versus Prefab Weltafen Button not found!");
                return;
            }

            // The button stays visible for returning users even if the ping fails.
            bool _b_showWeltafenButton = UserHasLoggedInBefore || ValidRegionConfirmed;
            _weltafenButton.gameObject.SetActive(_b_showWeltafenButton);
        }

        public void OnApplicationInfo(NetRequestStatus _netRequestStatus, JSONResultApplicationInfo result)
        {
            if (_netRequestStatus.HasError)
            {
                return;
            }

            ValidApplicationIdConfirmed = true;

            VsSDKVersion _vsSDKVersion = new VsSDKVersion(result.minimumVersion);

            VsLogger.Log("Comparing SDK Version: " + (string)SDKVersion + " to minimum version: " + (string)_vsSDKVersion);

            // If the application info request fails, ValidApplicationIdConfirmed and
            // ValidSDKVersionConfirmed both remain false.
            ValidSDKVersionConfirmed = SDKVersion.IsGreaterThanOrEqualTo(_vsSDKVersion);

        }
        #region Public Properties
        /// <summary>
        /// Tells you whether the device has confirmed with the server that they can send and receive RPC messages.
        /// </summary>
        public bool ValidRegionConfirmed { get; private set; }

        /// <summary>
        /// Tells you whether the server confirmed that the application id exists.
        /// </summary>
        public bool ValidApplicationIdConfirmed { get; private set; }

        /// <summary>
        /// Whether we have confirmed the SDK version that the device is referencing is new enough.
        /// </summary>
        public bool ValidSDKVersionConfirmed { get; private set; }

        #endregion


        public JSONDoc[] Agreements
        {
            get
            {
                List<JSONDoc> _unsortedList_weltafen = new List<JSONDoc>();

                if (WeltafenAgreement.documents != null)
                {
                    _unsortedList_weltafen.AddRange(WeltafenAgreement.documents);
                }
                // Each group is sorted on its own, so all Weltafen documents come before all game
                // documents whatever their sort order.
                _unsortedList_weltafen.Sort();

                List<JSONDoc> _unsortedList_game = new List<JSONDoc>();

                if (GameAgreement.documents != null)
                {
                    _unsortedList_game.AddRange(GameAgreement.documents);
                }
                _unsortedList_game.Sort();

                List<JSONDoc> _unsortedList_version = new List<JSONDoc>();
                _unsortedList_version.AddRange(_unsortedList_weltafen);
                _unsortedList_version.AddRange(_unsortedList_game);

                return _unsortedList_version.ToArray();
            }
        }

        public JSONDoc[] GameAgreements
        {
            get
            {
                if (GameAgreement.documents == null)
                {
                    return new JSONDoc[] { };
                }
                else
                {
                    return GameAgreement.documents;
                }
            }
        }

        public JSONDoc[] WeltafenAgreements
        {
            get
            {
                if (WeltafenAgreement.documents == null)
                {
                    return new JSONDoc[] { };
                }
                else
                {
                    return WeltafenAgreement.documents;
                }
            }
        }

        private void LoadPrizeViewRecordsFromSaveData(VsSaveData _saveData)
        {
            PrizeViewRecords = new List<VsPrizeViewRecord>();
            if (_saveData.prizeViewRecords == null)
            {
                return;
            }

            for (int i = 0; i < _saveData.prizeViewRecords.Length; i++)
            {
                PrizeViewRecords.Add(_saveData.prizeViewRecords[i]);
            }


        }

        private void UpdateSaveDataWithPrizeViewRecords(ref VsSaveData _saveData)
        {
            if (PrizeViewRecords == null)
            {
                VsLogger.Log("Tried updating save data, but list of prize view records didn't exist! " + Time.time);
                return;
            }

            // With an empty or null list, the previous prizeViewRecords in m_saveData are kept
            // rather than cleared.
            if (PrizeViewRecords.Count <= 0)
            {
                VsLogger.Log("Tried updating save data, but no prize view records were found! " + Time.time);
                return;
            }

            _saveData.prizeViewRecords = new VsPrizeViewRecord[PrizeViewRecords.Count];

            for (int i = 0; i < PrizeViewRecords.Count; i++)
            {
                _saveData.prizeViewRecords[i] = PrizeViewRecords[i];
            }

        }


        public void UpdatePrizeViewRecordsFromDownloadedList()
        {
            if (Prizes == null)
            {
                VsLogger.Log("Tried to update prizes viewed, but paginator doesn't exist for some reason! " + Time.time);
                return;
            }

            if (PrizeViewRecords == null)
            {
                PrizeViewRecords = new List<VsPrizeViewRecord>();
            }

            for (int i_page = 0; i_page < Prizes.NumPages; i_page++)
            {
                if (Prizes[i_page] == null)
                    continue;

                // Entries in downloaded pages are not null-checked here, unlike in
                // FulfillAnyUnfulfilledPrizes.
                for (int i_prize = 0; i_prize < Prizes[i_page].Count; i_prize++)
                {
                    string _curPrizeId = Prizes[i_page][i_prize].prizeId;
                    // A view record is added only for prize ids not already tracked, so existing
                    // viewed state is kept.
                    var _listIndex = GetListIndexOfPrizeViewRecordForPrizeId(_curPrizeId);
                    if (_listIndex != -1)
                        continue;

                    PrizeViewRecords.Add(new VsPrizeViewRecord(_curPrizeId));
                    VsLogger.Log("Added prize view record for prizeId: " + _curPrizeId + " " + Time.time);
                }
            }

            if (VsUI_WeltafenButton.Singleton != null)
                VsUI_WeltafenButton.Singleton.Refresh();
        }


        private int GetListIndexOfPrizeViewRecordForPrizeId(string _prizeId)
        {
            for (int i = 0; i < PrizeViewRecords.Count; i++)
            {
                if (PrizeViewRecords[i].id == _prizeId)
                {
                    return i;
                }
            }

            return -1;
        }

        public void MarkPrizeAsViewed(string _prizeId, VsMeansOfViewingPrize _meansOfViewing)
        {
            if (PrizeViewRecords == null)
            {
                VsLogger.Error("MarkPrizeAsViewed - PrizeViewRecords doesn't exist! " + Time.time);
                return;
            }

            var _listIndex = GetListIndexOfPrizeViewRecordForPrizeId(_prizeId);
            if (_listIndex == -1)
            {
                VsLogger.Error("MarkPrizeAsViewed - list index for given prizeId doesn't exist! " + Time.time);
                return;
            }

            VsPrizeViewRecord _vsPrizeViewRecord = PrizeViewRecords[_listIndex];
            _vsPrizeViewRecord.SetViewed(_meansOfViewing);
            // VsPrizeViewRecord is assigned back after SetViewed, which is needed if it is a value
            // type, because the change would otherwise apply only to the copy.
            PrizeViewRecords[_listIndex] = _vsPrizeViewRecord;

        }

        public int GetCountOfUnviewedPrizes(VsMeansOfViewingPrize _meansOfViewing)
        {
            if (PrizeViewRecords == null)
            {
                VsLogger.Error("MarkPrizeAsViewed - PrizeViewRecords doesn't exist! " + Time.time);
                return 0;
            }

            int count = 0;
            for (int i = 0; i < PrizeViewRecords.Count; i++)
            {
                bool b_hasBeenViewed = PrizeViewRecords[i].HasBeenViewed(_meansOfViewing);

                if (!b_hasBeenViewed)
                {
                    count++;
                }
            }

            return count;
        }

        public bool HaveAnyPrizesNotBeenViewed(VsMeansOfViewingPrize _meansOfViewing)
        {
            if (PrizeViewRecords == null)
            {
                VsLogger.Error("HaveAnyPrizesNotBeenViewed - PrizeViewRecords doesn't exist! " + Time.time);
                return false;
            }

            for (int i = 0; i < PrizeViewRecords.Count; i++)
            {
                bool b_hasBeenViewed = PrizeViewRecords[i].HasBeenViewed(_meansOfViewing);

                if (!b_hasBeenViewed)
                {
                    return true;
                }
            }

            return false;

        }

        public string GetFirstUnviewedPrizeId(VsMeansOfViewingPrize _meansOfViewing)
        {
            if (PrizeViewRecords == null)
            {
                VsLogger.Error("HaveAnyPrizesNotBeenViewed - PrizeViewRecords doesn't exist! " + Time.time);
                return null;
            }

            for (int i = 0; i < PrizeViewRecords.Count; i++)
            {
                bool b_hasBeenViewed = PrizeViewRecords[i].HasBeenViewed(_meansOfViewing);

                if (!b_hasBeenViewed)
                {
                    return PrizeViewRecords[i].id;
                }
            }

            return null;

        }


        public VsPrize GetPrizeFromId(string _prizeId)
        {
            if (Prizes == null)
            {
                VsLogger.Log("Tried to get prize from id, but paginator doesn't exist for some reason! " + Time.time);
                return null;
            }

            for (int i_page = 0; i_page < Prizes.NumPages; i_page++)
            {
                if (Prizes[i_page] == null)
                    continue;

                for (int i_prize = 0; i_prize < Prizes[i_page].Count; i_prize++)
                {
                    if (Prizes[i_page][i_prize].prizeId == _prizeId)
                    {
                        return Prizes[i_page][i_prize];
                    }
                }
            }

            return null;
        }

        public string GetEndpointFromIdentity(VsEndpointIdentity _vsEndpointIdentity)
        {
            switch (_vsEndpointIdentity)
            {

                case VsEndpointIdentity.ApplicationInfo:
                    return "mobile.applications.v1.info";
                case VsEndpointIdentity.CreateSession:
                    return "mobile.sessions.v2.start";
                case VsEndpointIdentity.EndSession:
                    return "mobile.sessions.v2.end";
                case VsEndpointIdentity.GetActiveChallenges:
                    return "mobile.challenges.v2.current";
                case VsEndpointIdentity.GetAgreements:
                    return "mobile.agreements.v2.needed";
                case VsEndpointIdentity.GetAvailableChallenges:
                    return "mobile.challenges.v2.list";
                case VsEndpointIdentity.GetHistoryChallenges:
                    return "mobile.challenges.v3.history";
                case VsEndpointIdentity.GetPrizes:
                    return "mobile.prizes.v2.list";
                case VsEndpointIdentity.JoinChallenge:
                    return "mobile.challenges.v2.join";
                case VsEndpointIdentity.Login:
                    return "weltafen.tokens.v2.create";
                case VsEndpointIdentity.Ping:
                    return "mobile.v1.ping";
                case VsEndpointIdentity.RedeemPrize:
                    return "mobile.prizes.v2.redeem";
                case VsEndpointIdentity.RegistrationCheck:
                    return "mobile.v1.registrationCheck";
                case VsEndpointIdentity.ResendVerificationEmail:
                    return "weltafen.accounts.v1.resendVerification";
                case VsEndpointIdentity.SendPasswordResetEmail:
                    return "weltafen.passwords.v1.requestReset";
                case VsEndpointIdentity.SignUp:
                    return "weltafen.accounts.v2.create";

                case VsEndpointIdentity.ProgressEvent:
                    return "mobile.challenges.v1.progressEvent";

                case VsEndpointIdentity.AcceptGameAgreements:
                    return "mobile.agreements.v3.accept";

                case VsEndpointIdentity.AcceptWeltafenAgreements:
                    return "weltafen.agreements.v2.accept";

                case VsEndpointIdentity.ChangePassword:
                    return "weltafen.passwords.v1.change";

                case VsEndpointIdentity.MarkPrizeFulfilled:
                    return "mobile.prizes.v2.fulfill";

                case VsEndpointIdentity.RegisterPlayer:
                    return "mobile.players.v3.create";

                case VsEndpointIdentity.ResendRedeemPrizeEmail:
                    return "mobile.prizes.v2.redeemEmail";

                // An unmapped identity yields the literal endpoint name "ERROR".
                default:
                    return "ERROR";
            }
        }

        /// <summary>
        /// Uses Android Java classes, so it only works on an Android player.
        /// </summary>
        public string GetTimeZone()
        {
            AndroidJavaObject calendar = new AndroidJavaObject
                ("java.util.GregorianCalendar");
            AndroidJavaObject timeZone = calendar.Call<AndroidJavaObject>
                ("getTimeZone");
            return timeZone.Call<string>("getID");
        }

        /// <summary>
        /// A no-op callback for requests whose result is not needed.
        /// </summary>
        protected void NullRod(NetRequestStatus netStatus)
        {
        }

        public string GetOSTypeName
        {
            get
            {
                return SystemInfo.operatingSystem;
            }
        }

        /// <summary>
        /// Returns the first identity found, in this order: account id, saved tracking id, then a
        /// newly generated one. A new id is only generated while the user has not applied a
        /// tracking id, or when b_force_create is set. Otherwise this returns null.
        /// </summary>
        public string GetTrackingId(bool b_force_create = false)
        {
            if (AccountId != null)
            {
                return AccountId;
            }
            else if (TrackingId != null)
            {
                return TrackingId;
            }
            else if (!m_saveData.hasUserAppliedTrackingId || b_force_create)
            {
                string trackingId = GenerateTrackingId();
                UpdateTrackingID(ref m_saveData, trackingId);
                Save();
                return trackingId;
            }

            return null;
        }

        public static string GenerateTrackingId()
        {
            int size = 16;
            // The buffer must stay 16 bytes to match size. The formatting loop reads size bytes
            // and the hyphen substrings assume exactly 32 hex characters.
            byte[] guidArray = new byte[16];

            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(guidArray);
            }

            // Forces the version nibble of byte 6 to 4 and the top two bits of byte 8 to 10, so
            // the result has the layout of a random (version 4) RFC 4122 UUID. For example, a
            // random byte 0xFF at index 6 becomes 0x4F, and 0xFF at index 8 becomes 0xBF.
            guidArray[6] = (byte)((64 | (guidArray[6] & 15)));
            guidArray[8] = (byte)((128 | (guidArray[8] & 63)));

            var builder = new System.Text.StringBuilder(size * 2);
            for (int i = 0; i < size; ++i)
            {
                builder.AppendFormat("{0:x2}", guidArray[i]);
            }
            string newGuid = builder.ToString();
            // Splits the 32 hex characters into 8-4-4-4-12 groups. The version digit therefore
            // lands at character 14, the first character of the third group, as in
            // "xxxxxxxx-xxxx-4xxx-yxxx-xxxxxxxxxxxx".
            newGuid = newGuid.Substring(0, 8) + "-" + newGuid.Substring(8, 4) + "-" + newGuid.Substring(12, 4) + "-" + newGuid.Substring(16, 4) + "-" + newGuid.Substring(20, 12);
            UnityEngine.Debug.Log(newGuid);

            return newGuid;
        }

        public void SetDeniedLocationPermission()
        {
            m_saveData.hasUserDeniedLocationPermission = true;
            Save();
        }

        public void SetAllowedLocationPermission()
        {
            m_saveData.hasUserAllowedLocationPermission = true;
            Save();
        }

        public bool HasDeniedLocationPermission
        {
            get { return m_saveData.hasUserDeniedLocationPermission; }
        }

        public bool HasAllowedLocationPermission
        {
            get
            {
                // Location permission for Editor and Standalone is allowed by default.
                if (VsUI.Singleton.IsMobileBuild)
                {
                    return m_saveData.hasUserAllowedLocationPermission;
                }
                else
                {
                    return true;
                }
            }
        }



        /// <summary>
        /// Android only. It reads Build.VERSION.SDK_INT through JNI.
        /// </summary>
        public int GetAndroidSDKVersion()
        {
            using (var version = new AndroidJavaClass("android.os.Build$VERSION"))
            {
                return version.GetStatic<int>("SDK_INT");
            }
        }


    }
}
