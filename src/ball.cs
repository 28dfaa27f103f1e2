/*
 * Moves the ball and reacts to what it hits. Awake applies Option settings, Start reads speed from
 * BlockNumber, and S launches the ball 4.1 seconds later. Update copies the Rigidbody velocity
 * into vec, scaled by 10000, and applies speed boosts. OnCollisionEnter reads vec to keep the
 * heading through blocks in supermode, reflect off walls and hold a minimum speed per axis through
 * delayed speedChange calls. The bottom wall hides and resets the ball, increments NextBall and
 * schedules Replay while NextBall is under 2.
 */
using UnityEngine;
public class ball : MonoBehaviour
{
	public int @add;
    private float stop;
    public GameObject explosionPrefab;
    public LayerMask levelMask;
    public CountDown Starttime;
    public AudioClip Sound2;
    public AudioSource blockbomb;
    public GameObject Drop;
    public int Argment = 0;

    [SerializeField] private float speed;
    /// <summary>
    /// Set to 0 or 1 only in Start; 1 flips the sideways sign, so every launch and relaunch goes to
    /// the same side.
    /// </summary>
    private int random; //乱数用
    public AudioSource Bgm;
    public GameObject NextGameCanvas;
    /// <summary>
    /// Velocity times 10000, refreshed every Update; collision handlers read the previous frame's
    /// value and write it back divided by 10000.
    /// </summary>
    private Vector3 vec;
    private bool change_flag;
    private bool start_flag;
    /// <summary>
    /// Count of active speed boosts; the down arrow only acts while it is above zero.
    /// </summary>
    public int secletspeed;
    public GameObject seclet;
    private int nowspeed;
    private Rigidbody rb;
    private bool Pause;
    private Vector3 Pausevel;
    public GameObject outParticle;
    public AudioSource raiseAudio;
    public GameObject explosionParticle;
    public GameObject RacketParticle;
    private bool supermode_flag;
    public Material[] materials;
    private bool rapidsystem_flag;
    public AudioSource RapidSound;
    public GameObject FireEffect;

    private float speed_rand_x;  //上下ランダム速度
    private float speed_rand_z;  //左右ランダム速度

    private Vector3 pos;//場所

    private Transform myTransform;

    public TrailRenderer Trail;
    private int Hit_sum;
    /// <summary>
    /// Number of 10-hit boosts already granted in stage-select mode.
    /// </summary>
    private int pow;
    /// <summary>
    /// Lost-ball counter: it starts at BlockNumber.BallLife, the bottom wall raises it, and BallHP
    /// watches it for changes.
    /// </summary>
    public int NextBall = -1;
    public int updown = 1;
    public int hit_sum{ get {return Hit_sum;} private set {Hit_sum= value;}}
    /// <summary>
    /// Minimum absolute speed per axis in vec units; 20000 equals a real velocity of 2 units per
    /// second.
    /// </summary>
    private float mindata=20000;
    private float BallPosition_z=-2f;
    private void Awake()    //コンポーネント初期化
    {
        start_flag=false;
        if(Option.Rapid==1)
        {
            rapidsystem_flag=true;
        }else{
            rapidsystem_flag=false;
        }

        if(Option.Trail_Color==0)
        {
            Trail.enabled=true;
        }else if(Option.Trail_Color==1)
        {
            Trail.enabled=true;
        }else{
            Trail.enabled=false;
        }
        // Trail time and the x and z scale grow with Ball_Size while y stays 1.5, so Ball_Size 2
        // gives a 1-second trail and a 3 by 1.5 by 3 ball.
        Trail.time=0.5f*Option.Ball_Size;
        this.GetComponent<Transform>().localScale=new Vector3(1.5f*Option.Ball_Size,1.5f,1.5f*Option.Ball_Size);
        hit_sum=0;
        pow=0;
    }
    void Start()//起動前の処理
    {

        myTransform=transform;
       Pause=true;

       secletspeed=0;
       @add = 0;
       speed = BlockNumber.Speed();
       random = Random.Range(0, 2);
       Invoke("S",4.1f);

       rb= transform.GetComponent<Rigidbody>(); 
       
        nowspeed = BlockNumber.UP();
        NextBall=BlockNumber.BallLife;
    }

