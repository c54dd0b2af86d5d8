/*
 * Base for puzzle controllers, offering answer, next-puzzle and destroyed events for listeners.
 * CreatePuzzle only records the tutorial flag. CreatePuzzleWithDelay waits the given seconds in a
 * coroutine, then raises OnNextPuzzleRequest with the last-answer flag. OnEnable calls the
 * server-difficulty step and OnDestroy raises OnControllerDestroyed; both are virtual, so
 * overrides must call base to keep that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class GameBase : MonoBehaviour
{
    /// <summary>
    /// Pairs a count of items per question with a count of open rows.
    /// </summary>
    struct LevelParams
    {
        public int numberOfItemInQuestion;
        public int numberOfOpenRow;

        public LevelParams(int numberOfItemInQuestion, int numberOfOpenRow)
        {
            this.numberOfItemInQuestion = numberOfItemInQuestion;
            this.numberOfOpenRow = numberOfOpenRow;
        }
    }

    /// <summary>
    /// Each event starts with an empty handler, so raising it needs no null check.
    /// </summary>
    public event System.Action OnRightAnswer = () => { };
    public event System.Action OnWrongAnswer = () => { };
    public event System.Action<bool> OnNextPuzzleRequest = (a) => { };
    public event System.Action OnControllerDestroyed = () => { };

    private bool m_IsTutorial;

    [SerializeField] private GameType m_GameType;

    [SerializeField] int m_EditorTestConsecutiveRightAnsToLevelUp = 1;


    [Header("Editor Test Paramaters")]
    [SerializeField] private bool m_IsEditorTestEnable;
    [SerializeField] private int m_EditorTestLevel;
    [SerializeField] private int m_EditorTestConsecutiveRightAnsIndex;

    internal virtual void OnEnable()
    {
        UpdateLevelDifficultiesFromServer();
    }

    internal virtual void OnDestroy()
    {
        OnControllerDestroyed();
    }

    private void UpdateLevelDifficultiesFromServer()
    {

    }
    private void WrongAnswer()
    {
        OnWrongAnswer();
    }

    private void RightAnswer()
    {
        OnRightAnswer();
    }

    internal virtual void CreatePuzzleWithDelay(bool isLastAnswerWrong, float delayTime)
    {
        // The coroutine runs on this MonoBehaviour, so deactivating its GameObject or destroying
        // it drops a pending request.
        StartCoroutine(CreatePuzzleWithDelayIE(isLastAnswerWrong, delayTime));
    }

    private IEnumerator CreatePuzzleWithDelayIE(bool isLatestAnswerWrong, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        OnNextPuzzleRequest(isLatestAnswerWrong);
    }

    public virtual void CreatePuzzle(int gameDifficultyLevel, bool isTutorial)
    {
        m_IsTutorial = isTutorial;
    }

    public virtual void CreatePuzzleEditorTest(bool _isTutorial)
    {
        // Uses the inspector value m_EditorTestLevel as difficulty and goes through the virtual
        // CreatePuzzle, so subclass overrides apply.
        CreatePuzzle(m_EditorTestLevel, _isTutorial);
    }
}
