using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TitleCreater : MonoBehaviour {
    [SerializeField]
    private GameObject Unlimited_Base;
    [SerializeField]
    private Camera[] Camera;
    [SerializeField]
    private RawImage[] raw_image;
    private const float k = 15;
    private float f;
    private bool which;
    // Use this for initialization
    void Start () {
        which = false;
        Debug.Log("Here"+Option.Start_Stage.ToString());
        Vector3 a = Unlimited_Base.transform.position;
        Vector3 b = Unlimited_Base.transform.eulerAngles;
        // Adds one copy per start stage, each 21 units higher. The y tilt alternates by +1 and -1 degrees.
        for(int i = 0; i < Option.Start_Stage; i++)
        {
            Instantiate(Unlimited_Base, new Vector3(a.x, a.y + 21 * i, a.z), Quaternion.Euler(b.x,b.y + Mathf.Pow(-1,i) * 1,b.z));
        }
        // f is the fade step from 0 to k. Starting at 1 or 14 by pointer side makes the first fade
        // take 14 steps or 1.
        if (Input.mousePosition.x > Screen.width / 2) f = 1f;
        else f = 14f;
        Which = true;
	}
    public bool Which
    {
        set { which = value; }
        get { return which; }
    }
	// Update is called once per frame
	void FixedUpdate () {
        // Which true fades toward image 0 and false toward image 1, one step per physics tick, so
        // a full fade takes 15 ticks.
        if (Which == true)
        {
            if (f < k)
            {
                f++;
                // Image 0 gets alpha f/k and image 1 the rest, so f=5 gives 0.33 and 0.67.
                raw_image[0].color = new Color(1, 1, 1, f / k);
                raw_image[1].color = new Color(1, 1, 1, (k - f) / k);
            }
           
        }
        else
        {
            if (f > 0)
            {
                f--;
                raw_image[0].color = new Color(1, 1, 1, f / k);
                raw_image[1].color = new Color(1, 1, 1, (k - f) / k);
             
            }
        }
    }
    /// <summary>
    /// Advances one step per frame until f equals k exactly, so f must start below k.
    /// </summary>
    public IEnumerator Camera_Change_0()
    {
        do
        {
            f++;
            raw_image[0].color = new Color(1, 1, 1, f / k);
            raw_image[1].color = new Color(1, 1, 1, (k - f) / k);
            yield return null;
        }
        while (f != k);
        
    }
    /// <summary>
    /// Counts down one step per frame until f is exactly 0, so f must start above 0.
    /// </summary>
    public IEnumerator Camera_Change_1()
    {
        do
        {
            f--;
            raw_image[0].color = new Color(1, 1, 1, f / k);
            raw_image[1].color = new Color(1, 1, 1, (k - f) / k);
            yield return null;
        }
        while (f != 0);
    }

}
