/*
 * Turns local level test files into FirebaseGameLevel records. Start initializes Firebase.
 * SaveLevel then walks the serialized updatingItems list and loads each game type's LevelArchive
 * from a JSON file under StreamingAssets through LoadGameData. It fills a level with the type's
 * category, base score and a fixed duration, plus one parameter entry per step of the first level
 * data. SaveLevel reads both the FirebaseController and GameItemsController singletons.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using System.Linq;
using System.IO;
public class FirebaseDatabaseAddingController : MonoBehaviour
{
    [SerializeField] private FirebaseController firebaseController;
    /// <summary>
    /// Copied into every generated parameter's difficultyIncreaseAmount.
    /// </summary>
    [SerializeField]
    private int m_difficultyChange = 2;
    /// <summary>
    /// The same gameDuration is used for every generated level.
    /// </summary>
    [SerializeField]
    private int m_TimeOverride = 60;
    /// <summary>
    /// Game types that SaveLevel processes in list order; a type listed twice is processed twice.
    /// </summary>
    [SerializeField]
    private List<GameType> updatingItems = new List<GameType>();

    // Start is called before the first frame update
    void Start()
    {
        FirebaseController.Instance.InitFirebase();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// For each type, levelDatas[0] of the loaded archive is the source. Its count becomes
    /// maxDifficulty, and each index i yields one parameter holding var1 and var2 at i. For
    /// example, a count of 3 gives maxDifficulty 3 and three parameters, each with
    /// difficultyIncreaseAmount 2 at the default setting. The archive must contain at least one
    /// level data entry.
    /// </summary>
    public void SaveLevel()
    {
        for (int j = 0; j < updatingItems.Count; j++)
        {
            LevelArchive tempLevelArchive = new LevelArchive(20);
            GameType type = updatingItems[j];
            tempLevelArchive = LoadGameData(type);


            FirebaseGameLevel newLevel = new FirebaseGameLevel();
            newLevel.gameCategory = FirebaseController.Instance.GetCategoryFromType(type);
            newLevel.gameType = type;
            newLevel.gameParameters = new List<FirebaseGameParameters>();
            newLevel.gameDuration = m_TimeOverride;
            newLevel.maxDifficulty = tempLevelArchive.levelDatas[0].GetCount();
            // Is 0 when the type has no GameItem, as GetBaseScore returns.
            newLevel.gameBaseScore = GameItemsController.Instance.GetBaseScore(type);




            for (int i = 0; i < tempLevelArchive.levelDatas[0].GetCount(); i++)
            {

                FirebaseGameParameters tempGameParameter = new FirebaseGameParameters();
                tempGameParameter.var1 = tempLevelArchive.levelDatas[0].GetVar1(i);
                tempGameParameter.var2 = tempLevelArchive.levelDatas[0].GetVar2(i);
                tempGameParameter.difficultyIncreaseAmount = m_difficultyChange;

                newLevel.gameParameters.Add(tempGameParameter);

            }
        }



    }

    /// <summary>
    /// Maps a game type to its test JSON file under StreamingAssets and deserializes it with
    /// JsonUtility. Types with no case keep the default path. A missing file only logs a warning
    /// and returns the 20-slot archive built at the start.
    /// </summary>
    private LevelArchive LoadGameData(GameType type)
    {
        LevelArchive testArchive = new LevelArchive(20);

        string _jsonBalance = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/BalanceTest.json");
        string _jsonCards = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/CardsTest.json");
        string _jsonMath = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/MathTest.json");
        string _jsonCubes = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/CubesTest.json");
        string _jsonMemory = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/MemoryGameTest.json");
        string _jsonOrder = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/OrderTest.json");
        string _jsonPath = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/PathTest.json");
        string _jsonThree = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/ThreeTest.json");
        string _jsonBigger = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/ChoseBiggerTest.json");

        string _jsonMultiple = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/MultipleTest.json");
        string _jsonEgg = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/EggDummyTest.json");
        string _jsonPuzzle = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/PuzzleDummyTest.json");
        string _jsonBee = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/BeeTest.json");
        string _jsonColorMatch = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/ColorMatchDummyTest.json");
        string _jsonDifferentOne = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/DifferentOneTest.json");
        string _jsonDoubleMemory = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/DoubleMemoryTest.json");
        string _jsonFishing = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/FishingTest.json");
        string _jsonMemoryGrid = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/MemoryGridTest.json");
        string _jsonFireFly = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/FireFlyTest.json");
        string _jsonCorrectOne = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/CorrectOneTest.json");
        string _jsonPaperPlane = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/PaperPlaneTest.json");
        string _jsonStroop = System.IO.Path.Combine(Application.streamingAssetsPath, "TestLevels/MathTest.json");

        string _json = _jsonStroop;

        switch (type)
        {
            case GameType.BALANCE:
                _json = _jsonBalance;
                break;
            case GameType.CARD:
                _json = _jsonCards;
                break;
            case GameType.MATH:
                _json = _jsonMath;
                break;
            case GameType.CUBES:
                _json = _jsonCubes;
                break;
            case GameType.MEMORY_CARD:
                _json = _jsonMemory;
                break;
            case GameType.ORDER:
                _json = _jsonOrder;
                break;
            case GameType.PATH:
                _json = _jsonPath;
                break;
            case GameType.THREE:
                _json = _jsonThree;
                break;
            case GameType.BIGGER:
                _json = _jsonBigger;
                break;
            case GameType.EGG:
                _json = _jsonEgg;
                break;
            case GameType.MULTIPLE:
                _json = _jsonMultiple;
                break;
            case GameType.PUZZLE:
                _json = _jsonPuzzle;
                break;
            case GameType.BEE:
                _json = _jsonBee;
                break;
            case GameType.COLORMATCH:
                _json = _jsonColorMatch;
                break;
            case GameType.DIFFERENTONE:
                _json = _jsonDifferentOne;
                break;
            case GameType.DOUBLEMEMORY:
                _json = _jsonDoubleMemory;
                break;


            case GameType.MEMORY_GRID:
                _json = _jsonMemoryGrid;
                break;

            case GameType.FIREFLY:
                _json = _jsonFireFly;
                break;
            case GameType.FISHING:
                _json = _jsonFishing;
                break;
            case GameType.CORRECT_ONE:
                _json = _jsonCorrectOne;
                break;

            case GameType.PAPERPLANE:
                _json = _jsonPaperPlane;
                break;
              
        }

        if (File.Exists(_json))
        {
            string dataAsJson = string.Empty;

            // Data we read from the json file.
            if (!string.IsNullOrEmpty(_json))
            {
                dataAsJson = File.ReadAllText(_json);
                testArchive = JsonUtility.FromJson<LevelArchive>(dataAsJson);
                return testArchive;
            }
        }
        else
        {
            Debug.LogWarning("error!.");
        }
        return testArchive;
    }

}
