/*
 * Moves and sizes the player's racket. With halfsphere_flag off, Option.OneSwich_flag picks the
 * mode in Start. In mode 0 the racket follows the mouse and the arrow keys resize it. In mode 1 it
 * steps among Mom equal slots with one button, and a FutureRacket ghost shows the next slot. In
 * mode 2 it sweeps back and forth on its own, and the button reverses it. With halfsphere_flag on,
 * the racket follows the mouse, the arrow keys grow or shrink a half-sphere, and its reach depends
 * on that size. Scale, Mom, Size and Full are static, so they persist across reloads.
 */
using UnityEngine;

public class Racket : MonoBehaviour
{
    [SerializeField]
    public static bool halfsphere_flag = false;
    /// <summary>
    /// Half the play width for mode 0 clamping. The centre stays within ±(p - Scale/2).
    /// </summary>
    private float p = 7.75f;
    public static float Scale = 6f;
    private float time;
    public AudioClip Sound4;
    public AudioSource wallhit;
    int game_flag;
    float Pre;
    /// <summary>
    /// Slot count for mode 1, kept between 1 and 8. The racket width is move_spase*2/Mom.
    /// </summary>
    public static int Mom = 2;
    /// <summary>
    /// Current slot index in mode 1, from 0 to Mom-1.
    /// </summary>
    int Push = 0;
    Vector3 Pos;
    float Dis;
    bool swich_flag;
    GameObject FutureRacket;
    float FutDis;
    bool Futswich_flag;
    public AudioClip[] PianoSE;
    public AudioSource SEBolume;

    /// <summary>
    /// Half of the span that the one-switch modes cover, so the full span is 18.5.
    /// </summary>
    float move_spase = 9.25f;

    /// <summary>
    /// A mode 2 sweep takes Full frames, because each frame moves Feal by span/Full.
    /// </summary>
    public static float Full = 150f;
    float Feal = 0f;
    bool Feal_flag;

    public static float Size = 10f;

    float PrePos;

    float Mono;

    public static int sign;
    int size_change;

    /// <summary>
    /// x and z scale of the half-sphere racket. The step is 0.5444 below 50 and 0.5 from 50 up,
    /// with a cap at 100.
    /// </summary>
    float halfsphere_scale = 50f;

    Vector3 Postion;

    public static float Rapid_pos;

    // Use this for initialization
    void Start()
    {
        Push = 0;
        Feal = 0f;
        game_flag = Option.OneSwich_flag;
        if (game_flag == 1)
        {
            GameObject futureRacketPrefab = (GameObject)Resources.Load("FutureRacket");
            FutureRacket = Instantiate(futureRacketPrefab, new Vector3(0, 0, -9), Quaternion.Euler(0f, 0f, 0f));
        }
       
    }