    /// <summary>
    /// Applies an impulse of speed along -forward plus a sideways part of speed times a random 0.2
    /// to 1. With speed 10, random 1 and a draw of 0.5, that is -forward*10 plus right*-5. The next
    /// Update replaces the vec set here.
    /// </summary>
    void S()
    {
        int a = 1;
        if(random==1)
        {
        a *= -1;
        }
        speed_rand_x = Random.Range(0.2f, 1f);    //上下ランダム速度
        vec=new Vector3(10000f*speed,0f,10000f*(speed*a*speed_rand_x));
        Vector3 velocity = -this.transform.forward*speed + this.transform.right*(speed*a*speed_rand_x);
        GetComponent<Rigidbody>().AddForce(velocity, ForceMode.Impulse);
       
       if(Option.BGM_Swich==false)
       {
           Bgm.Play();
       }
    }

    void Vect()
    {
        Rigidbody r= transform.GetComponent<Rigidbody>(); 
        vec=r.velocity*10000f;
    }
    void Update()
    {
        pos = myTransform.position;
        Rigidbody r= transform.GetComponent<Rigidbody>(); 
        vec=r.velocity*10000f;

        // Each up arrow multiplies speed, used by later launches, by 1.2 and the current velocity
        // by 1.25. It also counts the boost, so the down arrow can reverse at most that many.
        if(Input.GetKeyDown(KeyCode.UpArrow))
        {
            seclet.SetActive(true);
            speed*=1.2f;
            r.velocity=(vec/10000f)*1.25f;
            secletspeed++;
        }

        if(Input.GetKeyDown(KeyCode.DownArrow)&&secletspeed>0)
        {
            seclet.SetActive(true);
            speed/=1.2f;
            r.velocity=(vec/10000f)/1.25f;
            secletspeed--;
        }
        if(NextGameCanvas.activeSelf==true)
        {
            Bgm.Stop();
        }

        // In stage-select mode one boost is granted each time hit_sum reaches a new multiple of
        // 10: at 20 hits with pow 1, pow becomes 2 and one boost applies.
        if(Option.select_stage==true&&hit_sum/10>pow)
        {
            pow=hit_sum/10;
            seclet.SetActive(true);
            speed*=1.2f;
            r.velocity=(vec/10000f)*1.25f;
            secletspeed++;
        }
    }

