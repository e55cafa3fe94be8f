using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;
using static Connect;

// The phrases a round draws: the difficulty of the next one, and those already seen (the game started, unconnected).
public class PlayRulesTests : IDisposable
{
    readonly string _save = Path.Combine(Path.GetTempPath(), "play-rules-" + Guid.NewGuid().ToString("N"));

    public PlayRulesTests()
    {
        Start();
    }

    public void Dispose()
    {
        GameScene.Stop();
        Directory.Delete(_save, true);
    }

    void Start()
    {
        GameScene.Start(Directory.CreateDirectory(_save).FullName, RuntimePlatform.Android);
        Run(1f);
        NewRound();
    }

    static void NewRound()
    {
        TriviaCacheManager.Singleton().SetActiveTriviaCache(1, false);
        DifficultyManager.Singleton().ResetDifficultyManager();
    }

    // The phrases of a round whose players solve or skip each one; the first is drawn before any answer.
    static TriviaPackEntry[] Draw(params bool[] skipped)
    {
        TriviaPackEntry[] drawn = new TriviaPackEntry[skipped.Length + 1];
        drawn[0] = TriviaCacheManager.Singleton().GetNextTriviaEntry();
        for (int i = 0; i < skipped.Length; i++)
        {
            DifficultyManager.Singleton().OnPhraseEnded(skipped[i]);
            drawn[i + 1] = TriviaCacheManager.Singleton().GetNextTriviaEntry();
        }
        return drawn;
    }

    [Fact]
    public void TheFirstPhraseIsEasyThenTheLeastPlayedDifficultiesComeFirst()
    {
        // Movies has three phrases of each difficulty: easy, then medium and hard, which have the most unseen left.
        Assert.Equal(new[] { 1, 2, 3 }, Draw(false, false).Select(e => e.difficulty));
    }

    [Fact]
    public void AfterTheFirstPhraseASolvingGroupGetsMediumAndAStrugglingOneEasy()
    {
        // Unseen shares may differ freely here, so only the players' answers decide.
        DifficultyConfig.Singleton().maximumUnseenPercentDifference = 1f;
        Assert.Equal(new[] { 1, 2 }, Draw(false).Select(e => e.difficulty));
        TriviaCacheSerializer.DeleteSerializedCacheFile();
        NewRound();
        Assert.Equal(new[] { 1, 1 }, Draw(true).Select(e => e.difficulty));
    }

    // Past its nine phrases, the pack's seen ones come back round after round.
    [Fact]
    public void APackPlayedRoundAfterRoundKeepsGivingPhrases()
    {
        for (int round = 0; round < 4; round++)
        {
            NewRound();
            Assert.All(Draw(false, true, false, true), e => Assert.NotNull(e));
        }
    }

    // The debug build's favorite-content mode (a debug menu choice), on a pack with no favorites: once the unseen phrases are used up, any phrase does.
    [Fact]
    public void FavoriteContentModeOnAPackWithoutFavoritesStillGivesPhrases()
    {
        GameScene.Stop();
        GameScene.Start(_save, RuntimePlatform.Android, true);
        Run(1f);
        DebugConfig.Singleton().SetGameplayTestMode(GameplayTestMode.FavoriteContent);
        NewRound();
        TriviaPackEntry[] drawn = null;
        Assert.True(System.Threading.Tasks.Task.Run(() => drawn = Draw(false, false, false)).Wait(TimeSpan.FromSeconds(20)));
        Assert.All(drawn, e => Assert.NotNull(e));
    }

    [Fact]
    public void SeenPhrasesStayAwayAcrossStartsUntilTheHistoryIsCleared()
    {
        int[] first = Draw(false, false).Select(e => e.entryID).ToArray();
        GameScene.Stop();
        Start();
        int[] second = Draw(false, false).Select(e => e.entryID).ToArray();
        Assert.Empty(first.Intersect(second));
        Assert.Equal(6, TriviaCacheManager.Singleton().GetNumberOfPermanentSeenIDsForPack(1));

        TriviaCacheSerializer.DeleteSerializedCacheFile();
        Assert.Equal(0, TriviaCacheManager.Singleton().GetNumberOfPermanentSeenIDsForPack(1));
    }
}
