/*
 * Puts an arrow at the predicted ball position, at height 1, turned along the direction from the
 * ball to that point. It hides itself at start and whenever the ball passes z -9.5. It reappears
 * 4.14 seconds or 1.54 seconds later.
 */
using UnityEngine;

public class Direction : MonoBehaviour
{
    [SerializeField]
    public GameObject ball;
    [SerializeField]
    public GameObject FutureBall;
    // Use this for initialization
    void Start()
    {
        gameObject.SetActive(false);
        Invoke("Replay", 4.14f);
    }

    // Update is called once per frame
    void Update()
    {

        float angle = GetAngle(ball.transform.position, FutureBall.transform.position);

        transform.rotation = Quaternion.Euler(0f,angle+135f,0f);
        Vector3 pos = ball.transform.position;
        Vector3 posr = FutureBall.transform.position;

        transform.position = new Vector3(posr.x,1f,posr.z);

        if(pos.z <= -9.5)
        {
            gameObject.SetActive(false);
            Invoke("Replay", 1.54f);
        }

    }

    void Replay()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Heading in degrees on the ground plane, measured from +z toward +x and mapped into 0 to 360.
    /// A target straight along +x gives 90, and one along -x gives 270.
    /// </summary>
    private float GetAngle(Vector3 ball, Vector3 futureball)
    {
        // ターゲットの方向ベクトルを求める
        var dt = futureball - ball;

        // ターゲットへの方向ベクトルからZ軸の回転量を求める
        var rotateZ = Mathf.Atan2(dt.x, dt.z) * Mathf.Rad2Deg;

        if (rotateZ < 0)
        {
            rotateZ += 360;
        }

        return rotateZ;
    }
}