    // Update is called once per frame
    void Update()
    {
        
        if (!halfsphere_flag)
        {
            //通常モード
            if (game_flag == 0)
            {
                // The racket width is 3 + Scale, so the default 6 gives 9.
                Scale = BarSize();

                RacketMove();

                Vector3 s = transform.localScale;

                if (Input.GetKey(KeyCode.RightArrow) && Scale <= p + Scale / 2)
                {
                    Scale = Scale + 0.1f;
                }
                // Shrinking by 0.1 per frame is allowed only while the current x scale is
                // non-negative.
                if (Input.GetKey(KeyCode.LeftArrow) && Scale >= -p && s.x >= 0)
                {
                    Scale = Scale - 0.1f;
                }

                transform.localScale = new Vector3(3f + Scale, 1f, 0.5f);

                if (Input.GetKeyDown(KeyCode.R))
                {
                    Scale = 6f;
                }
            }
            else if (game_flag == 1)
            {
                OneSwichCase0();
            }
            else if (game_flag == 2)
            {
                time += Time.deltaTime;
                OneSwichCase1();
            }
        }
        else
        {
            RacketMove();

            if (Input.GetKey(KeyCode.RightArrow))
            {
                sign = 1;
                halfsphereScale_calc();
            }
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                sign = -1;
                halfsphereScale_calc();
            }
        }
    }

    /// <summary>
    /// Changes the half-sphere size by one step in the direction of sign and moves it along z by
    /// half that step the other way: a 0.5444 step shifts z by 0.2722. Shrinking stops near 1.544
    /// and growing stops at 100. size_change keeps the net number of steps.
    /// </summary>
    private void halfsphereScale_calc()
    {

        Postion = transform.position;

        if (halfsphere_scale < 50f)
        {
            if (sign > 0)
            {
                halfsphere_scale = halfsphere_scale + 0.54444444f * sign;
                transform.localScale = new Vector3(halfsphere_scale, 1f, halfsphere_scale);
                Postion.z = Postion.z - 0.27222222f * sign;
                transform.position = Postion;

                size_change = size_change + sign;
            }
            else
            {
                if (halfsphere_scale > 1.5444444f)
                {
                    halfsphere_scale = halfsphere_scale + 0.54444444f * sign;
                    transform.localScale = new Vector3(halfsphere_scale, 1f, halfsphere_scale);
                    Postion.z = Postion.z - 0.27222222f * sign;
                    transform.position = Postion;

                    size_change = size_change + sign;
                }
            }
        }
        else
        {
            if (sign > 0)
            {
                if (halfsphere_scale < 100f)
                {
                    halfsphere_scale = halfsphere_scale + 0.5f * sign;
                    transform.localScale = new Vector3(halfsphere_scale, 1f, halfsphere_scale);
                    Postion.z = Postion.z - 0.245f * sign;
                    transform.position = Postion;

                    size_change = size_change + sign;
                }
            }
            else
            {
                halfsphere_scale = halfsphere_scale + 0.5f * sign;
                transform.localScale = new Vector3(halfsphere_scale, 1f, halfsphere_scale);
                Postion.z = Postion.z - 0.245f * sign;
                transform.position = Postion;

                size_change = size_change + sign;
            }
        }
    }

    /// <summary>
    /// Plays the hit sound when the ball or either side wall touches the racket.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "ball")
        {
            wallhit.Play();
        }
        if(collision.gameObject.tag == "Rightwall" || collision.gameObject.tag == "Leftwall")
        {
            wallhit.Play();
        }
    }

    /// <summary>
    /// Converts the mouse x at the racket's own screen depth back to world space, so only x follows
    /// the mouse and z is kept. In normal mode x is clamped to ±(p - Scale/2); Scale 6 gives ±4.75.
    /// </summary>
    void RacketMove()
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(transform.position);

        Vector3 worldPos = new Vector3(Input.mousePosition.x,screen.y, screen.z);

        Vector3 pos = Camera.main.ScreenToWorldPoint(worldPos);

        pos.z = transform.position.z;
        transform.position = pos;

        Vector3 v = transform.position;

        if (!halfsphere_flag)
        {
            if (v.x > p - Scale / 2)
            {
                v.x = p - Scale / 2;
                transform.position = v;
            }
            else if (v.x < -p + Scale / 2)
            {
                v.x = -p + Scale / 2;
                transform.position = v;
            }
        }
        else
        {
            // With r = halfsphere_scale/2 and a = r + 9.05 + z, DIS = a*sqrt(2r/a - 1) = sqrt(2ra
            // - a^2). That is the half-width of a circle of radius r cut at height a. The allowed
            // |x| is 10 - DIS, floored at 0. With r 5 at z -9.05, a = 5, DIS = 5 and X = 5.
            double a = (halfsphere_scale / 2f) - (-9.05f - transform.position.z);

            double DIS = a * System.Math.Sqrt(2 * (halfsphere_scale / 2f) / a - 1);

            
            double X = 10.0 - DIS;

            if (X < 0f)
            {
                X = 0f;
            }

            if (v.x > X)
            {
                v.x = (float)X;
                transform.position = v;
            }
            else if (v.x < -X)
            {
                v.x = -(float)X;
                transform.position = v;
            }

            Debug.Log("movespase" + X);
            Debug.Log("dz" + DIS);

            Rapid_pos = (float)DIS / 5;

        }

    }

    public static float BarSize()
    {
        return Scale;
    }

    /// <summary>
    /// Mode 1: the width is Pre = 18.5/Mom and the centre is Pre*Push + Pre/2 - 9.25. With Mom 2
    /// the slots sit at -4.625 and 4.625. Each press moves one slot, bouncing between 0 and Mom-1,
    /// and plays that slot's clip. Changing Mom with the arrows, or with R back to 2, returns to
    /// slot 0.
    /// </summary>
    void OneSwichCase0()
    {


        Pre = move_spase * 2 / Mom;
        transform.localScale = new Vector3(Pre, 1f, 0.5f);

        Pos = transform.position;
        Dis = (Pre) * Push + Pre / 2 - move_spase;
        transform.position = new Vector3(Dis, Pos.y, Pos.z);

        if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0) || Input.GetButtonDown("button1"))
        {
            if (Push == Mom - 1)
            {
                swich_flag = true;
            }
            else if (Push == 0)
            {
                swich_flag = false;
            }

            // With a single slot Push stays 0.
            if (Mom != 1)
            {
                if (swich_flag)
                {
                    Push = Push - 1;
                }
                else if (!swich_flag)
                {
                    Push = Push + 1;
                }
            }

            // PianoSE needs at least Mom entries, since Push reaches Mom-1.
            SEBolume.clip = PianoSE[Push];
            SEBolume.Play();

            if(Push == Mom - 1)
            {
                Futswich_flag = true;
            }else if (Push == 0)
            {
                Futswich_flag = false;
            }
        }

        if (Input.GetKeyDown(KeyCode.RightArrow) && Mom > 1)
        {
            Mom = Mom - 1;
            Push = 0;
            Futswich_flag = false;
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow) && Mom < 8)
        {
            Mom = Mom + 1;
            Push = 0;
            Futswich_flag = false;
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            Mom = 2;
            Push = 0;
            Futswich_flag = false;
        }


        FutureRacket.transform.localScale = transform.localScale;

        // The ghost sits one slot right while heading right. It sits one slot left once
        // Futswich_flag is set at the right end.
        if (Futswich_flag == false)
        {
            FutDis = (Pre) * (Push + 1) + Pre / 2 - move_spase;
            FutureRacket.transform.position = new Vector3(FutDis, Pos.y, Pos.z);
        }
        else if (Futswich_flag)
        {
            FutDis = (Pre) * (Push - 1) + Pre / 2 - move_spase;
            FutureRacket.transform.position = new Vector3(FutDis, Pos.y, Pos.z);
        }

    }

    /// <summary>
    /// Mode 2: the travel span is PrePos = 2*(9.25 - Size/2) and the per-frame step is Mono =
    /// PrePos/Full. Size 10 and Full 150 give a span of 8.5 and a step of about 0.057. The centre
    /// is at -9.25 + Size/2 + Feal. A and D change Full by 5, and the arrow keys change Size by 0.1
    /// and Full by 1 the other way. All of these send Feal back to the left end.
    /// </summary>
    void OneSwichCase1()
    {
        PrePos = (-move_spase + Size / 2) * (-1) + (move_spase - Size / 2);
        Mono = PrePos / Full;

        Vector3 hoge = transform.localScale;
        transform.localScale = new Vector3(Size, hoge.y, hoge.z);


        Pos = transform.position;
        transform.position = new Vector3(-move_spase + Size / 2 + Feal, Pos.y, Pos.z);


        Debug.Log("full" + Full);
        
        if (Feal >= Full * Mono)
        {
            Feal_flag = true;
        }
        else if (Feal * Mono <= 0)
        {
            Feal_flag = false;
        }

        if (Feal_flag)
        {
            Feal = Feal - Mono;
        }
        else if (Feal_flag == false)
        {
            Feal = Feal + Mono;
        }

        if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0) || Input.GetButtonDown("button1"))
        {
            if (Feal_flag)
            {
                Feal_flag = false;
            }
            else if (!Feal_flag)
            {
                Feal_flag = true;
            }

            SEBolume.Play();
        }

        if (Input.GetKeyDown(KeyCode.A) && Full > 10)
        {
            Full = Full - 5f;
            Feal = 0f;
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            Full = Full + 5f;
            Feal = 0f;
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            if (Size < move_spase * 2)
            {
                Size = Size + 0.1f;
                Full = Full - 1f;
            }


            Feal = 0;
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            if (Size >= 0.1f)
            {
                Size = Size - 0.1f;
                Full = Full + 1f;
            }

            Feal = 0;
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            Size = 8.5f;
            Full = 150f;
        }
    }
}
