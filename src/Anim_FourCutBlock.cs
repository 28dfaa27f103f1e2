/*
 * When a ball-tagged object hits this block, it plays a sound and spreads four assigned blocks
 * diagonally apart over one second, to ±0.2 on x and z. Start must fill the keyframes before move
 * builds its two curves. Disabling the collider keeps a second hit from restarting the animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Anim_FourCutBlock : MonoBehaviour {
    //ブロック４枚。取得しに行くと重いのでインスペクターから
    [SerializeField]
    GameObject[] blocks;
    //音源取得
    [SerializeField]
    AudioSource audio_;
    AnimationCurve[] c_ = new AnimationCurve[2];
    //あらかじめキーフレームのデータを作っておく
    Keyframe[] k = new Keyframe[3];
    void Start () {
        k[0] = new Keyframe(0, 0);
        k[1] = new Keyframe(1, -0.2f);
        k[2] = new Keyframe(1, 0.2f);
    }
	
	private IEnumerator move()
    {
        //AnimationCurveのコンストラクタがk[0],k[1]と指定されているように0秒目＆指定座標、1秒目＆上下どっちか 
        c_[0] = new AnimationCurve(k[0], k[1]);
        c_[1] = new AnimationCurve(k[0], k[2]);
        float timer = 0;
        while (timer < 1)
        {
            //1秒立つまで好きな値を取得できる
            timer += Time.deltaTime;
            // x and z are set outright, not added, so every block starts near 0 and heads to its
            // own corner: block 0 falls on both axes, blocks 1 and 2 mix the curves, and block 3
            // rises on both.
            blocks[0].transform.localPosition = new Vector3(c_[0].Evaluate(timer), blocks[0].transform.localPosition.y, c_[0].Evaluate(timer));
            blocks[1].transform.localPosition = new Vector3(c_[1].Evaluate(timer), blocks[1].transform.localPosition.y, c_[0].Evaluate(timer));
            blocks[2].transform.localPosition = new Vector3(c_[0].Evaluate(timer), blocks[2].transform.localPosition.y, c_[1].Evaluate(timer));
            blocks[3].transform.localPosition = new Vector3(c_[1].Evaluate(timer), blocks[3].transform.localPosition.y, c_[1].Evaluate(timer));
            yield return null;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "ball")
        {
            audio_.PlayOneShot(audio_.clip);
            GetComponent<BoxCollider>().enabled = false;
            StartCoroutine("move");
        }
    }
}
