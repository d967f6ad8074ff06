/*
 * Loads an endless level by number from the JSON resource "EndlessLevels/level_<n>", returning
 * null when that resource does not exist.
 */
using UnityEngine;

using BrataRen.Framework;
using BrataRen.Framework.Services;

using Newtonsoft.Json;
using BrataRen.Six.Util;

public class LevelManager : MonoBehaviour
{
    public static LevelData LoadEndlessLevel(int level)
    {
        string resourceName = "EndlessLevels/level_" + level;
        TextAsset json = Resources.Load(resourceName) as TextAsset;

        if (json == null)
        {
            return null;
        }
            
        return JsonConvert.DeserializeObject<LevelData>(json.text);
    }   
}
