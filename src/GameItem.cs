/*
 * Asset holding one game's artwork, code, order, base score, category and localization keys. Each
 * image property returns the small sprite when IsLowLevelDevice flags the current graphics API,
 * and the full-size one otherwise. Text properties look up I2 Localization terms. Some come from
 * stored keys, others are built from the category or game-code enum names.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Rendering;

[CreateAssetMenu(fileName = "GameItem", menuName = "Create Game Item", order = 1)]
[System.Serializable]
public class GameItem : ScriptableObject
{
    [SerializeField]
    private Sprite IconSprite;
    [SerializeField]
    private Sprite SmallIconSprite;

    [SerializeField]
    private Sprite TutorialSprite;
    [SerializeField]
    private Sprite SmallTutorialSprite;

    [SerializeField]
    private Sprite LandscapeSprite;
    [SerializeField]
    private Sprite SmallLandscapeSprite;
    [SerializeField]
    private Sprite BackgroundSprite;
    [SerializeField]
    private Sprite SmallBackgroundSprite;

    [SerializeField]
    public Sprite GameStasIconSprite;

    public GameType GameCode = GameType.NOGAME;
    public int CategoryOrder = 1;
    public int GameBaseScore = 10;
    public GameCategories Category = GameCategories.None;



    [SerializeField]
    private string NameLocalizationKey;
    [SerializeField]
    private string TutorialLocalizationKey;

    public Sprite Icon
    {
        get
        {
            if (IsLowLevelDevice()) return SmallIconSprite;
            return IconSprite;
        }
    }

    public Sprite Tutorial
    {
        get
        {
            if (IsLowLevelDevice()) return SmallTutorialSprite;
            return TutorialSprite;
        }
    }

    public Sprite Landscape
    {
        get
        {
            if (IsLowLevelDevice()) return SmallLandscapeSprite;
            return LandscapeSprite;
        }
    }

    public Sprite Background
    {
        get
        {
            if (IsLowLevelDevice()) return SmallBackgroundSprite;
            return BackgroundSprite;
        }
    }

    public string GameName => LocalizationManager.GetTranslation(NameLocalizationKey);

    /// <summary>
    /// Removes every "Game" substring from the category name, then wraps it as "UI_" + name +
    /// "_Workout_Desc".
    /// </summary>
    public string GameCategoryDescription => LocalizationManager.GetTranslation("UI_" + Category.ToString().Replace("Game", string.Empty) + "_Workout_Desc");

    public string GameCategoryName => LocalizationManager.GetTranslation("UI_" + Category.ToString());

    /// <summary>
    /// Lowercases the whole game code, then capitalizes only its first character; a code named
    /// ABC_DEF gives the key Game_Abc_def_Short_Desc.
    /// </summary>
    public string ShortDescription => LocalizationManager.GetTranslation("Game_" + FirstLetterToUpper(GameCode.ToString().ToLower()) + "_Short_Desc");

    public string TutorialDescription => LocalizationManager.GetTranslation(TutorialLocalizationKey);

    private string FirstLetterToUpper(string str)
    {
        // Null passes through. Strings of length 0 or 1 fall to ToUpper, so an empty string stays
        // empty.
        if (str == null)
            return null;

        // Longer strings keep every character after the first unchanged.
        if (str.Length > 1)
            return char.ToUpper(str[0]) + str.Substring(1);

        return str.ToUpper();
    }

    private bool IsLowLevelDevice()
    {
        // OpenGL ES 2 counts as low level. OpenGL ES 3, Metal, Vulkan and OpenGL Core do not. The
        // final return true covers every other API, Direct3D included.
        if (SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLES2) return true;
        if (SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLES3 || SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.Metal
            || SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.Vulkan || SystemInfo.graphicsDeviceType == UnityEngine.Rendering.GraphicsDeviceType.OpenGLCore)
        {
            return false;
        }
        return true;
    }
}
