// Test helpers: each test starts the game as the host does (Main and the example's scenes) on a fresh
// world, with its own save folder, and drives it with the host's commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A test of the running game fails when the game printed an exception.</summary>
public abstract class GameTest : IDisposable
{
    private readonly StringWriter errors = new StringWriter();
    private readonly TextWriter console = Console.Error;

    protected GameTest() { Console.SetError(errors); }

    public void Dispose()
    {
        Console.SetError(console);
        Assert.Equal("", errors.ToString());
    }
}

public static class Game
{
    /// <summary>Starts the game on an empty save folder, or on the given one, and runs a second.</summary>
    public static void Start(string saveFolder = null)
    {
        Simulation.Reset();
        Application.persistentDataPath = saveFolder ?? Directory.CreateTempSubdirectory().FullName;
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        Simulation.LoadScene("Main");
        Simulation.Run(1);
    }

    public static void Do(string command) { Program.Command(command.Split(' ')); }

    public static UserDataManager Data { get { return CoreController.Instance.UserDataManager; } }

    /// <summary>Goes to Play2 from the splash, with the tutorial already seen or not.</summary>
    public static void Play(bool tutorial = false)
    {
        if (!tutorial) Data.NumTutorialViews = 3;
        Do("tap OnPlay2Click");
        Simulation.Run(2);
    }

    public static GameObject Find(string name) { return GameObject.Find(name); }
}

public static class Play
{
    public static PlayerController Normal { get { return GameController.Instance.PlayerControllerNormal; } }
    public static Transform Ball { get { return Normal.PlayerBallTransform; } }
    public static Rigidbody BallBody { get { return Normal.PlayerBallRigidBody; } }

    /// <summary>Takes a character from its pool and places it as SpawnCharacter does.</summary>
    public static GameObject Place(GameObjectPool pool, Vector3 position, int direction = 0)
    {
        GameObject character = pool.Remove();
        character.transform.position = position;
        character.GetComponent<ISpawnableCharacter>().SetDirection(direction);
        return character;
    }

    /// <summary>The hill's surface at x and z.</summary>
    public static Vector3 Ground(float x, float z) { return new Vector3(x, Scenes.HillY(z), z); }

    /// <summary>Runs frames until the condition holds, at most the given simulated time.</summary>
    public static bool RunUntil(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds / Simulation.FrameTime; i++)
        {
            if (condition()) return true;
            Simulation.Step();
        }
        return condition();
    }
}
