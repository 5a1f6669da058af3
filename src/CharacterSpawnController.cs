/*
 * Spawns pedestrians ahead of the player ball from object pools. Start registers Instance and runs
 * SpawnCharacters every 0.2 seconds. Each run that finds the ball far enough along z picks zero to
 * four spawn points and draws a weighted pedestrian type from the active PedestrianSpawnSettings.
 * It then places one character or a group at each point. Characters come from the pool matched by
 * their ID and go back to it through RecycleCharacter.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CharacterSpawnController : MonoBehaviour
{
	// constants
	const float POSITION_X_OFFSET = 280.0f;
	/// <summary>
	/// Spawn points sit this far ahead of the ball on z, and POSITION_X_OFFSET scatters them up to
	/// 280 either side of it on x.
	/// </summary>
	const float Z_OFFSET = 850.0f;
	
	const int MIN_SPAWN_COUNT = 0;
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so SpawnCharacters adds 1 to allow 4.
	/// A count of 0 spawns nothing, yet the pass still resets the distance mark.
	/// </summary>
	const int MAX_SPAWN_COUNT = 4;
	
	// private
	float previousSpawnDistance;
	
	// public
	public GameObjectPool CharacterPoolSoccer;
	public GameObjectPool CharacterPoolFootball;
	public GameObjectPool CharacterPoolReferee;
	public GameObjectPool CharacterPoolReferee2;
	public GameObjectPool CharacterPoolBall;
	public GameObjectPool CharacterPoolArmy;
	public GameObjectPool CharacterPoolBanana;
	public GameObjectPool CharacterPoolBatman;
	public GameObjectPool CharacterPoolCop;
	public GameObjectPool CharacterPoolNun;
	public GameObjectPool CharacterPoolRobin;
	public GameObjectPool CharacterPoolSumo;
	public GameObjectPool CharacterPoolSurfer;
	public GameObjectPool CharacterPoolThief;
	public GameObjectPool CharacterPoolWrestler;
	public GameObjectPool CharacterPoolZombie;
	
	// spawn contril
	int PedestrianSpawnSettingsIndex;
	
	PedestrianSpawnSettings[] pedestrianSpawnSettingsList = new PedestrianSpawnSettings[]{
		new PedestrianSpawnSettings_1(),
		new PedestrianSpawnSettings_2(),
		new PedestrianSpawnSettings_3(),
		new PedestrianSpawnSettings_4(),
		new PedestrianSpawnSettings_5()};
	
	// reference
	public static CharacterSpawnController Instance;
	
	
	// Use this for initialization
	void Start ()
	{
		Instance = this;
		// The method is named by a string here, so renaming SpawnCharacters needs this string
		// changed too.
		InvokeRepeating("SpawnCharacters", 0.2f, 0.2f);
	}
	
	public float TimePerSecond
	{
		get { return pedestrianSpawnSettingsList[PedestrianSpawnSettingsIndex].TimePerSecond; }
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	
	public void NextPedestrianSpawnSettings()
	{
		// This clamps at the last of the five entries, so further calls leave the stage unchanged.
		if (PedestrianSpawnSettingsIndex < pedestrianSpawnSettingsList.Length - 1) {
			PedestrianSpawnSettingsIndex++;
		}
	}
	

	void SpawnCharacters()
	{
		if (PlayerController.Instance == null) {
			return;
		}
		
		// With DistancePerSpawn 100 and the last spawn at z 300, a ball at 390 returns here. A
		// ball at 405 passes and becomes the new mark.
		if (PlayerController.Instance.PlayerBallTransform.position.z - previousSpawnDistance < pedestrianSpawnSettingsList[PedestrianSpawnSettingsIndex].DistancePerSpawn) {
			return;
		}
		
		previousSpawnDistance = PlayerController.Instance.PlayerBallTransform.position.z;

		int characterSpawnCount = UnityEngine.Random.Range(MIN_SPAWN_COUNT, MAX_SPAWN_COUNT + 1);
		for (int i = 0; i < characterSpawnCount; i++)
		{
			float spawnPositionX = UnityEngine.Random.Range(PlayerController.Instance.PlayerBallTransform.position.x - POSITION_X_OFFSET, PlayerController.Instance.PlayerBallTransform.position.x + POSITION_X_OFFSET);
			
			Vector3 spawnPosition = new Vector3(
				spawnPositionX,
				PlayerController.Instance.PlayerBallTransform.position.y + 5000.0f,
				PlayerController.Instance.PlayerBallTransform.position.z + Z_OFFSET);
			
			// Random.Range(0, 4) with ints yields 0 to 3, so any of the four enum values can be
			// chosen.
			CharacterRotation rotation = (CharacterRotation)Enum.GetValues(typeof(CharacterRotation)).GetValue(UnityEngine.Random.Range(0, 4));
			
			PedestrianVO pedestrian = GetCharacterType();
			
			if (pedestrian.IsGroup)  {
				SpawnCharacterGroup(pedestrian, spawnPosition, rotation);
			}
			else {
				SpawnCharacter(pedestrian, spawnPosition, rotation);
			}
		}
	}
	
	void SpawnCharacterGroup(PedestrianVO pedestrian, Vector3 position, CharacterRotation rotation)
	{
		// Repetition weights the group size: 8 of 15 entries give 1, 4 give 2, 2 give 4 and 1
		// gives 8.
		int[] sizes = new int[]{1, 1, 1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 4, 4, 8};
		int groupSize = sizes[UnityEngine.Random.Range(0, sizes.Length)];
		float spacing = 15.0f;
		
		for (int i = 0; i < groupSize; i++)
		{
			Vector3 spawnPosition = Vector3.zero;
			
			// Characters alternate between two columns 15 apart, and i / 2 is integer division, so
			// each pair steps one row back. A group of 4 gets offsets (15,0,0), (0,0,0), (15,0,15)
			// and (0,0,15) before rotation.
			if (i % 2 == 0) {
				spawnPosition.x = spacing;
			}
			
			spawnPosition.z = Mathf.RoundToInt(i / 2) * spacing;
			
			// Turning the offsets by the same yaw passed to SetDirection keeps the formation
			// aligned with the characters' facing.
			spawnPosition = Quaternion.Euler(0.0f, (float)rotation, 0.0f) * spawnPosition;
			
			SpawnCharacter(pedestrian, position + spawnPosition, rotation);
		}
	}
	
	PedestrianVO GetCharacterType()
	{
		// randomPercent runs from 0 to TotalPercent inclusive, and the loop walks cumulative
		// bands. For stage one (total 88), 0 to 29 gives soccer, 30 to 59 football and 60 to 69
		// ball. A draw of exactly 88 matches no band, so the soccer default below is returned.
		int randomPercent = UnityEngine.Random.Range(0, pedestrianSpawnSettingsList[PedestrianSpawnSettingsIndex].TotalPercent + 1);
		
		int tempPercent = 0;
		PedestrianVO pedestrianType = new Pedestrian_Soccer();
		
		for (int i = 0; i < pedestrianSpawnSettingsList[PedestrianSpawnSettingsIndex].PedestrianList.Length; i++)
		{
			if (randomPercent < tempPercent + pedestrianSpawnSettingsList[PedestrianSpawnSettingsIndex].PedestrianList[i].PercentShown) {
				pedestrianType = pedestrianSpawnSettingsList[PedestrianSpawnSettingsIndex].PedestrianList[i];
				break;
			}
			else {
				tempPercent += pedestrianSpawnSettingsList[PedestrianSpawnSettingsIndex].PedestrianList[i].PercentShown;
			}
		}
		
		return pedestrianType;
	}
	
	void SpawnCharacter(PedestrianVO pedestrian, Vector3 position, CharacterRotation rotation)
	{
		RaycastHit hitInfo;
		Ray ray = new Ray(position, Vector3.down);
		
		// A missing terrain collider skips the character quietly, but a collider the ray misses
		// throws. Starting 5000 above the ball with 10000 reach finds ground down to 5000 below
		// it.
		Collider terrainCollider = TerrainManager.Instance.GetTerrainColliderForPoint(position);
		if (terrainCollider == null) {
			// early return as couldn't find terrain to spawn character on
			return;
		}
		
		if (terrainCollider.Raycast(ray, out hitInfo, 10000.0f))
		{
			GameObject characterObject = GetCharacterPool(pedestrian.PedestrianID).Remove();
			if (characterObject == null) {
				Debug.LogWarning("SpawnCharacter : Pool empty for " + pedestrian.ToString());
				return;
			}
			
			characterObject.transform.position = hitInfo.point + new Vector3(0.0f, 8.0f, 0.0f);
			characterObject.GetComponent<ISpawnableCharacter>().SetDirection((int)rotation);
		}
		else
		{
			throw new InvalidOperationException("SpawnCharacter couldn't find the terrain surface!");
		}
	}
	
	
	GameObjectPool GetCharacterPool(int pedestrianID)
	{
		switch (pedestrianID) {
		case Pedestrian_Soccer.ID:
			return CharacterPoolSoccer;
			
		case Pedestrian_Football.ID:
			return CharacterPoolFootball;
			
		case Pedestrian_Ball.ID:
			return CharacterPoolBall;
			
		case Pedestrian_Referee.ID:
			return CharacterPoolReferee;
			
		case Pedestrian_Referee_2.ID:
			return CharacterPoolReferee2;
			
		case Pedestrian_Army.ID:
			return CharacterPoolArmy;
			
		case Pedestrian_Banana.ID:
			return CharacterPoolBanana;
			
		case Pedestrian_Batman.ID:
			return CharacterPoolBatman;
			
		case Pedestrian_Cop.ID:
			return CharacterPoolCop;
			
		case Pedestrian_Nun.ID:
			return CharacterPoolNun;
			
		case Pedestrian_Robin.ID:
			return CharacterPoolRobin;
			
		case Pedestrian_Sumo.ID:
			return CharacterPoolSumo;
			
		case Pedestrian_Surfer.ID:
			return CharacterPoolSurfer;
			
		case Pedestrian_Thief.ID:
			return CharacterPoolThief;
			
		case Pedestrian_Wrestler.ID:
			return CharacterPoolWrestler;
			
		case Pedestrian_Zombie.ID:
			return CharacterPoolZombie;

		default:
			throw new InvalidOperationException("Pedestrian ID not caught in GetCharacterPool");
		}
	}
	
	
	/// <summary>
	/// The object goes back to the pool chosen by its own CharacterID, so that ID must match the
	/// pool it came from. An ID with no case in GetCharacterPool throws.
	/// </summary>
	public void RecycleCharacter(ISpawnableCharacter character, GameObject characterObject)
	{
		GameObjectPool pool = GetCharacterPool(character.CharacterID);
		pool.Add(characterObject);
	}
	
	
	/// <summary>
	/// The values are yaw angles in degrees, fed straight into Quaternion.Euler and cast to int for
	/// SetDirection.
	/// </summary>
	enum CharacterRotation
	{
		FORWARD = 0,
		BACKWARDS = 180,
		LEFT = -90,
		RIGHT = 90,
	}
}
