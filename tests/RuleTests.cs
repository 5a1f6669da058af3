/*
 * Checks the rules behind play more directly than the run-through tests. Settings objects are
 * built without a running game; other facts start a run and reach private members by reflection,
 * using Call for non-public instance methods and Rotation for the nested CharacterRotation enum.
 * Many facts cancel the spawner's repeating SpawnCharacters invoke, so stray characters cannot
 * change counts, scores or pool contents. Ad and purchase rules are observed through listeners on
 * CoreController's EventManager and through UserDataManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Prime31;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;

public class RuleTests : GameTest
{
    /// <summary>
    /// Only non-public instance methods are searched, so a public or misspelt name makes GetMethod
    /// return null and the Invoke call throw.
    /// </summary>
    private static object Call(object target, string method, params object[] arguments)
    {
        return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, arguments);
    }

    private static object Rotation(string name)
    {
        // Returns the boxed enum value, which Call then passes on as an argument.
        return Enum.Parse(typeof(CharacterSpawnController).GetNestedType("CharacterRotation", BindingFlags.NonPublic), name);
    }

    [Fact]
    public void SpawnSettingsTotalsMatchTheirWeightsAndTimeShortensWithDifficulty()
    {
        var settings = new PedestrianSpawnSettings[] { new PedestrianSpawnSettings_1(), new PedestrianSpawnSettings_2(), new PedestrianSpawnSettings_3(), new PedestrianSpawnSettings_4(), new PedestrianSpawnSettings_5() };

        // Each TotalPercent must equal the sum of its weights; the first two totals are 88 and 93,
        // and TimePerSecond falls by 0.25 from 1.5 to 0.5.
        Assert.All(settings, s => Assert.Equal(s.PedestrianList.Sum(p => p.PercentShown), s.TotalPercent));
        Assert.Equal(new[] { 88, 93 }, settings.Take(2).Select(s => s.TotalPercent));
        Assert.Equal(new[] { 1.5f, 1.25f, 1.0f, 0.75f, 0.5f }, settings.Select(s => s.TimePerSecond));
        Assert.DoesNotContain(settings[0].PedestrianList, p => p.PedestrianID == Pedestrian_Referee.ID);
    }

    [Fact]
    public void WeightedPickFollowsTheActiveSettingsAndChangesWithTheNextSettings()
    {
        Game.Start();
        Game.Play();
        CharacterSpawnController spawner = CharacterSpawnController.Instance;
        // The first settings are active here, and 4000 draws keep sampling noise inside the share
        // windows checked below.
        var picks = Enumerable.Range(0, 4000).Select(i => ((PedestrianVO)Call(spawner, "GetCharacterType")).PedestrianID).ToList();

        Assert.DoesNotContain(Pedestrian_Referee.ID, picks);
        Assert.InRange(picks.Count(id => id == Pedestrian_Soccer.ID || id == Pedestrian_Football.ID) / 4000.0, 0.64, 0.72);
        Assert.InRange(picks.Count(id => id == Pedestrian_Ball.ID) / 4000.0, 0.09, 0.14);

        // Moving to the next settings must bring referees into the picks within 500 draws and drop
        // TimePerSecond to 1.25.
        spawner.NextPedestrianSpawnSettings();
        Assert.Contains(Pedestrian_Referee.ID, Enumerable.Range(0, 500).Select(i => ((PedestrianVO)Call(spawner, "GetCharacterType")).PedestrianID));
        Assert.Equal(1.25f, spawner.TimePerSecond);
    }

    [Fact]
    public void SpawningWaitsForTheBallToMoveOneHundredFurther()
    {
        Game.Start();
        Game.Play();
        Play.BallBody.isKinematic = true;
        FieldInfo previous = typeof(CharacterSpawnController).GetField("previousSpawnDistance", BindingFlags.Instance | BindingFlags.NonPublic);

        // The spawn mark moves to the ball's z only when the ball is at least 100 beyond the mark:
        // 50 leaves 0, 150 sets 150, 230 is only 80 further so it stays 150, and 260 sets 260.
        foreach (var (z, expected) in new[] { (50f, 0f), (150f, 150f), (230f, 150f), (260f, 260f) })
        {
            // The ball is frozen and set one radius above the hill, so only the position written
            // here counts.
            Play.Ball.position = Play.Ground(0, z) + new Vector3(0, Scenes.BallRadius, 0);
            Simulation.Run(0.2f);
            Assert.Equal(expected, previous.GetValue(CharacterSpawnController.Instance));
        }
    }

    [Fact]
    public void GroupsComeInSizesOfOneTwoFourOrEightInTwoColumns()
    {
        Game.Start();
        Game.Play();
        CharacterSpawnController spawner = CharacterSpawnController.Instance;
        spawner.CancelInvoke("SpawnCharacters");
        var sizes = new HashSet<int>();
        for (int i = 0; i < 60; i++)
        {
            // Over 60 groups the sizes must cover exactly 1, 2, 4 and 8, with every member at x 0
            // or 15 and of the requested type.
            Call(spawner, "SpawnCharacterGroup", new Pedestrian_Soccer(), new Vector3(0, 5000, 300), Rotation("FORWARD"));
            PedestrianController[] group = Object.FindObjectsOfType<PedestrianController>();
            sizes.Add(group.Length);
            Assert.All(group, p => Assert.Contains(p.transform.position.x, new[] { 0f, 15f }));
            Assert.All(group, p => Assert.Equal(Pedestrian_Soccer.ID, p.CharacterID));
            // Recycling each group before the next draw means FindObjectsOfType counts only the
            // new group.
            foreach (PedestrianController p in group) spawner.RecycleCharacter(p, p.gameObject);
        }
        Assert.Equal(new[] { 1, 2, 4, 8 }, sizes.OrderBy(s => s));
    }

    [Fact]
    public void AnEmptyPoolSkipsTheSpawnWithAWarning()
    {
        Game.Start();
        Game.Play();
        CharacterSpawnController spawner = CharacterSpawnController.Instance;
        spawner.CancelInvoke("SpawnCharacters");
        // Remove is called until it returns null, which leaves the nun pool empty.
        while (spawner.CharacterPoolNun.Remove() != null) { }
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured and restored in finally, so later tests print normally even
        // if the call throws.
        Console.SetOut(output);
        try
        {
            Call(spawner, "SpawnCharacter", new Pedestrian_Nun(), new Vector3(0, 5000, 300), Rotation("LEFT"));
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("SpawnCharacter : Pool empty for Pedestrian_Nun", output.ToString());
    }

    [Fact]
    public void FinishLinesComeOnTheFirstAndEveryThirdNewFrontTile()
    {
        Game.Start();
        Game.Play();
        CharacterSpawnController.Instance.CancelInvoke("SpawnCharacters");
        TerrainManager terrain = TerrainManager.Instance;
        var lines = new HashSet<float>();
        var tiles = new HashSet<float>();
        // Over 85 seconds, each second checks that the collider lookup picks the tile within 451
        // in z and 480 in x of the ball.
        for (int second = 0; second < 85; second++)
        {
            Simulation.Run(1);
            foreach (FinishLine line in Object.FindObjectsOfType<FinishLine>()) lines.Add(line.transform.position.z);
            foreach (TerrainController tile in terrain.TerrainCollection) tiles.Add(tile.TerrainTransform.position.z);
            Assert.Same(terrain.GetTerrainColliderForPoint(Play.Ball.position).gameObject.transform.parent.GetComponent<TerrainController>(),
                terrain.TerrainCollection.First(t => Math.Abs(t.TerrainTransform.position.z - Play.Ball.position.z) <= 451 && Math.Abs(t.TerrainTransform.position.x - Play.Ball.position.x) <= 480));
        }

        Assert.False(Play.Normal.isHit);
        // Tiles start at z 400 and follow every 902, for example 400, 1302 and 2204.
        Assert.Equal(new[] { 400f, 1302, 2204, 3106, 4008, 4910, 5812, 6714, 7616 }, tiles.OrderBy(z => z).Take(9).Select(z => (float)Math.Round(z)));
        // The finish lines come 2706 apart, which is three tile spacings of 902.
        Assert.Equal(new[] { 2680f, 5386, 8092 }, lines.OrderBy(z => z).Select(z => (float)Math.Round(z)));
        Assert.All(terrain.TerrainCollection, t => Assert.Equal(Scenes.HillY(t.TerrainTransform.position.z), t.TerrainTransform.position.y, 0.01f));
        Assert.InRange(terrain.TerrainCollection.Count, 6, 9);
        // A point 3000 ahead of the ball lies beyond every tile, so the lookup returns null.
        Assert.Null(terrain.GetTerrainColliderForPoint(Play.Ball.position + new Vector3(0, 0, 3000)));
    }

    [Fact]
    public void MaxVelocityGrowsTenPerBoostUpToTenBoostsAndCapsTheBall()
    {
        Game.Start();
        Game.Play();
        PlayerController player = Play.Normal;
        // From a forward speed of 50, one boost gives a velocity of 60 forward and -6 vertical,
        // and MaxVelocity starts at 100.
        Assert.Equal(100, player.MaxVelocity);
        Play.BallBody.velocity = new Vector3(0, 0, 50);
        player.Boost();
        Assert.Equal(60, Play.BallBody.velocity.z, 3);
        Assert.Equal(-6, Play.BallBody.velocity.y, 3);
        // Each boost adds 10, so three give 130; fifteen reach the cap of 200, and StopBoost takes
        // 10 off to give 190.
        player.Boost();
        player.Boost();
        Assert.Equal(130, player.MaxVelocity);
        for (int i = 0; i < 12; i++) player.Boost();
        Assert.Equal(200, player.MaxVelocity);
        player.StopBoost();
        Assert.Equal(190, player.MaxVelocity);

        // A velocity of 400 is cut to 190 within one step; the half-unit margin allows for the
        // step's own forces.
        Play.BallBody.velocity = new Vector3(0, 0, 400);
        Simulation.Step();
        Assert.InRange(Play.BallBody.velocity.magnitude, 190, 190.5f);
    }

    [Fact]
    public void MinimumForwardSpeedAppliesOnlyPastZ150()
    {
        Game.Start();
        Game.Play();
        // At z 100 a forward speed of 10 is left alone, while at z 200 it is raised to the minimum
        // of 50.
        Play.Ball.position = Play.Ground(0, 100) + new Vector3(0, Scenes.BallRadius, 0);
        Play.BallBody.velocity = new Vector3(0, 0, 10);
        Simulation.Step();
        Assert.InRange(Play.BallBody.velocity.z, 10, 11);

        Play.Ball.position = Play.Ground(0, 200) + new Vector3(0, Scenes.BallRadius, 0);
        Play.BallBody.velocity = new Vector3(0, 0, 10);
        Simulation.Step();
        Assert.InRange(Play.BallBody.velocity.z, 50, 51);
    }

    [Fact]
    public void HitEndsTheRunOnlyOnce()
    {
        Game.Start();
        Game.Play();
        CountController.Instance.AddToCount(30);
        // The first Hit freezes the body, keeps its collider, frees its constraints and sets DEAD;
        // the second is ignored, so the 30 points are credited once, not twice.
        Play.Normal.Hit(new Vector3(0, 0, 100));
        Assert.True(Play.BallBody.isKinematic);
        Assert.True(Play.Normal.PlayerCollider.enabled);
        Assert.Equal(RigidbodyConstraints.None, Play.Normal.PlayerRigidBody.constraints);
        Assert.Equal("DEAD", Play.Normal.PlayerAnimator.trigger);
        Play.Normal.Hit(new Vector3(0, 0, 100));
        Simulation.Run(3);

        Assert.Equal(30, Game.Data.CoinCount);
        Assert.True(Play.Normal.PlayerTransform.position.y > Scenes.HillY(Play.Normal.PlayerTransform.position.z));
    }

    [Fact]
    public void AdCountersShowTheInterstitialEveryFourthCallAndTheRewardAfterFive()
    {
        Game.Start();
        var results = new List<ShowResult>();
        // Eight ShowVideo calls report 2 on every fourth call and 0 on the others; by then the
        // rewarded ad is available, and showing it ends that availability with Finished.
        CoreController.Instance.EventManager.AddListener<AdCompleteEvent>(e => { results.Add(e.result); return false; });
        AdController ads = AdController.Instance;

        for (int i = 0; i < 8; i++) ads.ShowVideo();
        Assert.Equal(new[] { 0, 0, 0, 2, 0, 0, 0, 2 }, results.Select(r => (int)r));
        Assert.True(ads.IsRewardedAdAvailable());
        ads.ShowRewardedVideo();
        Assert.False(ads.IsRewardedAdAvailable());
        Assert.Equal(ShowResult.Finished, results.Last());
    }

    [Fact]
    public void APurchasedGameSkipsTheInterstitial()
    {
        Game.Start();
        // With the game purchased and the tutorial marked seen, going to Play2 must raise no ad
        // event and still load exactly one GameController.
        Game.Data.IsPurchased = true;
        Game.Data.NumTutorialViews = 3;
        int events = 0;
        CoreController.Instance.EventManager.AddListener<AdCompleteEvent>(e => { events++; return false; });

        Game.Do("tap OnPlay2Click");
        Simulation.Run(3);

        Assert.Equal(0, events);
        Assert.NotNull(GameController.Instance);
        Assert.Single(Object.FindObjectsOfType<GameController>());
    }

    [Fact]
    public void ThePurchaseCheckStaysLockedWhileUnpaidAndUnlocksOnlyWhenOwned()
    {
        Game.Start();
        int unlocks = 0;
        CoreController.Instance.EventManager.AddListener<IAPUnlockEvent>(e => { unlocks++; return false; });

        new CheckPurchaseAndroidCommand().Execute();
        Assert.False(Game.Data.IsPurchased);
        Assert.Equal(0, unlocks);

        // The finally block unmarks ownership so that later facts see the product as unowned.
        GoogleIAB.MarkOwned("com.sellevia.angryfootballer", true);
        try
        {
            new CheckPurchaseAndroidCommand().Execute();
        }
        finally
        {
            GoogleIAB.MarkOwned("com.sellevia.angryfootballer", false);
        }
        Assert.True(Game.Data.IsPurchased);
        Assert.Equal(1, unlocks);

        // Once the purchase is owned, no avatar item shows its locked panel.
        Game.Do("tap OnAvatarClick");
        Simulation.Run(3);
        Assert.All(Object.FindObjectsOfType<AvatarSelectItemController>(), item => Assert.False(item.LockedPanel.activeSelf));
    }

    [Fact]
    public void PedestriansScoreTenfoldFromAKickedBallAndNothingFromAReferee()
    {
        Game.Start();
        Game.Play();
        Play.BallBody.isKinematic = true;
        CharacterSpawnController spawner = CharacterSpawnController.Instance;
        spawner.CancelInvoke("SpawnCharacters");
        Vector3 place = Play.Ground(200, 300);

        // A kicked ball resting on the cop is enough for one step to knock the cop over for 100,
        // ten times the usual 10.
        GameObject kicked = Play.Place(spawner.CharacterPoolBall, place + new Vector3(0, 4, 0));
        kicked.GetComponent<SoccerBallController>().isHit = true;
        GameObject first = Play.Place(spawner.CharacterPoolCop, place);
        Simulation.Step();
        Assert.True(first.GetComponent<PedestrianController>().isHit);
        Assert.Equal(100, CountController.Instance.count);

        // The 1.1-second wait lets the combo lapse before the next hit.
        Simulation.Run(1.1f);
        GameObject second = Play.Place(spawner.CharacterPoolCop, place + new Vector3(100, 0, 0));
        // A moving referee knocks the second cop over but adds nothing, so the count stays at 100
        // and the speech reads "+0".
        GameObject referee = Play.Place(spawner.CharacterPoolReferee, place + new Vector3(100, 0, 0));
        referee.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 1);
        Simulation.Step();
        Assert.True(second.GetComponent<PedestrianController>().isHit);
        Assert.Equal(100, CountController.Instance.count);
        Assert.Equal("+0", SpeechDisplay.Instance.CountText.text);
    }

    [Fact]
    public void TheBallKicksSoccerBallsThatKnockRefereesOverAsDoesARefereeLine()
    {
        Game.Start();
        Game.Play();
        CharacterSpawnController spawner = CharacterSpawnController.Instance;
        spawner.CancelInvoke("SpawnCharacters");
        Simulation.Run(10);
        // The rolling ball must kick this soccer ball within 2 seconds, sending it forward faster
        // than 10.
        GameObject soccerBall = Play.Place(spawner.CharacterPoolBall, Play.Ground(Play.Ball.position.x, Play.Ball.position.z + 30) + new Vector3(0, 4, 0));
        Assert.True(Play.RunUntil(() => soccerBall.GetComponent<SoccerBallController>().isHit, 2));
        Simulation.Step();
        Assert.True(soccerBall.GetComponent<Rigidbody>().velocity.z > 10);

        // The spot is 300 to the side, away from the rolling ball, so only the kicked ball can
        // reach the referee there.
        Vector3 aside = Play.Ground(300, Play.Ball.position.z + 300);
        GameObject referee = Play.Place(spawner.CharacterPoolReferee, aside);
        GameObject kicked = Play.Place(spawner.CharacterPoolBall, aside + new Vector3(0, 4, 0));
        kicked.GetComponent<SoccerBallController>().isHit = true;
        int count = CountController.Instance.count;
        Simulation.Step();
        Assert.True(referee.GetComponent<RefereeController>().isHit);
        Assert.Equal(count + 100, CountController.Instance.count);

        GameObject referee2 = Play.Place(spawner.CharacterPoolReferee2, aside + new Vector3(100, 0, 0));
        // A bare collider tagged RefereeLine is enough to knock the second referee over, and it
        // scores nothing.
        var line = new GameObject("LineReferee");
        line.tag = "RefereeLine";
        line.transform.position = referee2.transform.position;
        line.AddComponent<BoxCollider>().size = new Vector3(8, 18, 8);
        Simulation.Step();
        Assert.True(referee2.GetComponent<RefereeController2>().isHit);
        Assert.Equal(count + 100, CountController.Instance.count);
    }

    [Fact]
    public void SecondRefereeRunsAtTheBallsLeadPointAndIsRecycledWhenLeftBehind()
    {
        Game.Start();
        Game.Play();
        CharacterSpawnController spawner = CharacterSpawnController.Instance;
        spawner.CancelInvoke("SpawnCharacters");
        Simulation.Run(10);
        // Placed 200 aside and 400 ahead, this referee covers 95 to 105 units in half a second,
        // closes on the ball by more than 50, and shows a trail lasting 2.
        GameObject referee = Play.Place(spawner.CharacterPoolReferee2, Play.Ground(Play.Ball.position.x + 200, Play.Ball.position.z + 400));
        float distance = (referee.transform.position - Play.Ball.position).magnitude;
        Vector3 start = referee.transform.position;

        Simulation.Run(0.5f);
        Assert.InRange((referee.transform.position - start).magnitude, 95, 105);
        Assert.True((referee.transform.position - Play.Ball.position).magnitude < distance - 50);
        Assert.Equal(2, referee.GetComponent<RefereeController2>().Trail.time);

        // Frozen 300 behind the ball, it loses its trail within 1.1 seconds and is deactivated
        // within 5 more.
        referee.transform.position = Play.Ground(Play.Ball.position.x + 500, Play.Ball.position.z - 300);
        referee.GetComponent<Rigidbody>().isKinematic = true;
        Simulation.Run(1.1f);
        Assert.Equal(0, referee.GetComponent<RefereeController2>().Trail.time);
        Simulation.Run(5);
        Assert.False(referee.activeSelf);
    }
}
