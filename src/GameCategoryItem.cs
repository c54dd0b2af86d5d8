/*
 * Asset for one game category: it holds the category's images and gets its display name from I2
 * Localization with the key "UI_" followed by the enum name.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "GameCategoryItem", menuName = "Create Game Type Item", order = 1)]
[System.Serializable]
public class GameCategoryItem : ScriptableObject
{
    public GameCategories ItemGameCategory = GameCategories.None;
    private string ItemCategoryNameLocalizationKey => "UI_" + ItemGameCategory.ToString();
    public Sprite FreeGameTypeInfoImage;
    public Sprite PremiumGameTypeInfoImage;
    public Sprite LockedGameTypeImage;
    public Sprite PremiumGameTypeImage;
    public Sprite LockedImage;

    public string CategoryName => I2.Loc.LocalizationManager.GetTranslation(ItemCategoryNameLocalizationKey);
}
