/*
 * Keeps the chosen skin index and a map from skin id to an unlocked flag, both in the game
 * database. Start loads a copy of the SkinGenerator asset and the saved map. The getters then look
 * up entries by array position.
 */
using BrataRen.Framework.Services;
using System.Collections.Generic;
using UnityEngine;
using BrataRen.Six.Util;

[System.Serializable]
public class SkinSaveData {
    /// <summary>
    /// True marks a skin as unlocked; after Init every catalogue id has an entry.
    /// </summary>
    public Dictionary<int, bool> savedData = new Dictionary<int, bool>();
}

public class SkinManager : IProvider {
    private int skinNumber;

    private SkinGenerator skinGenerator;

    private SkinSaveData savedSkinData;

    /// <summary>
    /// Either branch leaves id i unlocked, and then the whole map is saved again.
    /// </summary>
    public void SetSkinSavedData(int i) {

        if(savedSkinData.savedData.ContainsKey(i)) {
            Debug.Log("Changed key " + i);
            savedSkinData.savedData[i] = true;
        } else {
            Debug.Log("Added key " + i);
            savedSkinData.savedData.Add(i, true);
        }


        SaveSkinData();
    }

    public int GetSkinId() {

        return GameServices.GetDB().GetInt(GameConfig.CURRENT_SKIN_KEY, 0);
    }

    public void SetSkin(int newSkinIndex) {
        GameServices.GetDB().SetInt(GameConfig.CURRENT_SKIN_KEY, newSkinIndex);
    }

    /// <summary>
    /// The stored value is used as an array position and is not matched against the id field.
    /// skinGenerator stays null until Start has run Init.
    /// </summary>
    public SkinGenerator.SkinData GetSkin() {
        return skinGenerator.skinData[GetSkinId()];
    }
    public SkinGenerator.SkinData GetSkinAtIndex(int skinId) {
        return skinGenerator.skinData[skinId];
    }

    public Sprite GetSkinSprite() {
        return skinGenerator.skinData[GetSkinId()].sprite;
    }

    public GameObject GetSkinExtraGo() {
        return skinGenerator.skinData[GetSkinId()].extraGo;
    }
    public Color GetCollisionColors() {
        return skinGenerator.skinData[GetSkinId()].particleColor;
    }

    public SkinGenerator GetSkinGenerator() {
        return skinGenerator;
    }

    public SkinSaveData GetSavedSkinData() {

        return savedSkinData;

    }

    public void SaveSkinData() {
        var save = Json.Serialize(savedSkinData);
        Debug.Log(save);
        GameServices.GetDB().SetString(GameConfig.SKIN_DATA_KEY, save);
    }

    private void Init() {
        var skinGeneratorAsset = Resources.Load<SkinGenerator>("SkinGenerator");
        // Works on a copy, so runtime changes leave the loaded asset untouched.
        skinGenerator = GameObject.Instantiate(skinGeneratorAsset);

        if(GameServices.GetDB().HasKey(GameConfig.SKIN_DATA_KEY)) {
            string skinData = GameServices.GetDB().GetString(GameConfig.SKIN_DATA_KEY, string.Empty);
            savedSkinData = Json.Deserialize<SkinSaveData>(skinData);
        }
        // Also covers missing saved data: skin 0 starts unlocked and is written at once.
        if(savedSkinData == null) {
            savedSkinData = new SkinSaveData();
            savedSkinData.savedData.Add(0, true);
            SaveSkinData();
        }

        // The count test skips the scan when the map already has as many entries as the catalogue.
        // With 3 entries and 5 skins, each missing id is added as locked and the map is saved.
        if(savedSkinData.savedData.Count < skinGenerator.skinData.Length) {

            for(int i = 0; i < skinGenerator.skinData.Length; i++) {

                if(!savedSkinData.savedData.ContainsKey(skinGenerator.skinData[i].id)) {

                    savedSkinData.savedData.Add(skinGenerator.skinData[i].id, false);
                }
            }
            SaveSkinData();
        }
    }

    #region IProvider
    public void Awake() {
    }

    public void Start() {
        Init();
    }

    public void Destroy() {
    }
    #endregion
}
