/*
 * Drives whole runs of the game through the Game and Play helpers. Each fact starts a fresh world,
 * enters Play2 with or without the tutorial, and advances simulated time with Simulation.Run, Step
 * or Play.RunUntil. Input is injected with Game.Do, and results are read off the live singletons.
 * Characters are usually taken from their pools with Play.Place, so they stand exactly where a
 * check needs them instead of waiting for the spawner. Because GameTest captures Console.Error, a
 * fact also fails when the run printed an exception, even one that made no assertion.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PlayTests : GameTest
{
    /// <summary>
    /// Counts only a non-null clip whose name begins with the prefix, so a pool source that has
    /// never been given a clip reads as not played rather than throwing.
    /// </summary>
    private static bool Played(AudioClip clip, string prefix)
    {
        return clip != null && clip.name.StartsWith(prefix);
    }

    [Fact]
    public void PlaySetUpPutsTheAvatarUnderTheRiderChoosesTheControllerAndColoursTheTrail()
    {
        Game.Start();
        Game.Play(tutorial: true);
        GameController game = GameController.Instance;
        // Single throws unless the avatar parent holds exactly one child, so this also checks that
        // set-up does not stack avatars; that child's name with "Avatar/" prefixed must match the
        // stored ResourcePath.
        Assert.Equal(Game.Data.CurrentAvatar.ResourcePath, "Avatar/" + game.PlayerControllerNormal.AvatarParent.children.Single().name);
        Assert.True(game.PlayerControllerTutorial.enabled);
        Assert.False(game.PlayerControllerNormal.enabled);
        // The material colour is cast to Color32 so it is compared at byte precision with the
        // avatar's trail colour.
        Assert.Equal(Game.Data.CurrentAvatar.trailColor, (Color32)game.PlayerTrailMaterial.GetColor("_TintColor"));

        // A second Game.Start resets the simulation, and Play() with its default sets
        // NumTutorialViews to 3, which must select the normal controller instead of the tutorial
        // one.
        Game.Start();
        Game.Play();
        Assert.True(GameController.Instance.PlayerControllerNormal.enabled);
        Assert.False(GameController.Instance.PlayerControllerTutorial.enabled);
    }

    [Fact]
    public void TutorialFreezesTheBallUntilTheHintIsFollowedThenHandsOverAtZ700()
    {
        Game.Start();
        Game.Play(tutorial: true);
        PlayerController_Tutorial tutorial = GameController.Instance.PlayerControllerTutorial;
        var hints = new List<string>();
        bool held = false;

        // Each frame, the first active hint is recorded when it differs from the last one seen. A
        // touch is held while a walk hint shows and released when the fly hint appears, and the
        // loop stops once the normal controller takes over, within 90 simulated seconds.
        bool handedOver = Play.RunUntil(() =>
        {
            GameObject hint = new[] { tutorial.Tutorial_Walk_1, tutorial.Tutorial_Walk_2, tutorial.Tutorial_Fly_1 }.FirstOrDefault(h => h.activeSelf);
            if (hint != null && (hints.Count == 0 || hints.Last() != hint.name)) hints.Add(hint.name);
            if (hint != null && hint != tutorial.Tutorial_Fly_1 && !held) { Game.Do("touch 100"); held = true; }
            if (hint == tutorial.Tutorial_Fly_1 && held) { Game.Do("release"); held = false; }
            return Play.Normal.enabled;
        }, 90);

        Assert.True(handedOver);
        // The tutorial has to cycle walk and fly twice before showing the second walk hint, so a
        // skipped or repeated stage changes this list.
        Assert.Equal(new[] { "Tutorial_Walk_1", "Tutorial_Fly_1", "Tutorial_Walk_1", "Tutorial_Fly_1", "Tutorial_Walk_2" }, hints);
        Assert.True(Play.Ball.position.z >= 700);
        Assert.False(tutorial.enabled);
        // On the fresh save folder, one finished tutorial leaves the view counter at 1.
        Assert.Equal(1, Game.Data.NumTutorialViews);
        // PlayerController.Instance only points at the normal controller one frame after the
        // handover.
        Simulation.Step();
        Assert.Same(Play.Normal, PlayerController.Instance);
    }

    [Fact]
    public void RideSteersByDragKeepingItsSpeedPressesDownWhenFlyingAndSetsWindFootstepsAndTriggers()
    {
        Game.Start();
        Game.Play();
        // Fifteen seconds of riding give the wind and footstep sounds time to start.
        Simulation.Run(15);
        Assert.True(AudioManager.Instance.WindSource.volume > 0);
        Assert.Contains(AudioManager.Instance.AudioSourcePool, s => Played(s.clip, "FootStep"));

        float speed = Play.BallBody.velocity.magnitude;
        // The step between touch and drag makes the drag read as a move of a held touch; dragging
        // 200 to the right must turn the ball sideways without losing the speed recorded before.
        Game.Do("touch 100");
        Simulation.Step();
        Game.Do("drag 300");
        Simulation.Run(10);
        Assert.True(Play.BallBody.velocity.x > 5);
        Assert.True(Play.BallBody.velocity.magnitude >= speed);
        Assert.True(Play.BallBody.velocity.z > 50);

        // Lifting the ball 60 units leaves it airborne, so the animator switches to FLY; while the
        // touch is still held, the ball is pressed downward faster than 20 per second.
        Play.Ball.position += new Vector3(0, 60, 0);
        Simulation.Run(0.5f);
        Assert.Equal("FLY", Play.Normal.PlayerAnimator.trigger);
        Assert.True(Play.BallBody.velocity.y < -20);
        Game.Do("release");
        Assert.True(Play.RunUntil(() => Play.Normal.PlayerAnimator.trigger == "WALK", 5));

        // A touch the phone cancels ends the steering as a release does.
        Game.Do("touch 100");
        // No assertion follows: the cancelled touch only has to pass without an exception being
        // printed, which GameTest checks on dispose.
        Simulation.Step();
        Input.Cancel();
        Simulation.Run(0.1f);
    }

    [Fact]
    public void TerrainGrowsAheadOfTheBallAndRecyclesTilesLeftBehind()
    {
        Game.Start();
        Game.Play();
        // After 28 seconds, some finish line must already lie ahead of the ball.
        Simulation.Run(28);
        Assert.Contains(Object.FindObjectsOfType<FinishLine>(), line => line.transform.position.z > Play.Ball.position.z);
        Simulation.Run(14);
        List<TerrainController> tiles = TerrainManager.Instance.TerrainCollection;
        float z = Play.Ball.position.z;
        // At 42 seconds the ball is past z 2655; a tile must exist more than 451 beyond it, and
        // the start tile must have been recycled while the collection stays between 6 and 9 tiles.
        Assert.True(z > 2655);
        Assert.Contains(tiles, t => t.TerrainTransform.position.z > z + 451);
        Assert.DoesNotContain(tiles, t => t.IsStartTerrain);
        Assert.InRange(tiles.Count, 6, 9);
    }

    [Fact]
    public void CharactersSpawnAheadOnTheTerrainOnceTheBallMovesOn()
    {
        Game.Start();
        Game.Play();
        Simulation.Run(15);
        PedestrianController[] pedestrians = Object.FindObjectsOfType<PedestrianController>();
        Assert.NotEmpty(pedestrians);
        foreach (PedestrianController pedestrian in pedestrians)
        {
            // Each spawned pedestrian stands on the hill surface within 0.01 and ahead of the
            // ball.
            Assert.Equal(Scenes.HillY(pedestrian.transform.position.z), pedestrian.transform.position.y, 0.01f);
            Assert.True(pedestrian.transform.position.z > Play.Ball.position.z);
        }
    }

    [Fact]
    public void APedestrianWalksAndIsSmashedByTheBallForPointsScreamCrashAndBoostThenRecycled()
    {
        Game.Start();
        Game.Play();
        Simulation.Run(15);
        // The nun is placed 60 ahead of the ball, facing 180, so one step must move it toward the
        // ball (its z falls).
        GameObject nun = Play.Place(CharacterSpawnController.Instance.CharacterPoolNun, Play.Ground(Play.Ball.position.x, Play.Ball.position.z + 60), 180);
        var pedestrian = nun.GetComponent<PedestrianController>();
        float z = nun.transform.position.z;
        Simulation.Step();
        Assert.True(nun.transform.position.z < z);
        int count = CountController.Instance.count;

        // Within 3 seconds the ball must reach it; a single hit is worth 10 points and one boost,
        // and it starts a scream, a crash one-shot and the DEAD trigger.
        Assert.True(Play.RunUntil(() => pedestrian.isHit, 3));
        Assert.Equal(count + 10, CountController.Instance.count);
        Assert.Equal(1, Play.Normal.boostCount);
        Assert.Contains(AudioManager.Instance.AudioSourcePool, s => Played(s.clip, "PedestrianCry") && s.isPlaying);
        Assert.True(Played(AudioManager.Instance.OneShotSource.lastOneShot, "Collision"));
        Assert.Equal("DEAD", pedestrian.pedestrianAnimator.trigger);
        Simulation.Run(0.1f);
        // A tenth of a second later, the hit walker is above the ground, thrown by the impact.
        Assert.True(nun.transform.position.y > Scenes.HillY(nun.transform.position.z));

        // After 4.1 more seconds, the hit walker has been deactivated and returned to its pool.
        Simulation.Run(4.1f);
        Assert.False(nun.activeSelf);

        // A hit walker left 200 behind is recycled at once; its pending recycle spares it once reused.
        Play.BallBody.isKinematic = true;
        GameObjectPool pool = CharacterSpawnController.Instance.CharacterPoolNun;
        // With the ball frozen, this walker sits 300 behind it and is hit at once, so it should be
        // recycled for being left behind rather than on the hit timer.
        Play.Place(pool, Play.Ground(Play.Ball.position.x, Play.Ball.position.z - 300)).GetComponent<PedestrianController>().Hit(Vector3.zero, 0);
        Simulation.Run(1.1f);
        Assert.False(nun.activeSelf);
        // The pool hands back the same nun object, which lets the next check see whether the
        // recycle scheduled by the earlier hit still fires.
        Assert.Same(nun, Play.Place(pool, Play.Ground(Play.Ball.position.x, Play.Ball.position.z + 100), 90));
        // By now 4.6 seconds have passed since the hit, past the 4.1 that recycled the first
        // walker, yet the reused nun must still be active and collidable.
        Simulation.Run(3.5f);
        Assert.True(nun.activeSelf && pedestrian.boxCollider.enabled);
    }

    [Fact]
    public void ScoreCombosQuickHitsAddsTimeBonusesPreviewsTheBestAndShowsTheTotal()
    {
        Game.Start();
        // The stored best of 50 and 100 coins let the check tell the live best and total display
        // apart from the saved values.
        Game.Data.BestScore = 50;
        Game.Data.CoinCount = 100;
        Game.Play();
        CountController score = CountController.Instance;
        SpeechDisplay speech = SpeechDisplay.Instance;

        // Three hits half a second apart are scored 10, 20 and 30, giving 60 and "combo x 2" for
        // the two follow-up hits.
        score.AddToCount(10);
        Simulation.Run(0.5f);
        score.AddToCount(10);
        Simulation.Run(0.5f);
        score.AddToCount(10);
        Assert.Equal(60, score.count);
        Assert.Equal("smash combo x 2", speech.TitleText.text);
        Assert.Equal("+10+20+30", speech.CountText.text);
        Assert.Equal("SHOW", speech.SpeechAnimator.trigger);
        // The best label already shows 60 and the total shows 100 coins plus 60, while the saved
        // BestScore stays 50 until the run ends.
        Assert.Equal("60", score.bestText.text);
        Assert.Equal("160", score.totalText.text);
        Assert.Equal(50, Game.Data.BestScore);

        // The 12-point bonus brings the count to 72; after a pause of 1.1 seconds the combo has
        // lapsed, so the next hit is a plain "smash" for 10, giving 82.
        score.AddTimeBonus(12);
        Assert.Equal("time bonus", speech.TitleText.text);
        Simulation.Run(1.1f);
        score.AddToCount(10);
        Assert.Equal("smash", speech.TitleText.text);
        Assert.Equal(82, score.count);
    }

    [Fact]
    public void ARefereeWhistlesAtTheWalkingPlayerChasesAndEndsTheRunOnContact()
    {
        Game.Start();
        Game.Play();
        // The ball has ridden for 13 seconds before the referee is placed 95 ahead; the whistle
        // and the chase must start within the next 1.2 seconds.
        Simulation.Run(13);
        GameObject referee = Play.Place(CharacterSpawnController.Instance.CharacterPoolReferee, Play.Ground(Play.Ball.position.x, Play.Ball.position.z + 95));
        Simulation.Run(0.2f);
        Assert.Same(AudioManager.Instance.Whistle, AudioManager.Instance.OneShotSource.lastOneShot);
        float z = referee.transform.position.z;
        Simulation.Run(1);
        Assert.NotEqual(z, referee.transform.position.z);

        // The referee ends the run by reaching the player without being knocked over itself.
        Assert.True(Play.RunUntil(() => Play.Normal.isHit, 5));
        Assert.False(referee.GetComponent<RefereeController>().isHit);

        // Recycled once left behind, the referee comes back calm and waits for the player again.
        referee.transform.position = Play.Ball.position - new Vector3(0, 0, 300);
        Simulation.Run(1.1f);
        Assert.False(referee.activeSelf);
        Assert.Same(referee, Play.Place(CharacterSpawnController.Instance.CharacterPoolReferee, Play.Ground(Play.Ball.position.x, Play.Ball.position.z + 150)));
        z = referee.transform.position.z;
        // Placed again 150 ahead, the reused referee must stay put for 1.5 seconds instead of
        // carrying on the chase.
        Simulation.Run(1.5f);
        Assert.Equal(z, referee.transform.position.z);
    }

    [Fact]
    public void PassingAFinishLineGivesTheTimeBonusRaisesTheDifficultyRestartsTheCountdownAndTints()
    {
        Game.Start();
        Game.Play();
        // Cancelling the spawner's repeating invoke keeps characters from scoring or ending the
        // run during the minute this test waits.
        CharacterSpawnController.Instance.CancelInvoke("SpawnCharacters");
        Color32 terrain = WorldTintController.Instance.TerrainMaterial.color;
        // The first finish line moves the spawner to the 1.25 settings and restarts the countdown
        // at 1:00, but adds no points.
        Assert.True(Play.RunUntil(() => CharacterSpawnController.Instance.TimePerSecond == 1.25f, 60));
        Assert.Equal("1:00", EndGameController.Instance.CountdownText.text);
        Assert.Equal(0, CountController.Instance.count);
        // Three seconds after that, the terrain tint must have changed.
        Simulation.Run(3);
        Assert.NotEqual(terrain, (Color32)WorldTintController.Instance.TerrainMaterial.color);

        GameObject line = TerrainManager.Instance.FinishLinePool.Remove();
        // The pooled finish line is placed 80 ahead and 60 above the ball so that the ball crosses
        // it; the count window allows for where the frame falls.
        line.transform.position = Play.Ball.position + new Vector3(0, 60, 80);
        Assert.True(Play.RunUntil(() => EndGameController.Instance.CountdownText.text == "1:00", 3));
        Assert.InRange(CountController.Instance.count, 56, 58);
        Assert.Equal("time bonus", SpeechDisplay.Instance.TitleText.text);
    }

    [Fact]
    public void CountdownStepsBeepsFromTenAndBuzzesTheRunToAnEndAtZero()
    {
        Game.Start();
        Game.Play();
        // Freezing the ball keeps anything other than the countdown from ending the run.
        Play.BallBody.isKinematic = true;
        EndGameController countdown = EndGameController.Instance;
        countdown.OnFinishLinePassed();
        Assert.Equal("1:00", countdown.CountdownText.text);

        Simulation.Run(1.3f);
        Assert.Equal("0:59", countdown.CountdownText.text);
        // Down to 0:11, no beep has yet replaced the TimerFinish one-shot; the first beep plays at
        // 0:10.
        Assert.True(Play.RunUntil(() => countdown.CountdownText.text == "0:11", 62));
        Assert.Same(AudioManager.Instance.TimerFinish, AudioManager.Instance.OneShotSource.lastOneShot);
        Assert.True(Play.RunUntil(() => countdown.CountdownText.text == "0:10", 1.3f));
        Assert.Same(AudioManager.Instance.TimerBeep, AudioManager.Instance.OneShotSource.lastOneShot);
        // At 0:00 the countdown ends the run through the player's hit and plays the buzz.
        Assert.True(Play.RunUntil(() => Play.Normal.isHit, 13));
        Assert.Equal("0:00", countdown.CountdownText.text);
        Assert.Same(AudioManager.Instance.TimerBuzz, AudioManager.Instance.OneShotSource.lastOneShot);
    }

    [Fact]
    public void EndOfRunCreditsTheCashSavesTheBestReportsTheScoreAndOffersPlayHomeAndLeaderboard()
    {
        Game.Start();
        // Clearing the reported scores makes Single below prove that exactly one score was
        // reported.
        Social.scores.Clear();
        Game.Data.CoinCount = 100;
        Game.Data.BestScore = 5;
        Game.Play();
        CountController.Instance.AddToCount(20);
        Play.Normal.Hit(Vector3.zero);
        // The end panel stays hidden 1.9 seconds after the hit and shows by 2.1 seconds.
        Simulation.Run(1.9f);
        EndGamePanel panel = GameController.Instance.EndGamePanelInstance;
        Assert.False(panel.DisplayPanel.activeSelf);
        Simulation.Run(0.2f);

        Assert.True(panel.DisplayPanel.activeSelf);
        // The 20 points are credited as cash on top of 100 coins, replace the best of 5, and are
        // the one reported score; no reward panel is offered.
        Assert.Equal("+ 20 Smash Cash!", panel.CountText.text);
        Assert.Equal(120, Game.Data.CoinCount);
        Assert.Equal(20, Game.Data.BestScore);
        Assert.Equal(20, Social.scores.Values.Single());
        Assert.True(panel.PanelNoReward.activeSelf);
        Assert.False(panel.PanelReward.activeSelf);

        // Tapping the leaderboard must not block Play, which builds a new, hidden end panel; Home
        // then returns to exactly one splash.
        Game.Do("tap OnLeaderboardClick");
        Game.Do("tap OnPlayClick");
        Simulation.Run(3);
        Assert.NotSame(panel, GameController.Instance.EndGamePanelInstance);
        Assert.False(GameController.Instance.EndGamePanelInstance.DisplayPanel.activeSelf);
        Game.Do("tap OnHomeClick");
        Simulation.Run(3);
        Assert.Single(Object.FindObjectsOfType<SplashController>());
    }

    [Fact]
    public void AudioPoolPlaysScreamsAndFootstepsWithPitchCrashesAsOneShotsAndMutesFootsteps()
    {
        Game.Start();
        AudioManager audio = AudioManager.Instance;
        // Screams and footsteps take sources from a pool of ten, while crashes go through the
        // one-shot source.
        Assert.Equal(10, audio.AudioSourcePool.Length);

        audio.PlayScream();
        AudioSource scream = audio.AudioSourcePool.Single(s => s.isPlaying);
        Assert.True(Played(scream.clip, "PedestrianCry"));
        Assert.Equal(0.3f, scream.volume);
        audio.PlayFootStep();
        AudioSource step = audio.AudioSourcePool.Single(s => s.isPlaying && s != scream);
        Assert.True(Played(step.clip, "FootStep"));
        // Footsteps play at a pitch between 4 and 5, while the scream plays at volume 0.3.
        Assert.InRange(step.pitch, 4, 5);
        audio.PlayCollision();
        Assert.True(Played(audio.OneShotSource.lastOneShot, "Collision"));

        // After a second has passed and SFX are muted, a footstep must start no source, and a
        // scream request leaves every source at volume 0.
        Simulation.Run(1);
        Game.Data.IsSFXMute = true;
        audio.SetSFXVolume(true);
        audio.PlayFootStep();
        Assert.DoesNotContain(audio.AudioSourcePool, s => s.isPlaying);
        audio.PlayScream();
        Assert.All(audio.AudioSourcePool, s => Assert.Equal(0, s.volume));
    }

    [Fact]
    public void LooksFollowTheBallShiftTheBackgroundMoveCloudsTrailBoostsBlendTintsAndSpeak()
    {
        Game.Start();
        SplashSpeechController bubble = Object.FindObjectsOfType<SplashSpeechController>()[0];
        // Within 12.5 seconds, the splash bubble must show some non-empty speech.
        Simulation.Run(12.5f);
        Assert.NotEqual("", bubble.speechText.text);
        Assert.Equal("SHOW", bubble.speechAnimator.trigger);

        Game.Play();
        Transform cloud = GameObject.Find("Cloud").transform;
        float cloudX = cloud.position.x;
        // Two boosts lengthen the trail and the particle lifetime past 0.3, which is checked after
        // 5 seconds of riding along with the camera, background, cloud and shadow.
        Play.Normal.Boost();
        Play.Normal.Boost();
        Simulation.Run(5);
        Assert.True(Camera.main.transform.position.z > -59);
        Assert.True(GameObject.Find("Background").transform.localPosition.y > 0);
        Assert.True(cloud.position.x > cloudX);
        // The shadow sits exactly 25 above the ball, so any offset or lag fails this equality.
        Assert.Equal(Play.Ball.position + new Vector3(0, 25, 0), GameObject.Find("Shadow").transform.position);
        Assert.True(Play.Ball.GetComponent<TrailRenderer>().time > 0.3f);
        Assert.True(Play.Ball.gameObject.GetComponentInChildren<ParticleSystem>().startLifetime > 0.3f);

        WorldTintController tint = WorldTintController.Instance;
        Color32 clouds = tint.CloudMaterial.color;
        // After a new tint scheme and one second of blending, the cloud colour has changed and the
        // skybox rotation lies between 300 and 359.
        tint.ChangeTintScheme();
        Simulation.Run(1);
        Assert.NotEqual(clouds, (Color32)tint.CloudMaterial.color);
        Assert.InRange(tint.SkyboxMaterial.floats["_Rotation"], 300, 359);
    }

    [Fact]
    public void ARefereeLineSpreadsItsRefereesOnTheTerrainAndStopsThePlayer()
    {
        Game.Start();
        Game.Play();
        Simulation.Run(13);
        // The line is built while inactive and only activated once all nine referees are in
        // Referees, so the controller starts with its array filled.
        var line = new GameObject("RefereeLine");
        line.SetActive(false);
        var controller = line.AddComponent<RefereeLineController>();
        controller.Referees = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            GameObject referee = controller.Referees[i] = new GameObject("LineReferee");
            referee.tag = "RefereeLine";
            referee.transform.SetParent(line.transform, false);
            // Each referee gets a kinematic body and an 8 by 18 by 8 box raised 9, so it stands on
            // its base and can stop the ball.
            referee.AddComponent<Rigidbody>().isKinematic = true;
            BoxCollider box = referee.AddComponent<BoxCollider>();
            box.size = new Vector3(8, 18, 8);
            box.center = new Vector3(0, 9, 0);
            referee.AddComponent<RefereeLineCharacterController>().RefereeAnimator = referee.AddComponent<Animator>();
        }
        line.SetActive(true);

        Vector3 ahead = Play.Ball.position + new Vector3(0, 100, 100);
        // SetPosition spreads the nine referees at x from -60 to 60 in steps of 15, each placed on
        // the hill at the target's z; the first one is set to WALK.
        controller.SetPosition(ahead);
        Assert.Equal(new[] { -60f, -45, -30, -15, 0, 15, 30, 45, 60 }, controller.Referees.Select(r => r.transform.position.x));
        Assert.All(controller.Referees, r => Assert.True((Play.Ground(r.transform.position.x, ahead.z) - r.transform.position).magnitude < 0.01f));
        Assert.Equal("WALK", controller.Referees[0].GetComponent<Animator>().trigger);

        Assert.True(Play.RunUntil(() => Play.Normal.isHit, 3));
    }

    [Fact]
    public void TheEndPanelAnimationEventPlaysACrash()
    {
        Game.Start();
        Game.Play();
        Play.Normal.Hit(Vector3.zero);
        Simulation.Run(2.1f);
        // Clearing the last one-shot ensures the Collision clip checked below comes from the
        // tapped animation event.
        AudioManager.Instance.OneShotSource.lastOneShot = null;

        Game.Do("tap PlayHitAudio");

        Assert.True(Played(AudioManager.Instance.OneShotSource.lastOneShot, "Collision"));
    }
}
