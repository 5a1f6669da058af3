using UnityEngine; 

/// <summary>
/// Core controller. Is singleton instance.
/// </summary>
public class CoreController : MonoBehaviour 
{ 
    /// <summary>
    /// The instance.
    /// </summary>
	public static CoreController Instance; 

    /// <summary>
    /// The user data manager.
    /// </summary>
	private UserDataManager userDataManager; 

    /// <summary>
    /// The event manager.
    /// </summary>
	public EventDispatcher EventManager; 

    /// <summary>
    /// Sets singleton instance.
    /// </summary>
    private void Awake() 
	{
        // Instance is set before Init, so anything Init triggers can already reach it.
        Instance = this; 
        // Persists across scene loads, so scene objects must remove their listeners in OnDestroy.
        DontDestroyOnLoad(this); 
        userDataManager = new UserDataManager(); 
        userDataManager.Init(); 
        EventManager = new EventDispatcher(); 
	}

    /// <summary>
    /// Gets the user data manager.
    /// </summary>
    /// <value>The user data manager.</value>
    public UserDataManager UserDataManager 
	{ 
		get { 
			return userDataManager; 
		} 
	} 
} 
