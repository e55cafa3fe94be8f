/*
 * Holds the state of one competitive match and can be saved to disk or sent over the network. That
 * state covers the teams, player IDs, turn order, per-round and total scores, reconnect details,
 * gameplay reconstruction data and the chosen pack. The nested NetworkStruct is the wire form: its
 * constructor turns lists into arrays and DateTimes into binary longs, and the constructor taking
 * a NetworkStruct reverses that, so a new field must be added to both. DataModified clears the
 * fresh flag and stamps the time that the save loader later checks for expiry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CompetitiveModeData
{
    // Data Used By All
    [SerializeField]
    private bool _freshData;
    /// <summary>
    /// Set only by DataModified, to DateTime.UtcNow, so default(DateTime) here means the data was
    /// never modified.
    /// </summary>
    [SerializeField]
    private DateTime _lastTimeDataModified;
    /// <summary>
    /// Changed only through SetLastTimePlayersModified; nothing in this class stamps it
    /// automatically.
    /// </summary>
    [SerializeField]
    private DateTime _lastTimePlayersModified;

    public CompetitiveModeScreen competitiveModeScreen;
    public TeamId teamAID;
    public TeamId teamBID;
    public List<int> teamAPlayerIDs;
    public List<int> teamBPlayerIDs;

    public TeamIndex currentTeamIndex; // The index into the list above that belongs to the player. ATM player is always "TeamA".
    public TeamIndex whoseTurnToChoosePack; // Who gets to choose the next pack ?
    
    public int currentRoundIndex;
    public List<CompetitiveModeScoreData> roundScoresList;
    public CompetitiveModeScoreData matchScores;

    /// <summary>
    /// -1 means no player has been picked for the current round, as set by the parameterless
    /// constructor.
    /// </summary>
    public int currentRoundTeamAPlayerID;
    public int currentRoundTeamBPlayerID;

    /// <summary>
    /// The three reconnect fields are NonSerialized, so Unity serialization and the JSON save,
    /// which honours Serializable, both skip them; only NetworkStruct carries them.
    /// </summary>
    [NonSerialized]
    protected bool _unexpectedDisconnect;
    [NonSerialized]
    protected string _targetDeviceID = string.Empty;
    [NonSerialized]
    protected SOLBEZODeviceRole _deviceRole = SOLBEZODeviceRole.Input;

    public GameplayReconstructionData gameplayReconstructionData;
    /// <summary>
    /// -1 means no pack has been chosen yet.
    /// </summary>
    public int packID;

    #region Constructors

    /// <summary>
    /// DateTime.FromBinary restores the Kind that ToBinary encoded, so a UTC stamp stays UTC. The
    /// arrays are copied into new lists, so they must not be null or List construction throws.
    /// </summary>
    public CompetitiveModeData( NetworkStruct data )
    {
        _freshData = data.freshData;
        _lastTimeDataModified = DateTime.FromBinary( data.lastTimeDataModified );
        _lastTimePlayersModified = DateTime.FromBinary( data.lastTimePlayersModified );
        competitiveModeScreen = data.competitiveModeScreen;
        teamAID = data.teamAID;
        teamBID = data.teamBID;
        teamAPlayerIDs = new List<int>( data.teamAPlayerIDs );
        teamBPlayerIDs = new List<int>( data.teamBPlayerIDs );
        currentTeamIndex = data.currentTeamIndex;
        whoseTurnToChoosePack = data.whoseTurnToChoosePack;
        currentRoundIndex = data.currentRoundIndex;
        roundScoresList = new List<CompetitiveModeScoreData>( data.roundScoresArray );
        matchScores = data.matchScores;
        currentRoundTeamAPlayerID = data.currentRoundTeamAPlayerID;
        currentRoundTeamBPlayerID = data.currentRoundTeamBPlayerID;
        _unexpectedDisconnect = data.unexpectedDisconnect;
        _targetDeviceID = data.targetDeviceID;
        _deviceRole = data.deviceRole;
        gameplayReconstructionData = new GameplayReconstructionData( data.gameplayReconstructionData );
        packID = data.packID;
    }

    /// <summary>
    /// Builds a blank match: fresh, no players, TeamA acting first, no scores, and no round players
    /// or pack (-1).
    /// </summary>
    public CompetitiveModeData()
    {
        competitiveModeScreen = CompetitiveModeScreen.None;
        teamAID = TeamId.Poop;
        teamBID = TeamId.BadBoi;
        teamAPlayerIDs = new List<int>();
        teamBPlayerIDs = new List<int>();
        currentTeamIndex = TeamIndex.TeamA;
        whoseTurnToChoosePack = TeamIndex.TeamA;
        currentRoundIndex = 0;
        roundScoresList = new List<CompetitiveModeScoreData>();
        matchScores = new CompetitiveModeScoreData();
        currentRoundTeamAPlayerID = -1;
        currentRoundTeamBPlayerID = -1;
        // This year-1 value stays if DataModified is never called, and it falls before any erase
        // cutoff, so LoadData discards such a save.
        _lastTimeDataModified = default( DateTime );
        _lastTimePlayersModified = default( DateTime );
        _freshData = true;
        _unexpectedDisconnect = false;
        _targetDeviceID = string.Empty;
        _deviceRole = SOLBEZODeviceRole.Input;
        gameplayReconstructionData = new GameplayReconstructionData();
        packID = -1;
        ResetReconnectValues();
    }

    #endregion Constructors

    #region Properties

    // Data Used By All
    public bool freshData { get { return _freshData; } } // When unity client starts to connect then you are no longer a fresh data
    public DateTime lastTimeDataModified { get { return _lastTimeDataModified; } }
    public DateTime lastTimePlayersModified { get { return _lastTimePlayersModified; } }
    public bool unexpectedDisconnect { get { return _unexpectedDisconnect; } }
    public string targetDeviceID { get { return _targetDeviceID; } }
    public SOLBEZODeviceRole deviceRole { get { return _deviceRole; } }

    #endregion Properties

    #region Debug Print Functions

    /// <summary>
    /// Produces one line per field, with list items and the nested reconstruction data indented
    /// further; LogAsReadableString prints it.
    /// </summary>
    public List<string> GetAsReadableStringList()
    {
        List<string> printedContents = new List<string>();
        printedContents.Add( "CompetitiveModeData Printout:" );
        printedContents.Add( "  competitiveModeScreen = " + competitiveModeScreen );
        printedContents.Add( "  teamAID = " + teamAID );
        printedContents.Add( "  teamBID = " + teamBID );
        printedContents.Add( "  teamAPlayerIDs" );
        for ( int i = 0; i < teamAPlayerIDs.Count; ++i )
        {
            printedContents.Add( "    [" + i + "] = " + teamAPlayerIDs[ i ] );
        }
        printedContents.Add( "  teamBPlayerIDs" );
        for ( int i = 0; i < teamBPlayerIDs.Count; ++i )
        {
            printedContents.Add( "    [" + i + "] = " + teamBPlayerIDs[ i ] );
        }
        printedContents.Add( "  currentTeamIndex = " + currentTeamIndex );
        printedContents.Add( "  whoseTurnToChoosePack = " + whoseTurnToChoosePack );
        printedContents.Add( "  currentRoundIndex = " + currentRoundIndex );
        printedContents.Add( "  roundScoresList" );
        for ( int i = 0; i < roundScoresList.Count; ++i )
        {
            // Each round prints as, for example, "[0] = teamA(3) teamB(1)".
            printedContents.Add( "    [" + i + "] = teamA(" + roundScoresList[ i ].scoreTeamA + ") teamB(" + roundScoresList[ i ].scoreTeamB + ")" );
        }
        printedContents.Add( "  matchScores = teamA(" + matchScores.scoreTeamA + ") teamB(" + matchScores.scoreTeamB + ")" );
        printedContents.Add( "  currentRoundTeamAPlayerID = " + currentRoundTeamAPlayerID );
        printedContents.Add( "  currentRoundTeamBPlayerID = " + currentRoundTeamBPlayerID );
        printedContents.Add( "  _lastTimeDataModified = " + _lastTimeDataModified );
        printedContents.Add( "  _lastTimePlayersModified = " + _lastTimePlayersModified );
        printedContents.Add( "  _freshData = " + _freshData );
        printedContents.Add( "  _unexpectedDisconnect = " + _unexpectedDisconnect );
        printedContents.Add( "  _targetDeviceID = " + _targetDeviceID );
        printedContents.Add( "  _deviceRole = " + _deviceRole );
        // The prefix puts the nested lines at the same depth as this object's fields.
        printedContents.AddRange( gameplayReconstructionData.GetAsReadableStringList( "  " ) );
        printedContents.Add( "  packID = " + packID );

        return printedContents;
    }

    /// <summary>
    /// Joins the lines with '\n' between them and no trailing newline, then logs them in one call
    /// so the printout is a single console entry.
    /// </summary>
    public void LogAsReadableString()
    {
        string outString = string.Empty;
        List<string> printedContent = GetAsReadableStringList();
        for ( int i = 0; i < printedContent.Count; ++i )
        {
            outString += printedContent[ i ];
            if ( ( i + 1 ) < printedContent.Count )
            {
                outString += '\n';
            }
        }
        Debug.Log( outString );
    }

    #endregion

    #region Public Functions

    public void SetDeviceRoleAndTargetDeviceID( SOLBEZODeviceRole deviceRole, string targetID )
    {
        _targetDeviceID = targetID;
        _deviceRole = deviceRole;
    }

    /// <summary>
    /// Keeps the device and role that were in use when the link dropped, readable afterwards
    /// through the properties.
    /// </summary>
    public void HandleUnexpectedDisconnect( string targetDeviceID, SOLBEZODeviceRole deviceRole )
    {
        _unexpectedDisconnect = true;
        _targetDeviceID = targetDeviceID;
        _deviceRole = deviceRole;
    }

    /// <summary>
    /// Clears the disconnect flag and takes the device ID and role from SOLBEZO's current
    /// connection. When SOLBEZO reports no role, Input is used, the same default as
    /// ResetReconnectValues.
    /// </summary>
    public void HandleReconstructed()
    {
        _unexpectedDisconnect = false;
        _targetDeviceID = SOLBEZO.GetConnectedDeviceOption().deviceID;
        SOLBEZODeviceRole deviceRole = SOLBEZODeviceRole.Input;
        if ( SOLBEZO.GetDeviceRole().HasValue )
        {
            deviceRole = SOLBEZO.GetDeviceRole().Value;
        }
        _deviceRole = deviceRole;
    }

    public void ResetReconnectValues()
    {
        _unexpectedDisconnect = false;
        _targetDeviceID = string.Empty;
        _deviceRole = SOLBEZODeviceRole.Input;
    }

    /// <summary>
    /// LoadData hands this UTC stamp to TemporarySaveDataTimeComparisonHelper.ShouldErase to decide
    /// whether the save has expired.
    /// </summary>
    public void DataModified()
    {
        _freshData = false;
        _lastTimeDataModified = DateTime.UtcNow;
    }

    public void SetLastTimePlayersModified(DateTime timeModified)
    {
        _lastTimePlayersModified = timeModified;
    }
    #endregion

    /// <summary>
    /// Flat, array-based form for network transfer, with DateTimes stored as longs produced by
    /// ToBinary.
    /// </summary>
    [Serializable]
    public struct NetworkStruct
    {
        // Data Used By All
        public bool freshData;
        public long lastTimeDataModified;
        public long lastTimePlayersModified;

        public CompetitiveModeScreen competitiveModeScreen;
        public TeamId teamAID;
        public TeamId teamBID;
        public int[] teamAPlayerIDs;
        public int[] teamBPlayerIDs;

        public TeamIndex currentTeamIndex; // The index into the list above that belongs to the player. ATM player is always "TeamA".
        public TeamIndex whoseTurnToChoosePack; // Who gets to choose the next pack ?

        public int currentRoundIndex;
        public CompetitiveModeScoreData[] roundScoresArray;
        public CompetitiveModeScoreData matchScores;

        public int currentRoundTeamAPlayerID;
        public int currentRoundTeamBPlayerID;

        public bool unexpectedDisconnect;
        public string targetDeviceID;
        public SOLBEZODeviceRole deviceRole;

        public GameplayReconstructionData.NetworkStruct gameplayReconstructionData;
        public int packID;

        /// <summary>
        /// ToArray copies the lists, so later changes to the class do not alter this struct's
        /// arrays.
        /// </summary>
        public NetworkStruct( CompetitiveModeData data )
        {
            freshData = data.freshData;
            lastTimeDataModified = data.lastTimeDataModified.ToBinary();
            lastTimePlayersModified = data.lastTimePlayersModified.ToBinary();
            competitiveModeScreen = data.competitiveModeScreen;
            teamAID = data.teamAID;
            teamBID = data.teamBID;
            teamAPlayerIDs = data.teamAPlayerIDs.ToArray();
            teamBPlayerIDs = data.teamBPlayerIDs.ToArray();
            currentTeamIndex = data.currentTeamIndex;
            whoseTurnToChoosePack = data.whoseTurnToChoosePack;
            currentRoundIndex = data.currentRoundIndex;
            roundScoresArray = data.roundScoresList.ToArray();
            matchScores = data.matchScores;
            currentRoundTeamAPlayerID = data.currentRoundTeamAPlayerID;
            currentRoundTeamBPlayerID = data.currentRoundTeamBPlayerID;
            unexpectedDisconnect = data.unexpectedDisconnect;
            targetDeviceID = data.targetDeviceID;
            deviceRole = data.deviceRole;
            gameplayReconstructionData = new GameplayReconstructionData.NetworkStruct( data.gameplayReconstructionData );
            packID = data.packID;
        }
    }
}
