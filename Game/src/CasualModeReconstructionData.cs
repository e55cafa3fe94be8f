/*
 * Holds the Casual Mode state one device needs to rebuild its screen, and converts it to and from
 * a flat NetworkStruct for sending. NetworkStruct's constructor copies each field from a data
 * object and encodes groupDataTime as a long through DateTime.ToBinary. The data constructor that
 * takes a NetworkStruct reverses this with DateTime.FromBinary, so a round trip keeps both the
 * time and its Kind. The nested gameplayData follows the same pattern through
 * GameplayReconstructionData and its own NetworkStruct. GetAsReadableStringList and
 * LogAsReadableString format every field for debug logging.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Reconstruction data for Casual Mode.
/// </summary>
[Serializable]
public class CasualModeReconstructionData
{
    /// <summary>
    /// The device that should show its reconstruction screen.
    /// </summary>
    public string targetDeviceID;
    public CasualModeReconstructionScreen reconstructionScreen;
    public DateTime groupDataTime;
    public int packID;
    public bool isRandomPack;
    public SOLBEZODeviceRole deviceRole;
    public int playerID;
    public bool shouldShowAllPacksUnlockedPopup;
    public GameplayReconstructionData gameplayData;

    /// <summary>
    /// Default state: no target device, screen None, groupDataTime equal to DateTime.MinValue, the
    /// Input role, and a fresh gameplay block whose emoji lists start empty.
    /// </summary>
    public CasualModeReconstructionData()
    {
        targetDeviceID = string.Empty;
        reconstructionScreen = CasualModeReconstructionScreen.None;
        groupDataTime = new DateTime();
        packID = 0;
        isRandomPack = false;
        deviceRole = SOLBEZODeviceRole.Input;
        playerID = 0;
        shouldShowAllPacksUnlockedPopup = false;
        gameplayData = new GameplayReconstructionData();
    }

    public CasualModeReconstructionData(NetworkStruct networkStruct)
    {
        targetDeviceID = networkStruct.targetDeviceID;
        reconstructionScreen = networkStruct.reconstructionScreen;
        // Decodes the long written by NetworkStruct's constructor; a zero value gives
        // DateTime.MinValue.
        groupDataTime = DateTime.FromBinary(networkStruct.groupDataTimeCodeBinary);
        packID = networkStruct.packID;
        isRandomPack = networkStruct.isRandomPack;
        deviceRole = networkStruct.deviceRole;
        playerID = networkStruct.playerID;
        shouldShowAllPacksUnlockedPopup = networkStruct.shouldShowAllPacksUnlockedPopup;

        gameplayData = new GameplayReconstructionData(networkStruct.gameplayData);
    }

    /// <summary>
    /// Only the header line gets the prefix. The field lines use a fixed two-space indent, and the
    /// gameplay block is indented by two spaces whatever the prefix is.
    /// </summary>
    public List<string> GetAsReadableStringList(string prefix = "")
    {
        List<string> list = new List<string>();

        // A null or empty prefix becomes a single space, so the header then reads "
        // CasualModeReconstructionData:"; a non-empty prefix is used unchanged.
        if (string.IsNullOrEmpty(prefix))
        {
            prefix += " ";
        }

        list.Add(prefix + "CasualModeReconstructionData:");
        list.Add("  reconstructionScreen = " + reconstructionScreen);
        list.Add("  targetDeviceID = " + targetDeviceID);
        list.Add("  groupDataTime = " + groupDataTime);
        list.Add("  packID = " + packID);
        list.Add("  isRandomPack = " + isRandomPack);
        list.Add("  deviceRole = " + deviceRole);
        list.Add("  playerID = " + playerID);
        list.Add("  shouldShowAllPacksUnlockedPopup = " + shouldShowAllPacksUnlockedPopup);
        list.AddRange(gameplayData.GetAsReadableStringList("  "));

        return list;
    }

    public void LogAsReadableString(string prefix = "")
    {
        string line = "";
        List<string> list = GetAsReadableStringList(prefix);
        for (int i = 0; i < list.Count; i++)
        {
            line += list[i];
            // Puts a newline between entries but none after the last, so the whole dump goes out
            // as one Debug.Log entry.
            if (i + 1 < list.Count)
            {
                line += '\n';
            }
        }

        Debug.Log(line);
    }

    [Serializable]
    public struct NetworkStruct
    {
        public string targetDeviceID;
        public CasualModeReconstructionScreen reconstructionScreen;
        public long groupDataTimeCodeBinary;
        public int packID;
        public bool isRandomPack;
        public SOLBEZODeviceRole deviceRole;
        public int playerID;
        public bool shouldShowAllPacksUnlockedPopup;
        public GameplayReconstructionData.NetworkStruct gameplayData;

        public NetworkStruct(CasualModeReconstructionData data)
        {
            targetDeviceID = data.targetDeviceID;
            reconstructionScreen = data.reconstructionScreen;
            // ToBinary packs the ticks and the DateTimeKind into one long, which the data
            // constructor decodes with FromBinary.
            groupDataTimeCodeBinary = data.groupDataTime.ToBinary();
            packID = data.packID;
            isRandomPack = data.isRandomPack;
            deviceRole = data.deviceRole;
            playerID = data.playerID;
            shouldShowAllPacksUnlockedPopup = data.shouldShowAllPacksUnlockedPopup;
            gameplayData = new GameplayReconstructionData.NetworkStruct(data.gameplayData);
        }
    }
}
