/*
 * Extension methods that write game network structs field by field into a UNet NetworkWriter and
 * read them back from a NetworkReader. Each Read must consume fields in exactly the order its
 * Write produced them. Enums travel as int32, and nested structs are written inline by their own
 * Write. Arrays are preceded by an int32 count where -1 stands for null, and ReadArrayLength
 * checks each count against the bytes left before anything is allocated. The stream has no field
 * markers or types, so a changed order on one side shifts every later value.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public static class SOLBEZOSerializationMethods {
    /// <summary>
    /// Accepts -1 (null) and any count whose minimum size fits in what is left; elementSize is the
    /// fewest bytes one element can take. Example: count 1000 with size 8 needs 8000 bytes, so a
    /// buffer with 100 bytes left throws IndexOutOfRangeException before the array is allocated.
    /// </summary>
    private static int ReadArrayLength(NetworkReader buffer, int elementSize) {
        int length = buffer.ReadInt32();
        // Worked in long so that a huge count times the element size cannot overflow and slip past
        // the check.
        long remaining = (long)buffer.Length - buffer.Position;
        if (length < -1 || (long)length * elementSize > remaining) {
            throw new IndexOutOfRangeException("NetworkReader array length " + length + " out of range");
        }
        return length;
    }

    /// <summary>
    /// An int pack ID, then a float scroll value.
    /// </summary>
    public static void Write(this NetworkWriter buffer, PackSelectTrackedValues value) {
        buffer.Write(value.triviaPackID);
        buffer.Write(value.scrollValue);
    }

    /// <summary>
    /// Object initializer members are evaluated top to bottom, so the order here is the read order
    /// and must match Write.
    /// </summary>
    public static PackSelectTrackedValues ReadPackSelectTrackedValues(this NetworkReader buffer) {
        return new PackSelectTrackedValues() {
            triviaPackID = buffer.ReadInt32(),
            scrollValue = buffer.ReadSingle()
        };
    }

    /// <summary>
    /// Two int32 indexes, 8 bytes in all, the element size the array readers pass to
    /// ReadArrayLength.
    /// </summary>
    public static void Write(this NetworkWriter buffer, EmojiDatabaseEntry_NetworkStruct value) {
        buffer.Write(value.indexOfCategory);
        buffer.Write(value.indexWithinCategory);
    }

    public static EmojiDatabaseEntry_NetworkStruct ReadEmojiDatabaseEntry_NetworkStruct(this NetworkReader buffer) {
        return new EmojiDatabaseEntry_NetworkStruct() {
            indexOfCategory = buffer.ReadInt32(),
            indexWithinCategory = buffer.ReadInt32(),
        };
    }

    /// <summary>
    /// The enum travels as an int32, so reordering or renumbering SOLBEZOProductType changes the
    /// meaning of stored values.
    /// </summary>
    public static void Write(this NetworkWriter buffer, SOLBEZODiscoveredDeviceOption.DeviceInfoStruct value) {
        buffer.Write(value.deviceName);
        buffer.Write((int)value.productType);
        buffer.Write(value.deviceModel);
    }

    /// <summary>
    /// Reads name, product type and model in Write's order; an int with no matching
    /// SOLBEZOProductType member is still cast without error.
    /// </summary>
    public static SOLBEZODiscoveredDeviceOption.DeviceInfoStruct ReadSOLBEZODiscoveredDeviceOptionDeviceInfoStruct(this NetworkReader buffer) {
        return new SOLBEZODiscoveredDeviceOption.DeviceInfoStruct() {
            deviceName = buffer.ReadString(),
            productType = (SOLBEZOProductType)buffer.ReadInt32(),
            deviceModel = buffer.ReadString(),
        };
    }

    /// <summary>
    /// The gameplay data goes last, inline with no length prefix, so the reader must parse it
    /// completely before the stream can continue.
    /// </summary>
    public static void Write(this NetworkWriter buffer, CasualModeReconstructionData.NetworkStruct value) {
        buffer.Write(value.targetDeviceID);
        // reconstructionScreen and deviceRole go as int32, like the other enums in this class.
        buffer.Write((int)value.reconstructionScreen);
        buffer.Write(value.groupDataTimeCodeBinary);
        buffer.Write(value.packID);
        buffer.Write(value.isRandomPack);
        buffer.Write((int)value.deviceRole);
        buffer.Write(value.playerID);
        buffer.Write(value.shouldShowAllPacksUnlockedPopup);
        Write(buffer, value.gameplayData);
    }

    /// <summary>
    /// Mirrors the Write above; the nested reader consumes gameplayData at the end.
    /// </summary>
    public static CasualModeReconstructionData.NetworkStruct ReadCasualModeReconstructionDataNetworkStruct(this NetworkReader buffer) {
        return new CasualModeReconstructionData.NetworkStruct() {
            targetDeviceID = buffer.ReadString(),
            reconstructionScreen = (CasualModeReconstructionScreen)buffer.ReadInt32(),
            groupDataTimeCodeBinary = buffer.ReadInt64(),
            packID = buffer.ReadInt32(),
            isRandomPack = buffer.ReadBoolean(),
            deviceRole = (SOLBEZODeviceRole)buffer.ReadInt32(),
            playerID = buffer.ReadInt32(),
            shouldShowAllPacksUnlockedPopup = buffer.ReadBoolean(),
            gameplayData = ReadGameplayReconstructionDataNetworkStruct(buffer)
        };
    }

    /// <summary>
    /// The arrays follow the scalar fields, each as a count (or -1 for null) and then its elements.
    /// An empty array writes 0 and reads back as empty, not null.
    /// </summary>
    public static void Write(this NetworkWriter buffer, GameplayReconstructionData.NetworkStruct value) {
        buffer.Write(value.lastWordEntryID);
        buffer.Write(value.score);
        buffer.Write(value.phrasesSkipped);
        buffer.Write(value.timeLeftInRound);
        buffer.Write(value.disconnectedDuringIntroCountdown);
        buffer.Write((int)value.gameplayTestMode);
        if (value.emojisUsed == null) {
            buffer.Write(-1);
        }
        else {
            buffer.Write(value.emojisUsed.Length);
            for (int i = 0; i < value.emojisUsed.Length; i++) {
                buffer.Write(value.emojisUsed[i]);
            }
        }
        if (value.fillerKeyboardEmojis == null) {
            buffer.Write(-1);
        }
        else {
            buffer.Write(value.fillerKeyboardEmojis.Length);
            for (int i = 0; i < value.fillerKeyboardEmojis.Length; i++) {
                buffer.Write(value.fillerKeyboardEmojis[i]);
            }
        }
    }

    /// <summary>
    /// Uses statements rather than an initializer because each array needs its length checked and a
    /// null branch.
    /// </summary>
    public static GameplayReconstructionData.NetworkStruct ReadGameplayReconstructionDataNetworkStruct(this NetworkReader buffer) {
        GameplayReconstructionData.NetworkStruct value = new GameplayReconstructionData.NetworkStruct();
        value.lastWordEntryID = buffer.ReadInt32();
        value.score = buffer.ReadInt32();
        value.phrasesSkipped = buffer.ReadInt32();
        value.timeLeftInRound = buffer.ReadSingle();
        value.disconnectedDuringIntroCountdown = buffer.ReadBoolean();
        value.gameplayTestMode = (GameplayTestMode)buffer.ReadInt32();
        // 8 is the size of one EmojiDatabaseEntry_NetworkStruct, two int32 values.
        var lengthEmojisUsed = ReadArrayLength(buffer, 8);
        if (lengthEmojisUsed == -1) {
            value.emojisUsed = null;
        }
        else {
            // A count of 0 allocates an empty array, so null and empty arrays stay distinct after
            // a round trip.
            value.emojisUsed = new EmojiDatabaseEntry_NetworkStruct[lengthEmojisUsed];
            for (int i = 0; i < lengthEmojisUsed; i++) {
                value.emojisUsed[i] = buffer.ReadEmojiDatabaseEntry_NetworkStruct();
            }
        }

        var lengthFillerKeyboardEmojis = ReadArrayLength(buffer, 8);
        if (lengthFillerKeyboardEmojis == -1) {
            value.fillerKeyboardEmojis = null;
        }
        else {
            value.fillerKeyboardEmojis = new EmojiDatabaseEntry_NetworkStruct[lengthFillerKeyboardEmojis];
            for (int i = 0; i < lengthFillerKeyboardEmojis; i++) {
                value.fillerKeyboardEmojis[i] = buffer.ReadEmojiDatabaseEntry_NetworkStruct();
            }
        }

        return value;
    }

    /// <summary>
    /// Timestamps are int64, and team IDs and indexes are enums sent as int32. Three arrays use the
    /// count-or-minus-one layout, and the score data and gameplay data are nested inline.
    /// </summary>
    public static void Write(this NetworkWriter buffer, CompetitiveModeData.NetworkStruct value) {
        buffer.Write(value.freshData);
        buffer.Write(value.lastTimeDataModified);
        buffer.Write(value.lastTimePlayersModified);
        buffer.Write((int)value.competitiveModeScreen);
        buffer.Write((int)value.teamAID);
        buffer.Write((int)value.teamBID);
        if (value.teamAPlayerIDs == null) {
            buffer.Write(-1);
        }
        else {
            buffer.Write(value.teamAPlayerIDs.Length);
            for (int i = 0; i < value.teamAPlayerIDs.Length; i++) {
                buffer.Write(value.teamAPlayerIDs[i]);
            }
        }
        if (value.teamBPlayerIDs == null) {
            buffer.Write(-1);
        }
        else {
            buffer.Write(value.teamBPlayerIDs.Length);
            for (int i = 0; i < value.teamBPlayerIDs.Length; i++) {
                buffer.Write(value.teamBPlayerIDs[i]);
            }
        }
        buffer.Write((int)value.currentTeamIndex);
        buffer.Write((int)value.whoseTurnToChoosePack);
        buffer.Write(value.currentRoundIndex);
        if (value.roundScoresArray == null) {
            buffer.Write(-1);
        }
        else {
            buffer.Write(value.roundScoresArray.Length);
            for (int i = 0; i < value.roundScoresArray.Length; i++) {
                buffer.Write(value.roundScoresArray[i]);
            }
        }
        buffer.Write(value.matchScores);
        buffer.Write(value.currentRoundTeamAPlayerID);
        buffer.Write(value.currentRoundTeamBPlayerID);
        buffer.Write(value.unexpectedDisconnect);
        buffer.Write(value.targetDeviceID);
        buffer.Write((int)value.deviceRole);
        // The nested gameplay data sits before packID, so packID reads correctly only if the
        // nested arrays decode in full.
        buffer.Write(value.gameplayReconstructionData);
        buffer.Write(value.packID);
    }

    /// <summary>
    /// Reads back in Write's order; any mismatch shifts every field after it.
    /// </summary>
    public static CompetitiveModeData.NetworkStruct ReadCompetitiveModeDataNetworkStruct(this NetworkReader buffer) {
        CompetitiveModeData.NetworkStruct value = new CompetitiveModeData.NetworkStruct();
        value.freshData = buffer.ReadBoolean();
        value.lastTimeDataModified = buffer.ReadInt64();
        value.lastTimePlayersModified = buffer.ReadInt64();
        value.competitiveModeScreen = (CompetitiveModeScreen)buffer.ReadInt32();
        value.teamAID = (TeamId)buffer.ReadInt32();
        value.teamBID = (TeamId)buffer.ReadInt32();
        // 4 bytes per player ID.
        int lengthTeamAPlayerIDs = ReadArrayLength(buffer, 4);
        if (lengthTeamAPlayerIDs == -1) {
            value.teamAPlayerIDs = null;
        }
        else {
            value.teamAPlayerIDs = new int[lengthTeamAPlayerIDs];
            for (int i = 0; i < lengthTeamAPlayerIDs; i++) {
                value.teamAPlayerIDs[i] = buffer.ReadInt32();
            }
        }
        int lengthTeamBPlayerIDs = ReadArrayLength(buffer, 4);
        if (lengthTeamBPlayerIDs == -1) {
            value.teamBPlayerIDs = null;
        }
        else {
            value.teamBPlayerIDs = new int[lengthTeamBPlayerIDs];
            for (int i = 0; i < lengthTeamBPlayerIDs; i++) {
                value.teamBPlayerIDs[i] = buffer.ReadInt32();
            }
        }
        value.currentTeamIndex = (TeamIndex)buffer.ReadInt32();
        value.whoseTurnToChoosePack = (TeamIndex)buffer.ReadInt32();
        value.currentRoundIndex = buffer.ReadInt32();
        // 8 bytes per CompetitiveModeScoreData, two int32 scores.
        int lengthRoundScoresArray = ReadArrayLength(buffer, 8);
        if (lengthRoundScoresArray == -1) {
            value.roundScoresArray = null;
        }
        else {
            value.roundScoresArray = new CompetitiveModeScoreData[lengthRoundScoresArray];
            for (int i = 0; i < lengthRoundScoresArray; i++) {
                value.roundScoresArray[i] = buffer.ReadCompetitiveModeScoreData();
            }
        }
        // matchScores is a single struct with no count in front of it.
        value.matchScores = buffer.ReadCompetitiveModeScoreData();
        value.currentRoundTeamAPlayerID = buffer.ReadInt32();
        value.currentRoundTeamBPlayerID = buffer.ReadInt32();
        value.unexpectedDisconnect = buffer.ReadBoolean();
        value.targetDeviceID = buffer.ReadString();
        value.deviceRole = (SOLBEZODeviceRole)buffer.ReadInt32();
        value.gameplayReconstructionData = buffer.ReadGameplayReconstructionDataNetworkStruct();
        value.packID = buffer.ReadInt32();
        return value;
    }

    /// <summary>
    /// Team A's score, then team B's, both int32.
    /// </summary>
    public static void Write(this NetworkWriter buffer, CompetitiveModeScoreData value) {
        buffer.Write(value.scoreTeamA);
        buffer.Write(value.scoreTeamB);
    }

    public static CompetitiveModeScoreData ReadCompetitiveModeScoreData(this NetworkReader buffer) {
        return new CompetitiveModeScoreData() {
            scoreTeamA = buffer.ReadInt32(),
            scoreTeamB = buffer.ReadInt32(),
        };
    }

    /// <summary>
    /// An int32 player ID, then a 64-bit modification stamp.
    /// </summary>
    public static void Write(this NetworkWriter buffer, PlayerData_NetworkStruct value) {
        buffer.Write(value.playerID);
        buffer.Write(value.lastModifiedBinary);
    }

    public static PlayerData_NetworkStruct ReadPlayerData_NetworkStruct(this NetworkReader buffer) {
        return new PlayerData_NetworkStruct() {
            playerID = buffer.ReadInt32(),
            lastModifiedBinary = buffer.ReadInt64(),
        };
    }

    /// <summary>
    /// x then y as floats, 8 bytes in all.
    /// </summary>
    public static void Write(this NetworkWriter buffer, Vector2 value) {
        buffer.Write(value.x);
        buffer.Write(value.y);
    }

    public static Vector2 ReadUnityEngineVector2(this NetworkReader buffer) {
        return new Vector2() {
            x = buffer.ReadSingle(),
            y = buffer.ReadSingle(),
        };
    }

    /// <summary>
    /// Three strings in a fixed order; nothing marks which is which, so both sides must agree on
    /// the order.
    /// </summary>
    public static void Write(this NetworkWriter buffer, VsGuesserPopupData value) {
        buffer.Write(value.prizeImageURL);
        buffer.Write(value.prizeBrandLogoURL);
        buffer.Write(value.challengeWinCondition);
    }

    public static VsGuesserPopupData ReadVsGuesserPopupData(this NetworkReader buffer) {
        return new VsGuesserPopupData() {
            prizeImageURL = buffer.ReadString(),
            prizeBrandLogoURL = buffer.ReadString(),
            challengeWinCondition = buffer.ReadString(),
        };
    }
}
