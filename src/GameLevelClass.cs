using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Generic ordered list of levels. GetLevel returns the item at the index and falls back to the
/// first item when the index is past the end. A negative index or an empty list throws, since both
/// paths index into the list.
/// </summary>
public class GameLevelClass<T>
{
    private List<T> items = new List<T>();

    public int COUNT
    {
        get { return items.Count; }
    }

    public void AddItem(T newItem)
    {
        items.Add(newItem);
    }

    public T GetLevel(int index)
    {
        if (index < items.Count)
            return items[index];
        else
            return items[0];
    }
}
