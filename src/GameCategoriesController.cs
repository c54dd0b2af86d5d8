/*
 * Indexes the inspector list of GameCategoryItem by category on Start. Lookups return null for
 * categories without an entry, and also before Start runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameCategoriesController : GenericSingletonClass<GameCategoriesController>
{
    [SerializeField] private List<GameCategoryItem> GameCategoryItems = new List<GameCategoryItem>();
    private Dictionary<GameCategories, GameCategoryItem> GameCategoryItemsDic = new Dictionary<GameCategories, GameCategoryItem>();

    // Start is called before the first frame update
    void Start()
    {
        if(GameCategoryItems.Count > 0)
        {
            foreach(GameCategoryItem item in GameCategoryItems)
            {
                // A repeated category makes Add throw, so each category may appear only once in
                // the list.
                GameCategoryItemsDic.Add(item.ItemGameCategory, item);
            }
        }
    }

    public GameCategoryItem GetSpecificGameCategoryItem(GameCategories type)
    {
        if (GameCategoryItemsDic.ContainsKey(type)) return GameCategoryItemsDic[type];

        return null;
    }

     
}
