/*
 * Asset holding the skin catalogue, with one entry per skin: sprite, price, particle color,
 * background, extra object and date strings.
 */
using UnityEngine;

public class SkinGenerator : ScriptableObject {
    [System.Serializable]
    public struct SkinData {
        public int id;
        public Sprite sprite;
        public int price;
        public Color particleColor;
        public bool isSpecial;
        public Sprite bgSprite;
        public GameObject extraGo;
        public int themeId;
        public string startDate;
        public string endDate;
        public bool isFiller;
    }
    public SkinData[] skinData;
}
