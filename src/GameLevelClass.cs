using System.Collections.Generic;
using UnityEngine;

public class GameLevelClass<T>
{
    private List<T> item = new List<T>();

    public int COUNT
    {
        get { return item.Count; }
    }

    public void AddItem(T newItem)
    {
        item.Add(newItem);
    }

    public T GetLevel(int index)
    {
        if (index < item.Count)
            return item[index];
        else
            return item[0];
    }
}
