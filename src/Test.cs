/*
 * Drives a FireflyController by hand. Start finds the controller, builds the first puzzle and
 * subscribes to its next-puzzle requests. Each request, or a press of N, then builds another
 * puzzle at the current level. OnDestroy unsubscribes only if a controller was found.
 */
using MBT;
using UnityEngine;

public class Test : MonoBehaviour
{
    private FireflyController controller;
    public int level;
    public bool tutorial;
    int counter;
    public int levelUpEveryRightAnsAmount = 4;
    private void Start()
    {
        controller = FindObjectOfType<FireflyController>();
        controller.CreatePuzzle(level, tutorial);
        controller.OnNextPuzzleRequest += Controller_OnNextPuzzleRequest;
    }

    void OnDestroy()
    {
        if (controller)
            controller.OnNextPuzzleRequest -= Controller_OnNextPuzzleRequest;
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.N))
            CreatePuzzleDelay();
    }

    /// <summary>
    /// Only requests whose flag is true are counted. When the count reaches
    /// levelUpEveryRightAnsAmount it resets to 0 and level rises by one. With the default of 4, the
    /// fourth such request raises the level before its puzzle is built.
    /// </summary>
    private void Controller_OnNextPuzzleRequest(bool isLatestAnswerWrong)
    {
        if (isLatestAnswerWrong)
        {
            counter++;
            if (counter == levelUpEveryRightAnsAmount)
            {
                counter = 0;
                print("level up");
                level++;
            }
        }
        CreatePuzzleDelay();
    }

    private void Controller_OnRightAnswer(bool t)
    {
        Invoke(nameof(CreatePuzzleDelay), 1);
    }
    private void Controller_OnRightAnswer()
    {
        counter++;
        if (counter == levelUpEveryRightAnsAmount)
        {
            counter = 0;
            print("level up");
            level++;
        }
        CreatePuzzleDelay();
    }
    private void Controller_OnWrongAnswer()
    {
        CreatePuzzleDelay();
    }
    /// <summary>
    /// In tutorial mode this forces level back to 0, so level-ups never reach the puzzles that get
    /// built.
    /// </summary>
    void CreatePuzzleDelay()
    {
        if (tutorial)
        {
            level = 0;
        }
        controller.CreatePuzzle(level, tutorial);
    }
}