    void Late()
    {
        start_flag=true;
    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// Relaunches after a lost ball. It clears supermode and its material, keeps only vertical
    /// velocity and applies an impulse like S's, with the same side sign but a new random angle.
    /// speed keeps the boosts applied so far, while hit_sum and pow reset. In stage-select mode the
    /// boost count also returns to zero and BlockNumber.up to 3.
    /// </summary>
    void Replay()
    {
        Drop.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
       if(supermode_flag==true)
       {
            FireEffect.SetActive(false);
            supermode_flag=false;
            this.gameObject.GetComponent<Renderer>().material = materials[0];
       }
       if(Option.BGM_Swich==false)
       {
            Bgm.Play();
       }
        Rigidbody re= transform.GetComponent<Rigidbody>(); 
        Vector3 veloc=re.velocity;
        re.velocity=new Vector3(0,veloc.y,0);
        int a = 1;
        if(random==1)
        {
            a *= -1;
        }
        speed_rand_x = Random.Range(0.2f, 1f);    //上下ランダム速度

        Vector3 velocity = -this.transform.forward*speed + this.transform.right*(speed*a*speed_rand_x);
        GetComponent<Rigidbody>().AddForce(velocity, ForceMode.Impulse);
        hit_sum=0;
        pow=0;
        if(Option.select_stage==true)
        {
            secletspeed=0;
            BlockNumber.up=3;
        }
         
    }
    /// <summary>
    /// Runs 0.1 seconds after a wall hit, so vec holds whatever Update refreshed by then. A nonzero
    /// x smaller than mindata is raised to mindata with its sign kept: vec.x 15000 becomes 20000, a
    /// real x velocity of 2.
    /// </summary>
    void speedChange2()
    {
        if(vec.x > 0 && vec.x < mindata)
        {
            Debug.Log("DecX" + (vec.x/10000f).ToString());
            vec.x = mindata;
            rb.velocity =  vec/10000f;
        }

        if(vec.x < 0 && vec.x > -mindata)
        {
            Debug.Log("DecX" + (vec.x/10000f).ToString());
            vec.x = -mindata;
            rb.velocity =  vec/10000f;
        }
    }

    /// <summary>
    /// A slow positive z is replaced by -mindata, so the ball heads toward negative z at 2 units
    /// per second.
    /// </summary>
    void speedChange3()
    {
        if(vec.z > 0 && vec.z < mindata)
        {
            Debug.Log("DecZ" + (vec.z/10000f).ToString());
            vec.z = -mindata;
            rb.velocity =  vec/10000f; 
        }
    }

    /// <summary>
    /// A slow negative z becomes +mindata, so the ball heads toward positive z at 2 units per
    /// second.
    /// </summary>
    void speedChange4()
    {
        if(vec.z < 0 && vec.z > -mindata)
        {
            Debug.Log("DecZ" + (vec.z/10000f).ToString());
            vec.z = mindata;
            rb.velocity =  vec/10000f;   
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Block" || collision.gameObject.tag == "present")
        {
           if(start_flag==false)
           {
               start_flag=true;
           }

            foreach(ContactPoint contact in collision)
            {
                Vector3 hitPos = contact.point;
                var objectPos = collision.gameObject.transform.position;
                Vector3 objectScale=collision.gameObject.transform.localScale;

                if(collision.gameObject.tag == "present")
                {
                    objectScale/=250;
                }
            
                Vector3 objectLeft   = new Vector3(objectPos.x-objectScale.x/2,objectPos.y,objectPos.z);
                Vector3 objectRight  = new Vector3(objectPos.x+objectScale.x/2,objectPos.y,objectPos.z);
                Vector3 objectTop    = new Vector3(objectPos.x,objectPos.y,objectPos.z+objectScale.z/2);
                Vector3 objectBottom = new Vector3(objectPos.x,objectPos.y,objectPos.z-objectScale.z/2);
                Rigidbody r= transform.GetComponent<Rigidbody>(); 

            // In supermode the velocity from before the contact is restored, so the block does not
            // deflect the ball.
            if(supermode_flag)
            {
                Debug.Log("rapid");
                r.velocity = vec/10000f;
            }

                Debug.Log(vec);
                Debug.Log("hitpos"+hitPos.ToString() );
            }
            // add rises once per block collision however many contacts it has, and the retag stops
            // the same object from matching again.
            add++;
            //継続的に消さないように
            collision.gameObject.tag = "noblock";
        }
        
        if(collision.gameObject.tag == "Racket")
        {
            foreach(ContactPoint contact in collision)
            {
                Vector3 hitPos = contact.point;
                var racket_transform=collision.gameObject.transform;
                Vector3 objectPos = racket_transform.position;
                Vector3 objectScale=racket_transform.localScale;
                Vector3 objectLeft   = new Vector3(objectPos.x-objectScale.x/2,objectPos.y,objectPos.z);
                Vector3 objectRight  = new Vector3(objectPos.x+objectScale.x/2,objectPos.y,objectPos.z);
                Vector3 objectTop    = new Vector3(objectPos.x,objectPos.y,objectPos.z+objectScale.z/2);

                //手前(その場合跳ね返らない)
                if(vec.z<0&&vec.z>-mindata)
                {
                    Invoke("speedChange4", 0.1f);
                }

                if(Racket.halfsphere_flag==false)
                {
                // A flat racket's rapid zone is the central 20 percent of its width: scale x 5
                // gives a half-width of 0.5 around its centre.
                float rapid_area=objectScale.x*0.2f/2;
                if(objectPos.x-rapid_area<hitPos.x && hitPos.x<objectPos.x+rapid_area)
                {
                    // A hit in the zone enters supermode only when Option.Rapid is 1. Otherwise,
                    // and on any hit outside the zone, supermode, its fire effect and its material
                    // are cleared.
                    if(rapidsystem_flag)
                    {
                    supermode_flag=true;
                    FireEffect.SetActive(true);
                    RapidSound.Play();
                    this.gameObject.GetComponent<Renderer>().material = materials[1];
                    Debug.Log("s");
                    }else{
                        FireEffect.SetActive(false);
                        supermode_flag=false;
                        this.gameObject.GetComponent<Renderer>().material = materials[0];
                    }
                }else{
                    FireEffect.SetActive(false);
                    supermode_flag=false;
                    this.gameObject.GetComponent<Renderer>().material = materials[0];
                    Debug.Log("n");
                }
                }else{
                    // A half-sphere racket uses Racket.Rapid_pos as the zone's half-width instead.
                    float rapid_area=Racket.Rapid_pos;
                    if(objectPos.x-rapid_area<hitPos.x && hitPos.x<objectPos.x+rapid_area)
                {
                    if(rapidsystem_flag)
                    {
                    supermode_flag=true;
                    FireEffect.SetActive(true);
                    RapidSound.Play();
                    this.gameObject.GetComponent<Renderer>().material = materials[1];
                    Debug.Log("s");
                    }else{
                        FireEffect.SetActive(false);
                        supermode_flag=false;
                        this.gameObject.GetComponent<Renderer>().material = materials[0];
                    }
                }else{
                    FireEffect.SetActive(false);
                    supermode_flag=false;
                    this.gameObject.GetComponent<Renderer>().material = materials[0];
                    Debug.Log("n");
                }
                }
            
                var rot = new Vector3(0, 0, 0);
                Instantiate(RacketParticle, hitPos, Quaternion.Euler(rot));
            }
            Debug.Log(vec);
            // Counted once per racket collision; this feeds the stage-select boosts in Update.
            hit_sum++;
        }

        

        if(collision.gameObject.tag=="Rightwall" || collision.gameObject.tag == "Leftwall")
        {
            Vector3 hitpos;
            Vector3 rot = new Vector3(0, 0, 0);
            Debug.Log("接触");
            //横の吸収。
            if(vec.x > 0 && vec.x < mindata)
            {
                Invoke("speedChange2", 0.1f);
            }

            if(vec.x < 0 && vec.x > -mindata)
            {
                Invoke("speedChange2", 0.1f);
            }

            foreach( ContactPoint contact in collision)
            {
                hitpos = contact.point;
                if(hitpos.x>0)
                {
                    rot.y=-90;
                }
                else{
                    rot.y=90;
                }
                Instantiate(explosionParticle,hitpos,Quaternion.Euler(rot));
            }
            // The bounce uses the previous frame's x from vec, negated and applied as the new
            // velocity.
            vec= new Vector3(-vec.x, vec.y, vec.z);
            rb.velocity = vec/10000f; 

        }

        // Schedules correction for slow x and slow positive z, then negates z. With vec (5000, 0,
        // 30000), velocity becomes (0.5, 0, -3), and speedChange2 later raises x to 20000.
        if(collision.gameObject.tag=="Topwall")
        {
            //縦の吸収。
            Vector3 hitpos;
            Vector3 rot = new Vector3(0, 0, 0);
            Debug.Log("接触");
            if(vec.x > 0 && vec.x < mindata)
            {
                Invoke("speedChange2", 0.1f);
            }

            if(vec.x < 0 && vec.x > -mindata)
            {
                Invoke("speedChange2", 0.1f);
            }
            if(vec.z > 0 && vec.z < mindata)
            {
                Invoke("speedChange3", 0.1f);
            }
            foreach( ContactPoint contact in collision)
            {
                hitpos = contact.point;
                if(hitpos.z>0)
                {
                    rot.y=180;
                }
                Instantiate(explosionParticle,hitpos,Quaternion.Euler(rot));
            }
            vec=new Vector3(vec.x, vec.y, -vec.z);
            rb.velocity =  vec/10000f;
        }
        if (collision.gameObject.tag == "Bottomwall")
        {
           Debug.Log("Bottomwall");
           
           // Both branches hide the ball, show Drop, move it to (0, 0, BallPosition_z) and
           // increment NextBall. Only a flat racket also spawns outParticle and increments
           // HpPanel_UI.a. NextBall going from 0 to 1 schedules Replay after 6 seconds; going to 2
           // schedules nothing.
           if(Racket.halfsphere_flag==false)
           {
               Bgm.Stop();
           Instantiate(outParticle, pos, Quaternion.Euler(0, 0, 0));
            start_flag=false;
            this.gameObject.SetActive(false);
            Drop.gameObject.SetActive(true);
            
            pos.x=0f;
            pos.y=0f;
            pos.z=BallPosition_z;
            myTransform.position=pos;
            NextBall++;
            HpPanel_UI.a++;
            if(NextBall<2)
            {
            Invoke("Replay",6f);
            }
           }else{
               start_flag=false;
               Bgm.Stop();
               this.gameObject.SetActive(false);
                Drop.gameObject.SetActive(true);
            
            pos.x=0f;
            pos.y=0f;
            pos.z=BallPosition_z;
            myTransform.position=pos;
            NextBall++;
            if(NextBall<2)
            {
            Invoke("Replay",6f);
            }
           }
        }
    }
}
