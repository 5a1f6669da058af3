/*
 * Defines the five spawn stages that CharacterSpawnController steps through in order, plus their
 * shared base. Each constructor builds fresh PedestrianVO instances and overwrites their
 * PercentShown with the stage weights. It lists them and sums the weights into TotalPercent, the
 * upper bound of the weighted draw. Later stages add a referee and raise referee and ball weights
 * while TimePerSecond falls from 1.5 to 0.5. DistancePerSpawn stays 100 and TimeLength stays -1 in
 * every stage.
 */
using UnityEngine;

/// <summary>
/// Stage one is used first: it has no referee and its weights total 88.
/// </summary>
public class PedestrianSpawnSettings_1 : PedestrianSpawnSettings
{
	public PedestrianSpawnSettings_1()
	{
		// soccer first
		Pedestrian_Soccer char1 = new Pedestrian_Soccer();
		// Weights count against TotalPercent, not 100. Here soccer's 30 of 88 is about 34 percent
		// of draws.
		char1.PercentShown = 30;
		
		Pedestrian_Football char2 = new Pedestrian_Football();
		char2.PercentShown = 30;
		
		Pedestrian_Ball char4 = new Pedestrian_Ball();
		char4.PercentShown = 10;
		
		Pedestrian_Army char10 = new Pedestrian_Army();
		char10.PercentShown = 2;
		
		Pedestrian_Banana char11 = new Pedestrian_Banana();
		char11.PercentShown = 1;
		
		Pedestrian_Batman char13 = new Pedestrian_Batman();
		char13.PercentShown = 1;
		
		Pedestrian_Cop char16 = new Pedestrian_Cop();
		char16.PercentShown = 2;
		
		Pedestrian_Nun char22 = new Pedestrian_Nun();
		char22.PercentShown = 2;
		
		Pedestrian_Robin char25 = new Pedestrian_Robin();
		char25.PercentShown = 1;
		
		Pedestrian_Sumo char27 = new Pedestrian_Sumo();
		char27.PercentShown = 2;
		
		Pedestrian_Surfer char28 = new Pedestrian_Surfer();
		char28.PercentShown = 2;
		
		Pedestrian_Thief char29 = new Pedestrian_Thief();
		char29.PercentShown = 2;
		
		Pedestrian_Wrestler char23 = new Pedestrian_Wrestler();
		char23.PercentShown = 2;
		
		Pedestrian_Zombie char32 = new Pedestrian_Zombie();
		char32.PercentShown = 1;
		
		// List order sets the cumulative bands the draw walks. Moving an entry changes which
		// numbers select it but not its share.
		PedestrianList = new PedestrianVO[]{
			char1,
			char2,
			char4,
			char10,
			char11,
			char13,
			char16,
			char22,
			char25,
			char27,
			char28,
			char29,
			char23,
			char32};
		
		// Read through CharacterSpawnController.TimePerSecond while this stage is active.
		TimePerSecond = 1.5f;
		
		// Summing from the list keeps the draw's bound equal to the weights, so editing a weight
		// above needs no other change.
		TotalPercent = 0;
		for (int i = 0; i < PedestrianList.Length; i++) {
			TotalPercent += PedestrianList[i].PercentShown;
		}
		
		TimeLength = -1;
		
		// The ball must advance 100 units along z between spawn passes.
		DistancePerSpawn = 100.0f;
	}
}


/// <summary>
/// Stage two adds a referee at weight 5, for a total of 93, and sets TimePerSecond to 1.25.
/// </summary>
public class PedestrianSpawnSettings_2 : PedestrianSpawnSettings
{
	public PedestrianSpawnSettings_2()
	{
		Pedestrian_Soccer char1 = new Pedestrian_Soccer();
		// Soccer and football keep weight 30 in every stage, so their share falls as totals grow:
		// 30/93 here is about 32 percent.
		char1.PercentShown = 30;
		
		Pedestrian_Football char2 = new Pedestrian_Football();
		char2.PercentShown = 30;
		
		Pedestrian_Referee char3 = new Pedestrian_Referee();
		char3.PercentShown = 5;
		
		Pedestrian_Ball char4 = new Pedestrian_Ball();
		char4.PercentShown = 10;
		
		Pedestrian_Army char10 = new Pedestrian_Army();
		char10.PercentShown = 2;
		
		Pedestrian_Banana char11 = new Pedestrian_Banana();
		char11.PercentShown = 1;
		
		Pedestrian_Batman char13 = new Pedestrian_Batman();
		char13.PercentShown = 1;
		
		Pedestrian_Cop char16 = new Pedestrian_Cop();
		char16.PercentShown = 2;
		
		Pedestrian_Nun char22 = new Pedestrian_Nun();
		char22.PercentShown = 2;
		
		Pedestrian_Robin char25 = new Pedestrian_Robin();
		char25.PercentShown = 1;
		
		Pedestrian_Sumo char27 = new Pedestrian_Sumo();
		char27.PercentShown = 2;
		
		Pedestrian_Surfer char28 = new Pedestrian_Surfer();
		char28.PercentShown = 2;
		
		Pedestrian_Thief char29 = new Pedestrian_Thief();
		char29.PercentShown = 2;
		
		Pedestrian_Wrestler char23 = new Pedestrian_Wrestler();
		char23.PercentShown = 2;
		
		Pedestrian_Zombie char32 = new Pedestrian_Zombie();
		char32.PercentShown = 1;
		
		PedestrianList = new PedestrianVO[]{
			char1,
			char2,
			char3,
			char4,
			char10,
			char11,
			char13,
			char16,
			char22,
			char25,
			char27,
			char28,
			char29,
			char23,
			char32};
		
		TotalPercent = 0;
		for (int i = 0; i < PedestrianList.Length; i++) {
			TotalPercent += PedestrianList[i].PercentShown;
		}
		
		TimePerSecond = 1.25f;
		TimeLength = -1;
		
		DistancePerSpawn = 100.0f;
	}
}


