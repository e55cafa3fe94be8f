/*
 * Plain record saved to and loaded from the save file, holding account identity, the login token,
 * prize view records and consent flags.
 */
using System;
using UnityEngine;

namespace Weltafen
{
    [Serializable]
    public struct VsSaveData
    {
        public string accountId;
        public string trackingId;
        public string email;
        public string externalPlayerId;
        public string tokenLogin;
        public VsPrizeViewRecord[] prizeViewRecords;
        public bool hasUserEverLoggedIn;
        public bool hasUserAppliedTrackingId;
        public bool hasUserDeniedLocationPermission;
        public bool hasUserAllowedLocationPermission;

        /// <summary>
        /// Clears the identity, the token and the prize records but keeps the four flags, so past
        /// logins and location choices are still remembered after a reset.
        /// </summary>
        public void Reset()
        {
            accountId = null;
            trackingId = null;
            email = null;
            externalPlayerId = null;
            tokenLogin = null;
            prizeViewRecords = null;
        }
    }
}
