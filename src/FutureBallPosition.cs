/*
 * Moves this marker to where the ball will be T seconds ahead in a straight line. When that point
 * would cross a side wall at x ±8.75 or the far wall at z 8.25, the marker mirrors the step on
 * that axis instead. A racket collision sets hit, which overrides the prediction for one physics
 * step. While the ball is inactive, T and change are set from S.updown.
 */
using UnityEngine;

public class FutureBallPosition : MonoBehaviour
{
    public GameObject ball;
    float starx;
    float starz;
    int hit;
    public ball S;
    float T;
    public int change;

    // Use this for initialization
    void Start()
    {
        change = 1;
        T = 0.47f;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        Vector3 ballpos = ball.transform.position;
        Vector3 vec = ball.transform.GetComponent<Rigidbody>().velocity;

        //マルチボール未対応
        if((ballpos.z + (vec.z) * T > 8.25f && ballpos.x + (vec.x) * T > 8.75f ) ||
                (ballpos.z + (vec.z) * T > 8.25f && ballpos.x + (vec.x) * T < -8.75f))
        {
            // Beyond the far wall and a side wall at once, both components are reversed.
            transform.position = new Vector3(ballpos.x + (-vec.x) * T, 2f, ballpos.z + (-vec.z) * T);
        }
        else if (ballpos.x + (vec.x) * T > 8.75f)
        {
            // Only the crossed axis is mirrored. With ball x 8, vx 4 and T 0.47, 8 + 1.88 = 9.88 >
            // 8.75, so the marker goes to x 8 - 1.88 = 6.12.
            transform.position = new Vector3(ballpos.x + (-vec.x) * T, 2f, ballpos.z + (vec.z) * T);
        }
        else if (ballpos.z + (vec.z) * T > 8.25f)
        {
            transform.position = new Vector3(ballpos.x + (vec.x) * T, 2f, ballpos.z + (-vec.z) * T);
        }
        else if (ballpos.x + (vec.x) * T < -8.75f)
        {
            transform.position = new Vector3(ballpos.x + (-vec.x) * T, 2f, ballpos.z + (vec.z) * T);
        }
        else
        {
            transform.position = new Vector3(ballpos.x + (vec.x) * T, 2f, ballpos.z + (vec.z) * T);
        }

        // Entering the racket (hit 1) mirrors x. Leaving it (hit 2) uses the plain forward point.
        // Either case is then cleared.
        if (hit == 1)
        {
            transform.position = new Vector3(ballpos.x + (-vec.x) * T, 2f, ballpos.z + (vec.z) * T);
            hit = 0;
        }
        if (hit == 2)
        {
            transform.position = new Vector3(ballpos.x + (vec.x) * T, 2f, ballpos.z + (vec.z) * T);
            hit = 0;
        }

        if (!ball.activeSelf)
        {
            // The look-ahead shrinks with S.updown: 2 gives T = 0.235. change records 1 or 2, or 3
            // for any other value.
            T = 0.47f / S.updown;

            if (S.updown == 1)
            {
                change = 1;
            }
            else if (S.updown == 2)
            {
                change = 2;
            }
            else
            {
                change = 3;
            }
        }

    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Racket")
        {
            hit = 1;
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.tag == "Racket")
        {
            hit = 2;
        }
    }
}