/// <summary>
/// Stage three raises the referee to 10 and the ball to 14, for a total of 102, with TimePerSecond
/// 1.0.
/// </summary>
public class PedestrianSpawnSettings_3 : PedestrianSpawnSettings
{
	public PedestrianSpawnSettings_3()
	{
		// soccer first
		Pedestrian_Soccer char1 = new Pedestrian_Soccer();
		// Soccer's share here is 30/102, about 29 percent.
		char1.PercentShown = 30;
		
		Pedestrian_Football char2 = new Pedestrian_Football();
		char2.PercentShown = 30;
		
		Pedestrian_Referee char3 = new Pedestrian_Referee();
		char3.PercentShown = 10;
		
		Pedestrian_Ball char4 = new Pedestrian_Ball();
		char4.PercentShown = 14;
		
		Pedestrian_Army char10 = new Pedestrian_Army();
		char10.PercentShown = 2;
		
		Pedestrian_Banana char11 = new Pedestrian_Banana();
		char11.PercentShown = 1;
		
		Pedestrian_Batman char13 = new Pedestrian_Batman();
		char13.PercentShown = 1;
		
		Pedestrian_Cop char16 = new Pedestrian_Cop();
		char16.PercentShown = 2;
		
		Pedestrian_Nun char22 = new Pedestrian_Nun();
		char22.PercentShown = 2;
		
		Pedestrian_Robin char25 = new Pedestrian_Robin();
		char25.PercentShown = 1;
		
		Pedestrian_Sumo char27 = new Pedestrian_Sumo();
		char27.PercentShown = 2;
		
		Pedestrian_Surfer char28 = new Pedestrian_Surfer();
		char28.PercentShown = 2;
		
		Pedestrian_Thief char29 = new Pedestrian_Thief();
		char29.PercentShown = 2;
		
		Pedestrian_Wrestler char23 = new Pedestrian_Wrestler();
		char23.PercentShown = 2;
		
		Pedestrian_Zombie char32 = new Pedestrian_Zombie();
		char32.PercentShown = 1;
		
		PedestrianList = new PedestrianVO[]{
			char1,
			char2,
			char3,
			char4,
			char10,
			char11,
			char13,
			char16,
			char22,
			char25,
			char27,
			char28,
			char29,
			char23,
			char32};
		
		TotalPercent = 0;
		for (int i = 0; i < PedestrianList.Length; i++) {
			TotalPercent += PedestrianList[i].PercentShown;
		}
		
		TimePerSecond = 1.0f;
		TimeLength = -1f;
		
		DistancePerSpawn = 100.0f;
	}
}


