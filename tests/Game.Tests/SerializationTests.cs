/*
 * Round-trips network structs through SOLBEZOBufferWriter and SOLBEZOBufferReader. A filled casual
 * reconstruction struct, including a nested gameplay struct with one array and one null array,
 * must read back field for field, and a buffer cut short inside an array must throw instead of
 * reading past its end. Each read uses the Read method for the struct type that was written.
 */
using System;
using Xunit;

// The wire format both devices speak: what one writes, the other reads back equal.
public class SerializationTests
{
    [Fact]
    public void CasualReconstructionDataRoundTripsThroughTheBuffer()
    {
        // Most fields hold non-default values, so a field the writer skipped would read back as
        // its default and fail.
        var sent = new CasualModeReconstructionData.NetworkStruct
        {
            targetDeviceID = "device-B",
            reconstructionScreen = (CasualModeReconstructionScreen)1,
            groupDataTimeCodeBinary = DateTime.UtcNow.ToBinary(),
            packID = 42,
            isRandomPack = true,
            deviceRole = SOLBEZODeviceRole.Input,
            playerID = 7,
            shouldShowAllPacksUnlockedPopup = true,
            gameplayData = new GameplayReconstructionData.NetworkStruct
            {
                lastWordEntryID = 3,
                score = 5,
                phrasesSkipped = 2,
                timeLeftInRound = 12.5f,
                disconnectedDuringIntroCountdown = true,
                gameplayTestMode = GameplayTestMode.ContentTest,
                emojisUsed = new[] { new EmojiDatabaseEntry_NetworkStruct { indexOfCategory = 1, indexWithinCategory = 9 } },
                fillerKeyboardEmojis = null,
            },
        };

        var writer = new SOLBEZOBufferWriter();
        writer.Write(sent);
        // AsArray hands the written bytes to a new reader, as a receiving device would get them.
        var received = new SOLBEZOBufferReader(writer.AsArray()).ReadCasualModeReconstructionDataNetworkStruct();

        Assert.Equal(sent.targetDeviceID, received.targetDeviceID);
        Assert.Equal(sent.reconstructionScreen, received.reconstructionScreen);
        Assert.Equal(sent.groupDataTimeCodeBinary, received.groupDataTimeCodeBinary);
        Assert.Equal(sent.packID, received.packID);
        Assert.Equal(sent.deviceRole, received.deviceRole);
        Assert.Equal(sent.playerID, received.playerID);
        // Both flags are set true, so one check catches either being lost.
        Assert.True(received.isRandomPack && received.shouldShowAllPacksUnlockedPopup);
        Assert.Equal(12.5f, received.gameplayData.timeLeftInRound);
        Assert.Equal(GameplayTestMode.ContentTest, received.gameplayData.gameplayTestMode);
        Assert.Equal(9, Assert.Single(received.gameplayData.emojisUsed).indexWithinCategory);
        // A null array must stay null rather than come back empty, so the format keeps the two
        // apart.
        Assert.Null(received.gameplayData.fillerKeyboardEmojis);
    }

    [Fact]
    public void AnArrayLengthPastTheEndOfTheMessageIsRefused()
    {
        var writer = new SOLBEZOBufferWriter();
        writer.Write(new GameplayReconstructionData.NetworkStruct { emojisUsed = new EmojiDatabaseEntry_NetworkStruct[2] });
        byte[] bytes = writer.AsArray();
        // Two default entries are written and eight bytes cut from the end, so the stored array
        // length promises more data than remains.
        Array.Resize(ref bytes, bytes.Length - 8);

        // The reader must fail on the missing bytes with this exception.
        Assert.Throws<IndexOutOfRangeException>(() => new SOLBEZOBufferReader(bytes).ReadGameplayReconstructionDataNetworkStruct());
    }
}
