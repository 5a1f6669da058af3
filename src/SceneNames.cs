/// <summary>
/// Names of the scenes that are loaded additively.
/// </summary>
public enum SceneNames
{
	Splash,
	Settings,
	AvatarSelect,
	Play2,
	Loading
}
