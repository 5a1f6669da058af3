/*
 * Unit tests for event dispatch and saved user data, run outside any scene. The first two tests
 * build their own EventDispatcher and check how listeners are called in order and stopped. The
 * second uses instance fields so that its listeners can be method groups, which it can then remove
 * by reference. The last two start from a temporary folder, so any saved file they read is one
 * they wrote themselves.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void EventManagerRunsListenersInOrderUntilOneReturnsTrue()
    {
        // Listeners of one event type run in the order they were added. The first to return true
        // stops the rest, so "third" never runs. The AvatarSelectedEvent listener is never called,
        // because the event it would need is never sent.
        var dispatcher = new EventDispatcher();
        var calls = new List<string>();
        dispatcher.AddListener<IAPUnlockEvent>(e => { calls.Add("first"); return false; }, EventDispatcher.Priority.DEFAULT);
        dispatcher.AddListener<IAPUnlockEvent>(e => { calls.Add("second"); return true; });
        dispatcher.AddListener<IAPUnlockEvent>(e => { calls.Add("third"); return false; });
        dispatcher.AddListener<AvatarSelectedEvent>(e => { calls.Add("other type"); return false; });

        dispatcher.DispatchEvent(new IAPUnlockEvent());

        Assert.Equal(new[] { "first", "second" }, calls);
    }

    /// <summary>
    /// xUnit builds a new CoreTests for each test, so these fields start empty every time.
    /// </summary>
    private readonly List<string> calls = new List<string>();
    private EventDispatcher dispatcher = new EventDispatcher();

    /// <summary>
    /// During the first dispatch, this listener removes itself and Removed before Removed's turn
    /// comes, and adds Added. Added does not run in that same dispatch. The expected calls are
    /// "once" from the first dispatch and "added" from the second.
    /// </summary>
    private bool OnceThenGone(AdCompleteEvent evt)
    {
        calls.Add("once");
        dispatcher.RemoveListener<AdCompleteEvent>(OnceThenGone);
        dispatcher.RemoveListener<AdCompleteEvent>(Removed);
        dispatcher.AddListener<AdCompleteEvent>(Added);
        return false;
    }

    private bool Removed(AdCompleteEvent evt) { calls.Add("removed"); return false; }
    private bool Added(AdCompleteEvent evt) { calls.Add("added"); return false; }

    [Fact]
    public void ListenersMayRemoveAndAddListenersWhileAnEventIsDispatched()
    {
        dispatcher.AddListener<AdCompleteEvent>(OnceThenGone);
        dispatcher.AddListener<AdCompleteEvent>(Removed);

        dispatcher.DispatchEvent(new AdCompleteEvent(UnityEngine.Advertisements.ShowResult.Finished));
        dispatcher.DispatchEvent(new AdCompleteEvent(UnityEngine.Advertisements.ShowResult.Finished));

        Assert.Equal(new[] { "once", "added" }, calls);
    }

    [Fact]
    public void SavedGameIsWrittenAsJsonAndLoadedAtTheNextStart()
    {
        // The data is checked on disk right after the assignments, with no save call between them,
        // so setting these properties writes the file.
        string folder = Directory.CreateTempSubdirectory().FullName;
        Game.Start(folder);
        Game.Data.CoinCount = 1234;
        Game.Data.BestScore = 56;
        Game.Data.OwnedAvatarIds = new[] { 1, 4 };
        Game.Data.CurrentAvatar = AvatarList.Avatars[4];
        Assert.Contains("\"CoinCount\":1234", File.ReadAllText(Path.Combine(folder, "AngryFootballerData")));

        // A second Game.Start on the same folder reads the file back, showing the values survive a
        // restart.
        Game.Start(folder);

        Assert.Equal(1234, Game.Data.CoinCount);
        Assert.Equal(56, Game.Data.BestScore);
        Assert.Equal(new[] { 1, 4 }, Game.Data.OwnedAvatarIds);
        Assert.Equal(4, Game.Data.CurrentAvatar.Id);
    }

    [Fact]
    public void ANewGameStartsWithTheDefaultState()
    {
        var data = new UserDataManager();
        // The folder is new and empty, so Init finds no saved file and the defaults apply: 0
        // coins, and only avatar 1, owned and selected.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        data.Init();

        Assert.Equal(0, data.CoinCount);
        Assert.Equal(new[] { 1 }, data.OwnedAvatarIds);
        Assert.Equal(1, data.CurrentAvatar.Id);
        Assert.False(data.IsPurchased);
    }
}