/// <summary>
/// Stage four raises the referee to 15, for a total of 107, with TimePerSecond 0.75.
/// </summary>
public class PedestrianSpawnSettings_4 : PedestrianSpawnSettings
{
	public PedestrianSpawnSettings_4()
	{
		// soccer first
		Pedestrian_Soccer char1 = new Pedestrian_Soccer();
		// Soccer's share here is 30/107, about 28 percent.
		char1.PercentShown = 30;
		
		Pedestrian_Football char2 = new Pedestrian_Football();
		char2.PercentShown = 30;
		
		Pedestrian_Referee char3 = new Pedestrian_Referee();
		char3.PercentShown = 15;
		
		Pedestrian_Ball char4 = new Pedestrian_Ball();
		char4.PercentShown = 14;
		
		Pedestrian_Army char10 = new Pedestrian_Army();
		char10.PercentShown = 2;
		
		Pedestrian_Banana char11 = new Pedestrian_Banana();
		char11.PercentShown = 1;
		
		Pedestrian_Batman char13 = new Pedestrian_Batman();
		char13.PercentShown = 1;
		
		Pedestrian_Cop char16 = new Pedestrian_Cop();
		char16.PercentShown = 2;
		
		Pedestrian_Nun char22 = new Pedestrian_Nun();
		char22.PercentShown = 2;
		
		Pedestrian_Robin char25 = new Pedestrian_Robin();
		char25.PercentShown = 1;
		
		Pedestrian_Sumo char27 = new Pedestrian_Sumo();
		char27.PercentShown = 2;
		
		Pedestrian_Surfer char28 = new Pedestrian_Surfer();
		char28.PercentShown = 2;
		
		Pedestrian_Thief char29 = new Pedestrian_Thief();
		char29.PercentShown = 2;
		
		Pedestrian_Wrestler char23 = new Pedestrian_Wrestler();
		char23.PercentShown = 2;
		
		Pedestrian_Zombie char32 = new Pedestrian_Zombie();
		char32.PercentShown = 1;
		
		PedestrianList = new PedestrianVO[]{
			char1,
			char2,
			char3,
			char4,
			char10,
			char11,
			char13,
			char16,
			char22,
			char25,
			char27,
			char28,
			char29,
			char23,
			char32};
		
		
		TotalPercent = 0;
		for (int i = 0; i < PedestrianList.Length; i++) {
			TotalPercent += PedestrianList[i].PercentShown;
		}
		
		TimePerSecond = 0.75f;
		TimeLength = -1;
		
		DistancePerSpawn = 100.0f;
	}
}


// 5 - 'Endless'
public class PedestrianSpawnSettings_5 : PedestrianSpawnSettings
{
	/// <summary>
	/// This is the final stage, where NextPedestrianSpawnSettings stops: referee 20, total 112,
	/// TimePerSecond 0.5.
	/// </summary>
	public PedestrianSpawnSettings_5()
	{
		// soccer first
		Pedestrian_Soccer char1 = new Pedestrian_Soccer();
		// Soccer's share here is 30/112, about 27 percent.
		char1.PercentShown = 30;
		
		Pedestrian_Football char2 = new Pedestrian_Football();
		char2.PercentShown = 30;
		
		Pedestrian_Referee char3 = new Pedestrian_Referee();
		// Referee weight climbs 5, 10, 15, 20 across stages two to five, reaching 20/112, about 18
		// percent, here.
		char3.PercentShown = 20;
		
		Pedestrian_Ball char4 = new Pedestrian_Ball();
		char4.PercentShown = 14;
		
		Pedestrian_Army char10 = new Pedestrian_Army();
		char10.PercentShown = 2;
		
		Pedestrian_Banana char11 = new Pedestrian_Banana();
		char11.PercentShown = 1;
		
		Pedestrian_Batman char13 = new Pedestrian_Batman();
		char13.PercentShown = 1;
		
		Pedestrian_Cop char16 = new Pedestrian_Cop();
		char16.PercentShown = 2;
		
		Pedestrian_Nun char22 = new Pedestrian_Nun();
		char22.PercentShown = 2;
		
		Pedestrian_Robin char25 = new Pedestrian_Robin();
		char25.PercentShown = 1;
		
		Pedestrian_Sumo char27 = new Pedestrian_Sumo();
		char27.PercentShown = 2;
		
		Pedestrian_Surfer char28 = new Pedestrian_Surfer();
		char28.PercentShown = 2;
		
		Pedestrian_Thief char29 = new Pedestrian_Thief();
		char29.PercentShown = 2;
		
		Pedestrian_Wrestler char23 = new Pedestrian_Wrestler();
		char23.PercentShown = 2;
		
		Pedestrian_Zombie char32 = new Pedestrian_Zombie();
		char32.PercentShown = 1;
		
		PedestrianList = new PedestrianVO[]{
			char1,
			char2,
			char3,
			char4,
			char10,
			char11,
			char13,
			char16,
			char22,
			char25,
			char27,
			char28,
			char29,
			char23,
			char32};
		
		TotalPercent = 0;
		for (int i = 0; i < PedestrianList.Length; i++) {
			TotalPercent += PedestrianList[i].PercentShown;
		}
		
		TimePerSecond = 0.5f;
		TimeLength = -1;
		
		DistancePerSpawn = 100.0f;
	}

}


// base
public class PedestrianSpawnSettings
{
	/// <summary>
	/// Each subclass constructor fills these fields; an unfilled base instance leaves the list null
	/// and the numbers zero.
	/// </summary>
	public PedestrianVO[] PedestrianList;
	public float TimeLength;
	public float DistancePerSpawn;
	/// <summary>
	/// This must equal the sum of PedestrianList weights, because the draw runs from 0 to this
	/// value inclusive.
	/// </summary>
	public int TotalPercent;
	public float TimePerSecond;
}
