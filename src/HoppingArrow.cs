/*
 * Moves this UI element's x position back and forth forever: over each second it slides from 20
 * units right of its start to 20 left, then snaps back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HoppingArrow : MonoBehaviour {
    private RectTransform rt; // スケール、アンカー指定可能。


    // Use this for initialization
    void Start () {
        rt = GetComponent<RectTransform>();
        StartCoroutine("Hopping_Coroutine");
    }

    /// <summary>
    /// Hoppingのコルーチン
    /// </summary>
	private IEnumerator Hopping_Coroutine()
    {
        Vector3 pos = rt.transform.localPosition;
        AnimationCurve anim = new AnimationCurve(new Keyframe(0,20),new Keyframe(1,-20));
        float time = 0;
        for(;;)
        {
            time += Time.deltaTime;
            rt.transform.localPosition = new Vector3(pos.x+anim.Evaluate(time), pos.y, pos.z);
            // Resetting after passing 1 restarts the sweep, and that frame's overshoot is dropped.
            if(time>1){
                time = 0;
            }
            yield return null;
        }
    }
	
}
