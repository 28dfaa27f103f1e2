/*
 * Mirrors the ball's NextBall counter in the hp icons. Update polls the counter each frame against
 * a cached copy. On a change it plays both sounds, delays the icon refresh by 4.5 seconds and,
 * while the counter is under 2, adds a raise effect at 2.4 seconds.
 */
using UnityEngine;

public class BallHP : MonoBehaviour
{
    public GameObject explosionParticle;
    public ball H;
    public GameObject[] hp;
    int shown_NextBall;
    public AudioSource Bomb;
    public AudioSource DropPiano;
    private bool A;
    public GameObject RaiseEffect;
    public AudioSource RaiseSe;

    void Start()
    {
        shown_NextBall=H.NextBall;
        PlayerHp();
        
    }
    void Update()
    {
        if(shown_NextBall!=H.NextBall)
        {
            Bomb.Play();
            DropPiano.Play();
            Invoke("PlayerHp", 4.5f);
            if(H.NextBall<2)
            {
            Invoke("RaiseParticle", 2.4f);
            }
            shown_NextBall=H.NextBall;
        }
    }
    /// <summary>
    /// Hides the icons up to index shown_NextBall and shows the rest: with shown_NextBall 0 and
    /// three icons, hp[0] hides while hp[1] and hp[2] show.
    /// </summary>
    void PlayerHp()
    {
            for (int i = 0;i < hp.Length;i++)
            {
                if (shown_NextBall+1<= i)
                {
                    hp[i].SetActive(true);
                }
                else
                {
                   hp[i].SetActive(false);
                }
            }
    }

    void Exp()
    {
        var obj = Instantiate(explosionParticle, hp[shown_NextBall].transform.position, hp[shown_NextBall].transform.rotation);
        Bomb.Play();
			Destroy(obj, 2);
    }

    void RaiseParticle()
    {
        Instantiate(RaiseEffect,new Vector3(0f,0f,-2),Quaternion.Euler(90f,0,0));
        RaiseSe.PlayDelayed(1f);
    }
}
