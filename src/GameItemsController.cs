/*
 * Keeps the inspector list of GameItem entries and answers lookups by game type or category. It
 * also holds a FreeGames list that other code resets and fills by type index. Start builds a
 * type-keyed dictionary used by GetSpecificGameItem and AddFreeGame. The other queries run LINQ
 * over the list and work before Start, while those two return null or throw until Start has run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class GameItemsController : GenericSingletonClass<GameItemsController>
{

    [SerializeField] private List<GameItem> GameItems = new List<GameItem>();
    private Dictionary<GameType, GameItem> GameItemsDic = new Dictionary<GameType, GameItem>();

    public List<GameItem> FreeGames = new List<GameItem>();


    // Start is called before the first frame update
    void Start()
    {
        if (GameItems.Count > 0)
        {
            // Each GameCode must be unique or Add throws. The ordering has no effect on lookups.
            foreach (GameItem item in GameItems.OrderBy(x => x.CategoryOrder))
            {
                GameItemsDic.Add(item.GameCode, item);
            }
        }
    }

    public GameItem GetSpecificGameItem(GameType type)
    {
        if (GameItemsDic.ContainsKey(type)) return GameItemsDic[type];
        return null;
    }

    public List<GameItem> GetGamesInGivenCategory(GameCategories category)
    {
        return GameItems.Where(x => x.Category == category).OrderBy(x => x.CategoryOrder).ToList();
    }


    /// <summary>
    /// Random.Range with int bounds excludes the maximum, so for 4 matching items the index runs
    /// from 0 to 3. The category must have at least one item.
    /// </summary>
    public GameItem GetRamdomGameInGivenCategory(GameCategories category)
    {
        var index = Random.Range(0, GameItems.Count(x => x.Category == category));
        return GameItems.Where(x => x.Category == category).ToList()[index];

    }

    public List<GameType> GetGameTypesInGivenCategory(GameCategories category)
    {
        List<GameType> items = new List<GameType>();

        items = GameItems.Where(x => x.Category == category).Select(x => x.GameCode).ToList();

        return items;
    }

    public void ResetFreeGames()
    {
        FreeGames.Clear();
    }

    /// <summary>
    /// indx is cast to GameType, so it must be the numeric value of a type present in GameItemsDic,
    /// or the lookup throws.
    /// </summary>
    public void AddFreeGame(int indx)
    {
        FreeGames.Add(GameItemsDic[(GameType)indx]);
    }

    /// <summary>
    /// NOGAME and types with no GameItem both map to None.
    /// </summary>
    public GameCategories GetGameCategoryFromType(GameType gameType)
    {
        if (gameType == GameType.NOGAME)
        {
            return GameCategories.None;
        }
        else if (GameItems.Where(x => x.GameCode == gameType).FirstOrDefault() != null)
        {
            return GameItems.Where(x => x.GameCode == gameType).FirstOrDefault().Category;
        }
        else
            return GameCategories.None;
    }

    public int GetBaseScore(GameType gameType)
    {
        GameItem item = GameItems.Where(x => x.GameCode == gameType).FirstOrDefault();
        return item != null ? item.GameBaseScore : 0;
    }


}
