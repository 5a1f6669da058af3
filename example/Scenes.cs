// The scenes and prefabs that Unity's editor would hold, built in code: each under an inactive root,
// with the fields its scripts use wired as the inspector would, then activated. Art and sound are
// blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public static class Scenes
{
    /// <summary>The hill drops 328.3 for every 902 ahead, 20 degrees: each tile is a slab turned by that.</summary>
    public static readonly Vector3 TerrainSize = new Vector3(960f, -328.3f, 902f);
    /// <summary>
    /// Used as the ball's collider radius and to lift its centre that far above the hill surface.
    /// </summary>
    public const float BallRadius = 8f;
    /// <summary>
    /// The first start tile sits at this z, so HillY gives 0 there and falls 328.3 over each 902
    /// further on.
    /// </summary>
    public const float StartTileZ = 400f;

    /// <summary>The hill's height at z, on the start tile's slope.</summary>
    public static float HillY(float z) { return (z - StartTileZ) * TerrainSize.y / TerrainSize.z; }

    /// <summary>
    /// Built once in Register and read later by the scene builders, so Register must run before
    /// AvatarSelect is built.
    /// </summary>
    private static GameObject itemPrefab, renderPrefab, confirmationPrefab;

    /// <summary>
    /// Scenes are only registered here; each builder runs when Simulation loads that name. Program
    /// calls this before LoadScene("Main").
    /// </summary>
    public static void Register()
    {
        Simulation.RegisterScene("Main", BuildMain);
        Simulation.RegisterScene("Splash", BuildSplash);
        Simulation.RegisterScene("Loading", BuildLoading);
        Simulation.RegisterScene("Settings", BuildSettings);
        Simulation.RegisterScene("AvatarSelect", BuildAvatarSelect);
        Simulation.RegisterScene("Play2", BuildPlay2);

        foreach (PlayerAvatarVO avatar in AvatarList.Avatars)
        {
            PlayerAvatarVO vo = avatar;
            // The prefab's factory is AvatarModel, which cuts "Avatar/".Length (seven) characters
            // off the path to name the root, so "Avatar/X" gives a model named "X".
            Simulation.RegisterPrefab(vo.ResourcePath, Simulation.Prefab(vo.ResourcePath, () => AvatarModel(vo)));
        }
        Simulation.RegisterPrefab("UI/IAPTeaser", Simulation.Prefab("IAPTeaser", () =>
        {
            GameObject root = Root("IAPTeaser");
            root.AddComponent<IAPTeaser>();
            Label("TeaserText", root, "Unlock every avatar and play without ads");
            return root;
        }));
        Simulation.RegisterPrefab("UI/IAPDisplay", Simulation.Prefab("IAPDisplay", () =>
        {
            GameObject root = Root("IAPDisplay");
            IAPDisplay display = root.AddComponent<IAPDisplay>();
            display.LoadingAnimation = Child("LoadingAnimation", root);
            display.OKButton = Child("OKButton", root);
            display.DisplayText = Label("DisplayText", root, "");
            return root;
        }));
        Simulation.RegisterPrefab("UI/LoadingFade", Simulation.Prefab("LoadingFade", () =>
        {
            GameObject root = Root("LoadingFade");
            // Alpha 0 makes the fade start fully see-through black.
            Add<Image>(root, "FadeImage").color = new Color(0, 0, 0, 0);
            return root;
        }));

        renderPrefab = Simulation.Prefab("AvatarRender", () => AvatarRender(Root("AvatarRender")).gameObject);
        // Assigned before itemPrefab, whose factory reads confirmationPrefab and renderPrefab when
        // it runs and would otherwise wire null.
        confirmationPrefab = Simulation.Prefab("ConfirmationPanel", () =>
        {
            GameObject root = Root("ConfirmationPanel");
            root.AddComponent<ConfirmationPrompt>().ConfirmationText = Label("ConfirmationText", root, "");
            return root;
        });
        itemPrefab = Simulation.Prefab("AvatarSelectItem", () =>
        {
            GameObject root = Root("AvatarSelectItem");
            AvatarSelectItemController item = root.AddComponent<AvatarSelectItemController>();
            item.AvatarImage = Add<RawImage>(root, "AvatarImage");
            item.AvatarNameText = Label("AvatarName", root, "");
            item.SelectImage = Add<Image>(root, "SelectImage");
            item.ItemLayout = root.AddComponent<LayoutElement>();
            item.LockedPanel = Child("LockedPanel", root);
            item.CostText = Label("CostText", item.LockedPanel, "");
            // The item gets the confirmation prefab itself, not an instance; the end-game panel in
            // Play2 wires a plain inactive child instead.
            item.ConfirmationPanel = confirmationPrefab;
            item.AvatarRenderPrefab = renderPrefab;
            return root;
        });
    }

    /// <summary>
    /// Starts inactive so that, in Unity, no component added below gets Awake or OnEnable until the
    /// caller activates the root with every field already wired.
    /// </summary>
    private static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the new object's local position at zero under
    /// its parent. An active child under an inactive root still stays hidden until the root is
    /// activated, while one made with active false, such as CreditsPanel or the tutorial hints,
    /// stays hidden after that too.
    /// </summary>
    private static GameObject Child(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each component gets its own child object named after it, so one parent can hold several
    /// components of one type, such as the three Toggles in Settings.
    /// </summary>
    private static T Add<T>(GameObject parent, string name) where T : Component, new()
    {
        return Child(name, parent).AddComponent<T>();
    }

    private static Text Label(string name, GameObject parent, string text)
    {
        Text label = Add<Text>(parent, name);
        label.text = text;
        return label;
    }

    private static GameObject AvatarModel(PlayerAvatarVO avatar)
    {
        // Assumes ResourcePath begins with "Avatar/"; the root's name is whatever follows it.
        GameObject root = Root(avatar.ResourcePath.Substring("Avatar/".Length));
        PlayerModelController model = root.AddComponent<PlayerModelController>();
        model.PlayerModelAnimator = root.AddComponent<Animator>();
        model.PlayerModelTransform = root.transform;
        // The trail colour is copied from the avatar's data when the model is built, not looked up
        // later.
        model.TrailColor = avatar.trailColor;
        return root;
    }

    /// <summary>
    /// Shared by the standalone AvatarRender prefab and the Loading scene, so both get the same
    /// AvatarParent child, camera and transform wiring.
    /// </summary>
    private static AvatarRenderController AvatarRender(GameObject go)
    {
        AvatarRenderController render = go.AddComponent<AvatarRenderController>();
        render.AvatarParent = Child("AvatarParent", go).transform;
        render.RenderCamera = Add<Camera>(go, "RenderCamera");
        render.ThisTransform = go.transform;
        return render;
    }

    private static void BuildMain()
    {
        GameObject scene = Root("SceneParent");
        scene.AddComponent<Main>();

        GameObject managers = Root("Managers");
        // All managers share one object; AudioManager, AdController and the rest are found on
        // Managers, not on SceneParent.
        managers.AddComponent<CoreController>();
        AudioManager audio = managers.AddComponent<AudioManager>();
        // Every public AudioClip field of AudioManager gets a half-second blank clip named after
        // the field, so no sound field is left null.
        foreach (FieldInfo field in typeof(AudioManager).GetFields())
            if (field.FieldType == typeof(AudioClip)) field.SetValue(audio, new AudioClip(field.Name, 0.5f));
        audio.OneShotSource = Add<AudioSource>(managers, "OneShotSource");
        audio.WindSource = Add<AudioSource>(managers, "WindSource");
        // Wind and music are long looping clips; music also plays at 0.15 volume, while wind keeps
        // the default.
        audio.WindSource.clip = new AudioClip("Wind", 10);
        audio.WindSource.loop = true;
        audio.MusicSource = Add<AudioSource>(managers, "MusicSource");
        audio.MusicSource.clip = new AudioClip("Music", 120);
        audio.MusicSource.loop = true;
        audio.MusicSource.volume = 0.15f;
        managers.AddComponent<AdController>();
        managers.AddComponent<RoutineRunner>();
        managers.AddComponent<GooglePlayManager>();
        managers.AddComponent<SceneLoader>();

        // Managers is activated before SceneParent, so its components come alive before Main's do.
        managers.SetActive(true);
        scene.SetActive(true);
    }

    private static void BuildSplash()
    {
        GameObject root = Root("SceneParent");
        SplashController splash = root.AddComponent<SplashController>();
        splash.AvatarParent = Child("AvatarParent", root).transform;
        GameObject iap = Child("IAPButton", root);
        splash.IAPButton = iap.AddComponent<Button>();
        splash.IAPBGImage = iap.AddComponent<Image>();
        splash.IAPIconImage = Add<Image>(iap, "IAPIcon");
        Label("Title", root, "Smash the pedestrians!");
        Label("PlayButton", root, "Play");
        Label("AvatarButton", root, "Avatars");
        Label("SettingsButton", root, "Settings");
        Label("LeaderboardButton", root, "Leaderboard");
        Label("PurchaseButton", iap, "Unlock all");

        GameObject bubble = Child("SpeechBubble", root);
        // The controller sits on the root, while its text and animator sit on the SpeechBubble
        // child.
        SplashSpeechController speech = root.AddComponent<SplashSpeechController>();
        speech.speechText = Label("SpeechText", bubble, "");
        speech.speechAnimator = bubble.AddComponent<Animator>();
        root.SetActive(true);
    }

    private static void BuildLoading()
    {
        // Its root is named LoadingParent, not SceneParent, so show lists it under that name.
        GameObject root = Root("LoadingParent");
        LoadingController loading = root.AddComponent<LoadingController>();
        loading.AvatarImage = Add<RawImage>(root, "AvatarImage");
        loading.AvatarRenderer = AvatarRender(Child("AvatarRender", root));
        Label("LoadingText", root, "Loading...");
        root.SetActive(true);
    }

    private static void BuildSettings()
    {
        GameObject root = Root("SceneParent");
        SettingsController settings = root.AddComponent<SettingsController>();
        settings.MusicToggle = Add<Toggle>(root, "MusicToggle");
        settings.SFXToggle = Add<Toggle>(root, "SFXToggle");
        settings.TutorialToggle = Add<Toggle>(root, "TutorialToggle");
        Label("MusicLabel", root, "Music");
        Label("SFXLabel", root, "Sound effects");
        Label("TutorialLabel", root, "Tutorial");
        Label("CreditsButton", root, "Credits");
        // Created inactive, so credits stay hidden until something activates the panel.
        settings.CreditsPanel = Child("CreditsPanel", root, false);
        Label("CreditsText", settings.CreditsPanel, "Game design, code, art and sound: the team");
        settings.RestorePurchaseButton = Child("RestorePurchaseButton", root);
        Label("RestoreLabel", settings.RestorePurchaseButton, "Restore purchases");
        root.SetActive(true);
    }

    private static void BuildAvatarSelect()
    {
        GameObject root = Root("SceneParent");
        AvatarSelectController select = root.AddComponent<AvatarSelectController>();
        GameObject view = Child("ScrollView", root);
        select.ScrollSnap = view.AddComponent<HorizontalScrollSnap>();
        select.ScrollContent = Child("Content", view).transform;
        select.PointsText = Label("PointsText", root, "");
        // The item prefab comes from Register; the field name is spelt as the controller declares
        // it.
        select.AvatarSelectItebPrefab = itemPrefab;
        root.SetActive(true);
    }

    private static void BuildPlay2()
    {
        GameObject root = Root("SceneParent");
        GameController game = root.AddComponent<GameController>();
        game.PlayerTrailMaterial = new Material();

        GameObject ball = Child("PlayerBall", root);
        // Tagged Player so scripts that look objects up by tag can find the ball.
        ball.tag = "Player";
        // HillY(0) = (0 - 400) * -328.3 / 902 ≈ 145.59, so the ball's centre starts at y ≈ 153.59,
        // resting on the start tile's slope.
        ball.transform.position = new Vector3(0, HillY(0) + BallRadius, 0);
        Rigidbody ballBody = ball.AddComponent<Rigidbody>();
        ball.AddComponent<SphereCollider>().radius = BallRadius;
        ball.AddComponent<PlayerBallCollisionHandler>();
        TrailRenderer trail = ball.AddComponent<TrailRenderer>();

        GameObject rider = Child("Rider", root);
        // The rider hangs 7 below the ball's centre.
        rider.transform.position = ball.transform.position + new Vector3(0, -7, 0);
        Rigidbody riderBody = rider.AddComponent<Rigidbody>();
        // FreezeAll and the disabled collider keep the rider from moving or colliding on its own
        // until a controller changes them.
        riderBody.constraints = RigidbodyConstraints.FreezeAll;
        BoxCollider riderCollider = rider.AddComponent<BoxCollider>();
        riderCollider.size = new Vector3(6, 12, 6);
        riderCollider.enabled = false;
        Transform avatarParent = Child("AvatarParent", rider).transform;

        GameObject controllers = Child("PlayerControllers", root);
        PlayerController normal = controllers.AddComponent<PlayerController>();
        // Both controllers sit on one object; the array below shows PlayerController_Tutorial is a
        // PlayerController, so one loop gives both the same ball, rider and collider.
        PlayerController_Tutorial tutorial = controllers.AddComponent<PlayerController_Tutorial>();
        foreach (PlayerController controller in new PlayerController[] { normal, tutorial })
        {
            controller.PlayerBallTransform = ball.transform;
            controller.PlayerBallRigidBody = ballBody;
            controller.AvatarParent = avatarParent;
            controller.PlayerTransform = rider.transform;
            controller.PlayerRigidBody = riderBody;
            controller.PlayerCollider = riderCollider;
        }
        GameObject canvas = Child("Canvas", root);
        // Each tutorial hint starts inactive, with its own HintText label inside.
        tutorial.Tutorial_Walk_1 = Child("Tutorial_Walk_1", canvas, false);
        Label("HintText", tutorial.Tutorial_Walk_1, "Touch and hold to ride");
        tutorial.Tutorial_Fly_1 = Child("Tutorial_Fly_1", canvas, false);
        Label("HintText", tutorial.Tutorial_Fly_1, "Release to fly");
        tutorial.Tutorial_Walk_2 = Child("Tutorial_Walk_2", canvas, false);
        Label("HintText", tutorial.Tutorial_Walk_2, "Hold and drag to steer");
        game.PlayerControllerNormal = normal;
        game.PlayerControllerTutorial = tutorial;

        GameObject camera = Child("Main Camera", root);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The camera starts 80 above and 60 behind the ball: y ≈ 145.59 + 80 + 8 = 233.59, z =
        // -60.
        camera.transform.position = new Vector3(0, HillY(0) + 80 + BallRadius, -60);
        camera.AddComponent<CameraController>().Target = ball.transform;

        GameObject terrain = Child("Terrain", root);
        TerrainManager terrainManager = terrain.AddComponent<TerrainManager>();
        terrainManager.TERRAIN_SIZE = TerrainSize;
        // An empty array: tiles come from the two start tiles and Terrain_2_Pool, not from
        // prefabs.
        terrainManager.TerrainPrefab = new GameObject[0];
        // The second start tile is one full tile on, at (0, -328.3, 1302); HillY(1302) is also
        // -328.3, so both tiles lie on one slope.
        terrainManager.TerrainCollection = new List<TerrainController>
        {
            Tile(terrain, new Vector3(0, 0, StartTileZ), true),
            Tile(terrain, new Vector3(0, TerrainSize.y, StartTileZ + TerrainSize.z), true)
        };
        // Twelve spare tiles are built at the origin and left inactive by the pool until taken
        // out.
        terrainManager.Terrain_2_Pool = Pool(terrain, "Terrain_2_Pool", 12, parent => Tile(parent, Vector3.zero, false).gameObject);
        terrainManager.FinishLinePool = Pool(terrain, "FinishLinePool", 3, parent =>
        {
            GameObject line = Child("FinishLine", parent);
            line.AddComponent<FinishLine>();
            return line;
        });

        CharacterSpawnController spawner = Child("CharacterSpawnController", root).AddComponent<CharacterSpawnController>();
        GameObject characters = spawner.gameObject;
        // Soccer and Football pools hold 40 each; every other pedestrian pool holds 8.
        spawner.CharacterPoolSoccer = Pool(characters, "CharacterPoolSoccer", 40, parent => Pedestrian(parent, Pedestrian_Soccer.ID));
        spawner.CharacterPoolFootball = Pool(characters, "CharacterPoolFootball", 40, parent => Pedestrian(parent, Pedestrian_Football.ID));
        spawner.CharacterPoolArmy = Pool(characters, "CharacterPoolArmy", 8, parent => Pedestrian(parent, Pedestrian_Army.ID));
        spawner.CharacterPoolBanana = Pool(characters, "CharacterPoolBanana", 8, parent => Pedestrian(parent, Pedestrian_Banana.ID));
        spawner.CharacterPoolBatman = Pool(characters, "CharacterPoolBatman", 8, parent => Pedestrian(parent, Pedestrian_Batman.ID));
        spawner.CharacterPoolCop = Pool(characters, "CharacterPoolCop", 8, parent => Pedestrian(parent, Pedestrian_Cop.ID));
        spawner.CharacterPoolNun = Pool(characters, "CharacterPoolNun", 8, parent => Pedestrian(parent, Pedestrian_Nun.ID));
        spawner.CharacterPoolRobin = Pool(characters, "CharacterPoolRobin", 8, parent => Pedestrian(parent, Pedestrian_Robin.ID));
        spawner.CharacterPoolSumo = Pool(characters, "CharacterPoolSumo", 8, parent => Pedestrian(parent, Pedestrian_Sumo.ID));
        spawner.CharacterPoolSurfer = Pool(characters, "CharacterPoolSurfer", 8, parent => Pedestrian(parent, Pedestrian_Surfer.ID));
        spawner.CharacterPoolThief = Pool(characters, "CharacterPoolThief", 8, parent => Pedestrian(parent, Pedestrian_Thief.ID));
        spawner.CharacterPoolWrestler = Pool(characters, "CharacterPoolWrestler", 8, parent => Pedestrian(parent, Pedestrian_Wrestler.ID));
        spawner.CharacterPoolZombie = Pool(characters, "CharacterPoolZombie", 8, parent => Pedestrian(parent, Pedestrian_Zombie.ID));
        spawner.CharacterPoolBall = Pool(characters, "CharacterPoolBall", 8, parent =>
        {
            // Character already added a Rigidbody and MeshRenderer, so GetComponent below returns
            // those rather than null.
            GameObject go = Character(parent, "SoccerBall", "SoccerBall");
            SoccerBallController soccerBall = go.AddComponent<SoccerBallController>();
            soccerBall.rigidBody = go.GetComponent<Rigidbody>();
            soccerBall.ballCollider = go.AddComponent<SphereCollider>();
            // The soccer ball's collider radius 4 is half the player ball's 8.
            soccerBall.ballCollider.radius = 4;
            soccerBall.BallRenderer = go.GetComponent<MeshRenderer>();
            return go;
        });
        spawner.CharacterPoolReferee = Pool(characters, "CharacterPoolReferee", 8, parent =>
        {
            GameObject go = Character(parent, "Referee", "Referee");
            RefereeController referee = go.AddComponent<RefereeController>();
            referee.rigidBody = go.GetComponent<Rigidbody>();
            referee.boxCollider = Box(go);
            referee.refereeAnimator = go.GetComponent<Animator>();
            referee.TorsoRenderer = go.GetComponent<MeshRenderer>();
            return go;
        });
        spawner.CharacterPoolReferee2 = Pool(characters, "CharacterPoolReferee2", 8, parent =>
        {
            // Named Referee2 but tagged Referee, so tag checks treat both referee kinds alike.
            GameObject go = Character(parent, "Referee2", "Referee");
            RefereeController2 referee = go.AddComponent<RefereeController2>();
            referee.rigidBody = go.GetComponent<Rigidbody>();
            referee.boxCollider = Box(go);
            referee.refereeAnimator = go.GetComponent<Animator>();
            referee.TorsoRenderer = go.GetComponent<MeshRenderer>();
            // Only this referee kind gets a TrailRenderer.
            referee.Trail = go.AddComponent<TrailRenderer>();
            return go;
        });

        CountController count = Child("Count", canvas).AddComponent<CountController>();
        // The three count labels are children of the canvas, not of the Count object that holds
        // CountController.
        count.countText = Label("CountText", canvas, "0");
        count.bestText = Label("BestText", canvas, "0");
        count.totalText = Label("TotalText", canvas, "0");
        GameObject bubble = Child("SpeechBubble", canvas);
        SpeechDisplay speech = bubble.AddComponent<SpeechDisplay>();
        speech.TitleText = Label("SpeechTitle", bubble, "");
        speech.CountText = Label("SpeechCount", bubble, "");
        speech.SpeechAnimator = bubble.AddComponent<Animator>();
        EndGameController endGame = Child("Countdown", canvas).AddComponent<EndGameController>();
        // The countdown label also sits directly on the canvas.
        endGame.CountdownText = Label("CountdownText", canvas, "");
        game.EndGameControllerInstance = endGame;

        EndGamePanel panel = Child("EndGame", canvas).AddComponent<EndGamePanel>();
        // The display panel and its reward, no-reward and confirmation children all start
        // inactive, so nothing of the end screen shows until EndGamePanel activates it.
        panel.DisplayPanel = Child("EndGamePanel", panel.gameObject, false);
        panel.DisplayPanel.AddComponent<EndGamePanelAnimationEvents>();
        panel.CountText = Label("EndCountText", panel.DisplayPanel, "");
        panel.PanelReward = Child("PanelReward", panel.DisplayPanel, false);
        panel.CountText2 = Label("RewardCountText", panel.PanelReward, "");
        Label("RewardText", panel.PanelReward, "Watch a video for 400 more Smash Cash");
        panel.PanelNoReward = Child("PanelNoReward", panel.DisplayPanel, false);
        Label("NoRewardText", panel.PanelNoReward, "Play again, home or leaderboard");
        // Here the confirmation panel is an empty inactive child, not the ConfirmationPrompt
        // prefab the avatar items get.
        panel.ConfirmationPanel = Child("ConfirmationPanel", panel.DisplayPanel, false);
        game.EndGamePanelInstance = panel;

        WorldTintController tint = Child("World", root).AddComponent<WorldTintController>();
        tint.CloudMaterial = new Material();
        tint.TerrainMaterial = new Material();
        tint.SkyboxMaterial = new Material();
        ball.AddComponent<TrailController>().PlayerTrailRenderer = trail;
        GameObject dust = Child("Dust", ball);
        dust.AddComponent<PlayerDustParticleEffect>().DustParticles = dust.AddComponent<ParticleSystem>();
        // Made with a RectTransform from the start, because the cast on bgImage's assignment needs
        // the transform to be one; Child would give a plain Transform.
        var background = new GameObject("Background", typeof(RectTransform));
        background.transform.SetParent(canvas.transform, false);
        canvas.AddComponent<CanvasBGController>().bgImage = (RectTransform)background.transform;
        GameObject clouds = Child("Clouds", root);
        // Four clouds at height 150, spaced 300 apart along z: 0, 300, 600 and 900.
        for (int i = 0; i < 4; i++)
        {
            GameObject cloud = Child("Cloud", clouds);
            cloud.transform.localPosition = new Vector3(0, 150, i * 300);
            cloud.AddComponent<CloudController>();
        }
        Child("Shadow", root).AddComponent<ShadowFollow>().destinationTransform = ball.transform;

        // Activating the root last brings every object built above, apart from those made
        // inactive, to life together.
        root.SetActive(true);
    }

    /// <summary>
    /// Each made object is parented to the holder and handed to pool.Add, which deactivates it, so
    /// a pool of size n starts with n inactive objects.
    /// </summary>
    private static GameObjectPool Pool(GameObject parent, string name, int size, Func<GameObject, GameObject> make)
    {
        GameObject holder = Child(name, parent);
        GameObjectPool pool = holder.AddComponent<GameObjectPool>();
        for (int i = 0; i < size; i++) pool.Add(make(holder));
        return pool;
    }

    /// <summary>A tile: a slab turned 20 degrees down the hill, its surface through its position.</summary>
    private static TerrainController Tile(GameObject parent, Vector3 position, bool isStart)
    {
        // Euler(20, 0, 0) tilts the tile 20 degrees about x, the same angle TerrainSize encodes
        // (328.3 / 902 ≈ tan 20 degrees).
        GameObject tile = Child("Terrain_2", parent);
        tile.transform.position = position;
        tile.transform.rotation = Quaternion.Euler(20, 0, 0);
        TerrainController terrain = tile.AddComponent<TerrainController>();
        terrain.TerrainTransform = tile.transform;
        terrain.IsStartTerrain = isStart;
        GameObject slab = Child("Slab", tile);
        slab.tag = "Terrain";
        // Offset -25 with thickness 50 puts the slab's top face at local y 0.
        slab.transform.localPosition = new Vector3(0, -25, 0);
        // The slab's length along the slope is 902 / cos 20 degrees ≈ 959.9, so its run along
        // world z is 902, one tile step.
        slab.transform.localScale = new Vector3(TerrainSize.x, 50, TerrainSize.z / (float)Math.Cos(20 * Math.PI / 180));
        terrain.TerrainCollider = slab.AddComponent<MeshCollider>();
        return terrain;
    }

    /// <summary>
    /// Every character gets a Rigidbody, Animator and MeshRenderer, which the pool factories fetch
    /// with GetComponent.
    /// </summary>
    private static GameObject Character(GameObject parent, string name, string tag)
    {
        GameObject go = Child(name, parent);
        go.tag = tag;
        go.AddComponent<Rigidbody>();
        go.AddComponent<Animator>();
        go.AddComponent<MeshRenderer>();
        return go;
    }

    /// <summary>A walker's body: a box standing on its position.</summary>
    private static BoxCollider Box(GameObject go)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        // Centre 9 is half the height 18, so the box spans y 0 to 18 above the object's position.
        box.size = new Vector3(10, 18, 10);
        box.center = new Vector3(0, 9, 0);
        return box;
    }

    private static GameObject Pedestrian(GameObject parent, int id)
    {
        // Named by id, e.g. id 7 gives "Pedestrian_7", and tagged Pedestrian whatever its kind.
        GameObject go = Character(parent, "Pedestrian_" + id, "Pedestrian");
        PedestrianController pedestrian = go.AddComponent<PedestrianController>();
        pedestrian.rigidBody = go.GetComponent<Rigidbody>();
        pedestrian.boxCollider = Box(go);
        pedestrian.pedestrianAnimator = go.GetComponent<Animator>();
        pedestrian.TorsoRenderer = go.GetComponent<MeshRenderer>();
        // Every pooled pedestrian starts with 10 hit points.
        pedestrian.HitPoints = 10;
        pedestrian.PedestrianID = id;
        CharacterDustParticleEffect dust = go.AddComponent<CharacterDustParticleEffect>();
        // The dust effect is given the pedestrian it belongs to and the particle system on the
        // same object.
        dust.character = pedestrian;
        dust.DustParticles = go.AddComponent<ParticleSystem>();
        return go;
    }
}
