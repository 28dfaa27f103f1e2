using UnityEngine;
using UnityEngine.UI;

public class FireEffects : MonoBehaviour
{
    public GameObject Ball;
    Rigidbody rb;
    Vector3 vec;
    Vector2 vel;
    float rot;
    float Rad;
    
    // Start is called before the first frame update
    void Awake()
    {
        rb = Ball.GetComponent<Rigidbody>();
        rot = 0;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        vec = rb.velocity;
        vel = new Vector2(vec.x, vec.z);
        rot = Mathf.Atan2(vel.x, vel.y);
        
        Rad = rot * (180 / Mathf.PI);
        
        transform.localRotation = Quaternion.Euler (0, 180 + Rad, 0);
        
        
    }
   
}
