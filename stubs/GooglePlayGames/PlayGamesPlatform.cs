// Stand-in for the Google Play Games plug-in's platform; on a phone it fills Unity's Social API,
// whose stand-in signs in a local player.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled { get; set; }

        public static void Activate() { }
    }
}
