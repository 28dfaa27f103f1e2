/*
 * Each frame, projects the ball ahead by speed along its normalized velocity. It then takes the z
 * distance to a point 0.25 in front of the racket. Below 0.75, Collision flips the negative z of
 * the stored direction. moveDir is rebuilt from the velocity on the next frame.
 */
using UnityEngine;

public class phigic : MonoBehaviour
{
    public GameObject ball;
    float speed;
    public GameObject Racket;
    Vector3 moveDir;

    // Use this for initialization
    void Start()
    {
        speed = BlockNumber.Speed();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 Fracketpos = Racket.transform.position;
        Vector3 tRacketpos = new Vector3(Fracketpos.x, Fracketpos.y, Fracketpos.z + 0.25f);

        Rigidbody rb = ball.transform.GetComponent<Rigidbody>();

        moveDir = rb.velocity.normalized;

        // With the ball at z -5 moving along -z, speed 3.5 and the racket at z -9: d.z = -5 - 3.5
        // + 8.75 = 0.25, which is under 0.75, so Collision runs.
        Vector3 d = ball.transform.position + moveDir * speed - tRacketpos;
        float h = Vector3.Dot(d, new Vector3(0f,0f,1f));
        if(h < 0.75f)
        {
            Collision();
        }
        Debug.Log("d:" + d);
        
        Debug.Log("h:" + h);
    }

    private void Collision()
    {
        Vector3 normal = new Vector3(0f, 0f, 1f);

        float dot = Mathf.Abs(Vector3.Dot(moveDir, normal));
        Vector3 ReflectVec = moveDir + 2f * normal * dot;

        moveDir = ReflectVec;

        Debug.Log("----------------------------------------col:" + moveDir);
    }


}
