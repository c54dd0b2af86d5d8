/*
 * Loads a level archive from a JSON test file in streaming assets. Start maps the serialized
 * gameType to one of eight file names and checks that the file exists. It then starts a coroutine
 * that parses the file into levelArchive with JsonUtility. GetCurrentLevel separately builds a
 * level description that carries only the configured game type and a fixed duration.
 */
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
        string balancePath = Path.Combine(Application.streamingAssetsPath, "BalanceTest.json");
        string cardsPath = Path.Combine(Application.streamingAssetsPath, "CardsTest.json");
        string mathPath = Path.Combine(Application.streamingAssetsPath, "MathTest.json");
        string cubesPath = Path.Combine(Application.streamingAssetsPath, "CubesTest.json");
        string memoryGamePath = Path.Combine(Application.streamingAssetsPath, "MemoryGameTest.json");
        string orderPath = Path.Combine(Application.streamingAssetsPath, "OrderTest.json");
        string pathGamePath = Path.Combine(Application.streamingAssetsPath, "PathTest.json");
        string threePath = Path.Combine(Application.streamingAssetsPath, "ThreeTest.json");

        // This default is kept when gameType matches none of the eight cases below.
        string finalPath = Path.Combine(Application.streamingAssetsPath, "MathTest.json");

        switch (gameType)
        {
            case GameType.BALANCE:

                finalPath = balancePath;

                break;
            case GameType.CARD:

                finalPath = cardsPath;

                break;
            case GameType.MATH:

                finalPath = mathPath;

                break;
            case GameType.CUBES:

                finalPath = cubesPath;

                break;
            case GameType.MEMORY_CARD:

                finalPath = memoryGamePath;

                break;
            case GameType.ORDER:

                finalPath = orderPath;

                break;
            case GameType.PATH:

                finalPath = pathGamePath;

                break;
            case GameType.THREE:

                finalPath = threePath;

                break;
        }

        // A missing file only logs a warning, and levelArchive keeps its serialized or initial
        // value.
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

        // gameDuration is always 60 whatever the game type; lvl plays no part in it.
        FirebaseGameLevel firebaseGame = new FirebaseGameLevel() { gameType = gameType, gameDuration = 60 };

        return firebaseGame;
    }


    /// <summary>
    /// The file is read and parsed in full on the first step, so all the work happens before the
    /// single yield. JsonUtility.FromJson builds a new LevelArchive that replaces the whole field
    /// rather than merging into it.
    /// </summary>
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
