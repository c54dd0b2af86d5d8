/*
 * Runs a swipe-to-throw round with two targets and two balls. OnEnable subscribes to CrossInput
 * touch events and fills the lists from the children of targetRoot and ballsRoot, so CreatePuzzle
 * must come after enabling and needs at least two children under each root. A touch start picks a
 * ball by a 2D ray. The touch end turns the screen-space swipe into world space. If the swipe
 * rises more than one unit, the ball is thrown with an impulse and its fall check is armed 0.2
 * seconds later. OnDestroy raises OnControllerDestroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallGameController : MonoBehaviour
{
    public event System.Action OnRightAnswer = () => { };
    public event System.Action OnWrongAnswer = () => { };
    public event System.Action<bool> OnNextPuzzleRequest = (a) => { };
    public event System.Action OnControllerDestroyed = () => { };
    [SerializeField]
    Transform targetSpawnPt, ballSpawnPt;
    [SerializeField]
    Transform targetRoot, ballsRoot;
    List<BallGameBall> balls = new List<BallGameBall>();
    List<BallGameTarget> targets = new List<BallGameTarget>();

    BallGameBall selectedBall;
    Vector2 firstInput;

    public void CreatePuzzle(int gameDifficultyLevel, bool _isTutorial)
    {
        SpawnTarget();
        SpawnBall();
    }

    void OnEnable()
    {
        CrossInput.OnTouchStartDetected += CrossInput_OnTouchStartDetected;
        CrossInput.OnTouchEndDetected += CrossInput_OnTouchEndDetected;

        // The lists are rebuilt on each enable; the handlers InitBalls attaches here are removed
        // again in OnDisable, so repeated enabling does not stack them.
        InitTargets();
        InitBalls();
    }
    void OnDisable()
    {
        CrossInput.OnTouchStartDetected -= CrossInput_OnTouchStartDetected;
        CrossInput.OnTouchEndDetected -= CrossInput_OnTouchEndDetected;
        foreach (BallGameBall ball in balls)
        {
            ball.OnBallHit -= Handle_OnBallHit;
        }
    }

    void OnDestroy()
    {
        OnControllerDestroyed();
    }

    void CrossInput_OnTouchStartDetected(Vector2 inputPosition)
    {
        // selectedBall stays null when the ray hits no BallGameBall, and then the matching touch
        // end does nothing.
        selectedBall = Util.Ray2DFromMainCamera<BallGameBall>(inputPosition);
        if (selectedBall)
        {
            firstInput = inputPosition;

        }
        else
        {
            firstInput = Vector2.zero;
        }

    }
    void CrossInput_OnTouchEndDetected(Vector2 inputPosition)
    {

        if (selectedBall)
        {
            // firstInput and inputPosition are screen coordinates, so both are converted through
            // the main camera before subtracting.
            Vector2 oldPos = Camera.main.ScreenToWorldPoint(firstInput);
            Vector2 newPos = Camera.main.ScreenToWorldPoint(inputPosition);

            Vector2 dir = newPos - oldPos;
            print(dir);
            // Only swipes rising more than one world unit throw, and the vector is doubled; e.g. a
            // swipe of (0.5, 1.5) becomes an impulse of (1, 3), while (2, 0.8) is ignored.
            if (dir.y > 1)
            {
                dir.y *= 2;
                dir.x *= 2;
                selectedBall.GetComponent<Rigidbody2D>().AddForce(dir, ForceMode2D.Impulse);
                selectedBall.AnimateScaleDown();

                // Until this coroutine sets checkFalling, the ball's Update makes no fall test, so
                // the ball keeps its collider through the first 0.2 seconds of flight.
                StartCoroutine(SetCheckFalling(selectedBall));


            }
        }
    }

    void RightAnswer()
    {

    }

    void WrongAnswer()
    {
    }

    IEnumerator NextPuzzleRequestWithDelay(bool isLastAnsWrong)
    {
        yield return new WaitForSeconds(0f);
        OnNextPuzzleRequest(isLastAnsWrong);
    }

    void SpawnTarget()
    {
        // Indices 0 and 1 must exist. Each target is re-enabled, reset and placed one unit left or
        // right of the spawn point before its fall tween starts.
        targets[0].gameObject.SetActive(true);
        targets[0].ResetTarget();
        targets[0].transform.position = targetSpawnPt.position + Vector3.left;
        targets[0].StartFalling();


        targets[1].gameObject.SetActive(true);
        targets[1].ResetTarget();
        targets[1].transform.position = targetSpawnPt.position + Vector3.right;
        targets[1].StartFalling();
    }
    void SpawnBall()
    {
        // Each ball is reset first, clearing velocity, scale and its tween, then placed 1.5 units
        // to either side of ballSpawnPt and activated.
        balls[0].ResetBall();
        balls[0].transform.position = ballSpawnPt.position + Vector3.left * 1.5f;
        balls[0].gameObject.SetActive(true);
        balls[1].ResetBall();
        balls[1].transform.position = ballSpawnPt.position + Vector3.right * 1.5f;
        balls[1].gameObject.SetActive(true);
    }

    void InitBalls()
    {
        balls.Clear();
        // Every child must carry a BallGameBall, since the handler is attached through the list
        // entry right after it is added.
        for (int i = 0; i < ballsRoot.childCount; i++)
        {
            balls.Add(ballsRoot.GetChild(i).GetComponent<BallGameBall>());
            balls[i].OnBallHit += Handle_OnBallHit;
        }
    }

    private void Handle_OnBallHit(BallGameBall ball)
    {
        print("hit");

    }

    void InitTargets()
    {
        targets.Clear();
        // Enumerating a Transform visits its direct children in hierarchy order.
        foreach (Transform t in targetRoot)
        {
            targets.Add(t.GetComponent<BallGameTarget>());
        }
    }

    IEnumerator SetCheckFalling(BallGameBall ball)
    {
        yield return new WaitForSeconds(0.2f);

        ball.checkFalling = true;

    }
}
