/*
 * Holds per-obstacle settings, a move speed and an up-and-down flag, for other code to set. The
 * fly recognises an obstacle by finding this component on the parent of the collider it touches.
 */
using UnityEngine;

public class FireflyObstacle : MonoBehaviour
{
    private float moveSpeed;
    private float posLineToDecompose;
    private bool isGoingUpDown;

    private float randomness;
    private float timeRandomness;

    public bool IsGoingUpDown
    {
        get
        {
            return isGoingUpDown;
        }

        set
        {
            isGoingUpDown = value;
        }
    }

    public float MoveSpeed
    {
        get
        {
            return moveSpeed;
        }

        set
        {
            moveSpeed = value;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        posLineToDecompose = Camera.main.ScreenToWorldPoint(new Vector3(0,Screen.height/2)).x - 4.0f;

        // The int overload of Random.Range excludes its maximum, so this stores a whole number
        // from 70 to 79.
        randomness = Random.Range(70,80);
    }
    
    // Update is called once per frame
    void Update()
    {
    }
}
