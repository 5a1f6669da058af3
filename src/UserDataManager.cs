/*
 * Keeps the player's game state in memory and in a JSON file under Application.persistentDataPath,
 * read and written with LitJson. Init must run before any property, because until then the state
 * object is null. Every persisted setter rewrites the whole file at once. IsSFXMute lives only in
 * memory and is never saved.
 */
using System;
using System.IO;
using UnityEngine;
using LitJson;

public class UserDataManager {

    private GameStateVO gameStateVO;

    private bool isSFXMute;

    public UserDataManager()
    {
    }

    public void Init () {
        Load ();
    }

    public PlayerAvatarVO CurrentAvatar {
    	get {
    		// Falls back to the avatar at array index 1, not ID 1, when no ID matches. The loop
    		// checks every avatar, so with duplicate IDs the last match wins.
    		PlayerAvatarVO result = AvatarList.Avatars [1];

    		for(int i = 0; i < AvatarList.Avatars.Length; i++) {
    			if (gameStateVO.CurrentAvatarID == AvatarList.Avatars [i].Id) {
    				result = AvatarList.Avatars [i];
    			}
    		}

    		return result;
    	}
    	set {
    		// Only the ID is stored, so the avatar must be present in AvatarList to be found
    		// again.
    		gameStateVO.CurrentAvatarID = value.Id;
    		Save ();
    	}
    }

	public bool IsSFXMute {
		get {
			return isSFXMute;
		}
		set {
			isSFXMute = value;
		}
	}

    public int BestScore {
        get {
            return gameStateVO.BestScore;
        }
        set {
            gameStateVO.BestScore = value;
            Save ();
        }
    }

    public int CoinCount {
        get {
            return gameStateVO.CoinCount;
        }
        set {
            gameStateVO.CoinCount = value;
            Save ();
        }
    }

    private void Save () {
        string jsonString = 
            JsonMapper.ToJson(gameStateVO);

        // Overwrites the whole file on every call, so each persisted setter costs one full write.
        File.WriteAllText(Application.persistentDataPath + 
                    "/" + "AngryFootballerData" , jsonString);
    }

    private void Load () {
        string dataAsJson;
        string filePath = Application.persistentDataPath + "/" +  "AngryFootballerData";

        // With no file, defaults stay in memory and nothing is written until a persisted setter
        // calls Save.
        if (!File.Exists (filePath)) {
            LoadDefaultData ();
            return;
        } else {
            try
            {
                dataAsJson = File.ReadAllText(filePath);
            }
            catch (Exception)
            {
                // A read error is replaced by an IOException naming the path; a JSON parse error
                // from ToObject is not caught here.
                throw new IOException(
                    "Failed to load save data at : " + filePath);
            }
            
            
            gameStateVO = 
                JsonMapper.ToObject<GameStateVO>(dataAsJson);
        }


    }

    public int NumTutorialViews {
        get {
            return gameStateVO.NumTutorialViews;
        }
        set {
            gameStateVO.NumTutorialViews = value;
            Save ();
        }
    }

    public bool IsPurchased {
        get {
            return gameStateVO.IsPurchased;
        }
        set {
            gameStateVO.IsPurchased = value;
            Save ();
        }
    }

    public int[] OwnedAvatarIds {
        get {
            // Returns the stored array itself, so changing its elements does not trigger a save.
            return gameStateVO.OwnedAvatarIDs;
        }
        set {
            gameStateVO.OwnedAvatarIDs = value;
            Save ();
        }
    }

    private void LoadDefaultData() {
        // Defaults give avatar ID 1 as both current and only owned avatar, not purchased, with
        // zero coins, score and tutorial views.
        gameStateVO = new GameStateVO();
        gameStateVO.CurrentAvatarID = 1;
        gameStateVO.IsPurchased = false;
        gameStateVO.OwnedAvatarIDs = new int[] {1};
        gameStateVO.CoinCount = 0;
        gameStateVO.NumTutorialViews = 0;
        gameStateVO.BestScore = 0;
    }
}
