/*
 * Serializable level definitions: an archive holds a fixed array of LevelData, and each LevelData
 * carries a number, a time, three star thresholds, an optional tutorial game type and an ordered
 * list of segments. Segments are added from one-letter game codes and read back by index, either
 * whole or field by field, and GetLevelTypeCount tallies how many segments each game type has.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class LevelArchive
{
    public LevelData[] levelDatas;
    /// <summary>
    /// Write position for Add; it is a private field without SerializeField, so Unity does not
    /// serialize it and it starts at 0 after loading.
    /// </summary>
    int index;

    public LevelArchive(int level_count = 20)
    {
        // Every slot is pre-filled with a placeholder numbered by its index and given a time of
        // 10.
        levelDatas = new LevelData[level_count]; 
        for (int i = 0; i < level_count; i++)
        {
            levelDatas[i] = new LevelData(i, 10); 
        }
    }

    public void Add (LevelData level)
    {
        // Overwrites slots in order from 0; after level_count calls, the next one runs past the
        // end of the array and throws.
        levelDatas[index] = level;
        index++;
    }
}

[Serializable]
public class LevelData
{
    [SerializeField]
    public int level_number;
    [SerializeField]
    public int level_time;
    [SerializeField]
    public int[] star_scores;
    [SerializeField]
    public GameType tutorial_type;
    [SerializeField]
    private List<LevelSegment> levelSegments;

    public LevelData(int level_number, int level_time, GameType tutorial_type = GameType.NOGAME) {
        this.level_time = level_time;
        this.level_number = level_number;
        this.tutorial_type = tutorial_type;

        levelSegments = new List<LevelSegment>();
        // Default thresholds in ascending order, one per star.
        star_scores = new int[3];
        star_scores[0] = 20000;
        star_scores[1] = 50000;
        star_scores[2] = 80000; 
    }

    public void AddLevelPart (char level_type, int var1, int var2)
    {
        GameType temp_type;
        switch(level_type)
        {
            case 'B':
                temp_type = GameType.BALANCE;
                break;
            case 'C':
                temp_type = GameType.CARD;
                break;
            case 'P':
                temp_type = GameType.PATH;
                break;
            case 'O':
                temp_type = GameType.ORDER;
                break;
            case 'K':
                temp_type = GameType.CUBES;
                break;
            case 'T':
                temp_type = GameType.THREE;
                break;
            case 'M':
                temp_type = GameType.MEMORY_CARD;
                break;
            // Any letter not listed maps to NOGAME and is still added as a segment.
            default:
                temp_type = GameType.NOGAME;
                break;
        }
        LevelSegment temp_segment = new LevelSegment(temp_type, var1, var2);
        levelSegments.Add(temp_segment);
    }

    public LevelSegment GetLevelSegment (int i)
    {
        return levelSegments[i];
    }

    public GameType GetGameType (int i) {
        return levelSegments[i].gameType;
    }

    public int GetVar1 (int i) {
        return levelSegments[i].var1;
    }

    public int GetVar2(int i) {
        return levelSegments[i].var2;
    }

    public int GetCount () {
        return levelSegments.Count;
    }

    /// <summary>
    /// Only game types that occur get a key; for example, segments C, C, B give {CARD: 2, BALANCE:
    /// 1}.
    /// </summary>
    public Dictionary<GameType, int> GetLevelTypeCount () {
        Dictionary<GameType, int> game_count = new Dictionary<GameType, int>();
        for (int i = 0; i < levelSegments.Count; i++) {
            if (!game_count.ContainsKey (levelSegments [i].gameType)) {
                game_count.Add (levelSegments [i].gameType, 1);
            } else {
                game_count [levelSegments [i].gameType]++;
            }
        }
        return game_count;
    }
}

[Serializable]
public class LevelSegment
{
    public GameType gameType;
    public int var1;
    public int var2;
    public LevelSegment(GameType gameType, int var1, int var2)
    {
        this.gameType = gameType; 
        this.var1 = var1;
        this.var2 = var2;
    }
}
