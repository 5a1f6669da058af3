/// <summary>
/// Game state VO. Holds all state.
/// </summary>
public class GameStateVO 
{ 
	/// <summary>
	/// Until assigned, OwnedAvatarIDs is null, the numbers are 0 and IsPurchased is false.
	/// </summary>
	public GameStateVO()  
	{ 
	} 

    /// <summary>
    /// Gets or sets the current avatar I.
    /// </summary>
    /// <value>The current avatar I.</value>
	public int CurrentAvatarID {get; set;} 
    /// <summary>
    /// Gets or sets the owned avatar I.
    /// </summary>
    /// <value>The owned avatar I.</value>
	public int[] OwnedAvatarIDs {set; get; } 

    /// <summary>
    /// Gets or sets a value indicating whether this instance is purchased.
    /// </summary>
    /// <value><c>true</c> if this instance is purchased; otherwise, <c>false</c>.</value>
	public bool IsPurchased {get; set; } 

    /// <summary>
    /// The coin count current for player.
    /// </summary>
    private int coinCount;
    /// <summary>
    /// Gets or sets the coin count.
    /// </summary>
    /// <value>The coin count.</value>
	public int CoinCount { 
		get 
		{ 
			return coinCount; 
		} 

		set 
		{ 
			// Any int is stored, including negatives. There is no clamping.
			coinCount = value; 
		} 
	} 

    /// <summary>
    /// Gets or sets the best score.
    /// </summary>
    /// <value>The best score.</value>
	public int BestScore { set; get; } 

    /// <summary>
    /// Gets or sets the number of tutorial views made.
    /// </summary>
    /// <value>The number tutorial views.</value>
    public int NumTutorialViews{ set; get; }
} 
