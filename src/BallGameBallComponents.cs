using UnityEngine;

public class BallGameBallComponents : MonoBehaviour
{
    [SerializeField]
    Transform myBall;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (myBall)
        {
            transform.position = myBall.transform.position;
            transform.localScale = myBall.transform.localScale;
        }

    }
}
