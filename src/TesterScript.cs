using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class TesterScript : MonoBehaviour
{
    [SerializeField]
    private GameController gameController;

    [SerializeField]
    private GameType gameType;

    [SerializeField]
    private int lvl;

    [SerializeField]
    private LevelArchive levelArchive = new LevelArchive(20);
    private void Start()
    {
        string path = Path.Combine(Application.streamingAssetsPath, "BalanceTest.json");
        string path1 = Path.Combine(Application.streamingAssetsPath, "CardsTest.json");
        string path2 = Path.Combine(Application.streamingAssetsPath, "MathTest.json");
        string path3 = Path.Combine(Application.streamingAssetsPath, "CubesTest.json");
        string path4 = Path.Combine(Application.streamingAssetsPath, "MemoryGameTest.json");
        string path5 = Path.Combine(Application.streamingAssetsPath, "OrderTest.json");
        string path6 = Path.Combine(Application.streamingAssetsPath, "PathTest.json");
        string path7 = Path.Combine(Application.streamingAssetsPath, "ThreeTest.json");

        string finalPath = Path.Combine(Application.streamingAssetsPath, "MathTest.json");

        switch (gameType)
        {
            case GameType.BALANCE:

                finalPath = path;

                break;
            case GameType.CARD:

                finalPath = path1;

                break;
            case GameType.MATH:

                finalPath = path2;

                break;
            case GameType.CUBES:

                finalPath = path3;

                break;
            case GameType.MEMORY_CARD:

                finalPath = path4;

                break;
            case GameType.ORDER:

                finalPath = path5;

                break;
            case GameType.PATH:

                finalPath = path6;

                break;
            case GameType.THREE:

                finalPath = path7;

                break;
        }

        if (File.Exists(finalPath))
        {
            StartCoroutine(SetLevelArchiveOffline(finalPath));
        }
        else
        {
            Debug.LogWarning("error!.");
        }
    }

    public FirebaseGameLevel GetCurrentLevel()
    {

        FirebaseGameLevel firebaseGame = new FirebaseGameLevel() { gameType = gameType, gameDuration = 60 };

        return firebaseGame;
    }


    IEnumerator SetLevelArchiveOffline(string path)
    {
        string level_datas_json = string.Empty;

        if (!string.IsNullOrEmpty(path))
        {
            level_datas_json = File.ReadAllText(path);
            levelArchive = JsonUtility.FromJson<LevelArchive>(level_datas_json);
        }

        Debug.LogWarning("Loaded!.");

        yield return null;
    }
}
