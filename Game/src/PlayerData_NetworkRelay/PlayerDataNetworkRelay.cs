/*
 * Holds one static callback per shared player-data operation, each starting as an empty delegate
 * so that raising it with no subscribers does nothing. PlayerDataManager.Init attaches its
 * matching _Internal handlers, and Deinitialize detaches them.
 */
using System;
using UnityEngine;

namespace PlayerData_NetworkRelay
{
    public static class PlayerDataNetworkRelay
    {
        public static System.Action<GameMode, int> SelectPlayerTemporarily = delegate { };
        public static System.Action<bool> SetAddingNewPlayer = delegate { };
        public static System.Action<bool> SetRetakingPlayerPhoto = delegate { };
        public static System.Action<bool> SetCurrentPlayerPhotoRetaken = delegate { };
        public static System.Action<GameMode, int> SetActivePlayer = delegate { };
        public static System.Action<GameMode, bool> ConfirmNewPlayer = delegate { };
        public static System.Action<bool> SaveRetakenPhoto = delegate { };
        /// <summary>
        /// The bool is the manualResetWhileConnected flag passed to ClearAllPlayers_Internal.
        /// </summary>
        public static System.Action<GameMode, bool> ClearAllPlayers = delegate { };
        public static System.Action<GameMode> SerializeActivePlayer = delegate { };
        public static System.Action ClearTempPlayerData = delegate { };
    }

}
