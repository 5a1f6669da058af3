/*
 * Describes each pedestrian kind as a small value object. It holds an ID constant that
 * CharacterSpawnController maps to an object pool, a default weight, and a group flag. Only the
 * soccer and football kinds set IsGroup, so only they use the group spawn path.
 */
using UnityEngine;

public class PedestrianVO
{
	/// <summary>
	/// Each constructor copies the subclass ID constant here. IDs must stay unique and each needs a
	/// case in GetCharacterPool, or spawning and recycling throw.
	/// </summary>
	public int PedestrianID;
	/// <summary>
	/// Every PedestrianSpawnSettings stage overwrites this default on the instances it lists.
	/// </summary>
	public int PercentShown;
	
	// sitiations
	public bool IsGroup;
}


// characters

public class Pedestrian_Soccer : PedestrianVO
{
	public const int ID = 1;

	public Pedestrian_Soccer()
	{
		PercentShown = 30;
		IsGroup = true;
		PedestrianID = ID;
	}
}


public class Pedestrian_Football : PedestrianVO
{
	public const int ID = 2;

	public Pedestrian_Football()
	{
		PercentShown = 30;
		IsGroup = true;
		PedestrianID = ID;
	}
}


public class Pedestrian_Referee : PedestrianVO
{
	public const int ID = 4;

	public Pedestrian_Referee()
	{
		PercentShown = 30;
		PedestrianID = ID;
	}
}



public class Pedestrian_Referee_2 : PedestrianVO
{
	public const int ID = 5;

	public Pedestrian_Referee_2()
	{
		PercentShown = 30;
		PedestrianID = ID;
	}
}



public class Pedestrian_Ball : PedestrianVO
{
	/// <summary>
	/// IDs don't follow declaration order: ball is 3 and the two referees are 4 and 5.
	/// </summary>
	public const int ID = 3;

	public Pedestrian_Ball()
	{
		PercentShown = 10;
		PedestrianID = ID;
	}
}


public class Pedestrian_Army : PedestrianVO
{
	public const int ID = 6;

	public Pedestrian_Army()
	{
		PercentShown = 10;
		PedestrianID = ID;
	}
}


public class Pedestrian_Banana : PedestrianVO
{
	public const int ID = 7;

	public Pedestrian_Banana()
	{
		PercentShown = 10;
		PedestrianID = ID;
	}
}


public class Pedestrian_Batman : PedestrianVO
{
	public const int ID = 8;

	public Pedestrian_Batman()
	{
		PercentShown = 10;
		PedestrianID = ID;
	}
}


public class Pedestrian_Cop : PedestrianVO
{
	public const int ID = 9;

	public Pedestrian_Cop()
	{
		PercentShown = 10;
		PedestrianID = ID;
	}
}


public class Pedestrian_Nun : PedestrianVO
{
	public const int ID = 10;

	public Pedestrian_Nun()
	{
		PercentShown = 10;
		PedestrianID = ID;
	}
}


public class Pedestrian_Robin : PedestrianVO
{
	public const int ID = 11;

	public Pedestrian_Robin()
	{
		PercentShown = 10;
		PedestrianID = ID;
	}
}


public class Pedestrian_Sumo : PedestrianVO
{
	public const int ID = 12;

	public Pedestrian_Sumo()
	{
		PercentShown = 10;
		PedestrianID = ID;
	}
}


public class Pedestrian_Surfer : PedestrianVO
{
	public const int ID = 13;

	public Pedestrian_Surfer()
	{
		PercentShown = 10;
		PedestrianID = ID;
	}
}


public class Pedestrian_Thief : PedestrianVO
{
	public const int ID = 14;

	public Pedestrian_Thief()
	{
		PercentShown = 10;
		PedestrianID = ID;
	}
}


public class Pedestrian_Wrestler : PedestrianVO
{
	public const int ID = 15;

	public Pedestrian_Wrestler()
	{
		PercentShown = 10;
		PedestrianID = ID;
	}
}


public class Pedestrian_Zombie : PedestrianVO
{
	public const int ID = 16;

	public Pedestrian_Zombie()
	{
		PercentShown = 10;
		PedestrianID = ID;
	}
}
