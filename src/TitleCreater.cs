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
    private const float fade_Steps = 15;
    private float fade_Step;
    private bool which;
    // Use this for initialization
    void Start () {
        which = false;
        Debug.Log("Here"+Option.Start_Stage.ToString());
        Vector3 base_Position = Unlimited_Base.transform.position;
        Vector3 base_Angles = Unlimited_Base.transform.eulerAngles;
        // Adds one copy per start stage, each 21 units higher. The y tilt alternates by +1 and -1 degrees.
        for(int i = 0; i < Option.Start_Stage; i++)
        {
            Instantiate(Unlimited_Base, new Vector3(base_Position.x, base_Position.y + 21 * i, base_Position.z), Quaternion.Euler(base_Angles.x,base_Angles.y + Mathf.Pow(-1,i) * 1,base_Angles.z));
        }
        // fade_Step runs from 0 to fade_Steps. Starting at 1 or 14 by pointer side makes the first
        // fade take 14 steps or 1.
        if (Input.mousePosition.x > Screen.width / 2) fade_Step = 1f;
        else fade_Step = 14f;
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
            if (fade_Step < fade_Steps)
            {
                fade_Step++;
                // Image 0 gets alpha fade_Step/fade_Steps and image 1 the rest, so step 5 gives 0.33
                // and 0.67.
                raw_image[0].color = new Color(1, 1, 1, fade_Step / fade_Steps);
                raw_image[1].color = new Color(1, 1, 1, (fade_Steps - fade_Step) / fade_Steps);
            }
           
        }
        else
        {
            if (fade_Step > 0)
            {
                fade_Step--;
                raw_image[0].color = new Color(1, 1, 1, fade_Step / fade_Steps);
                raw_image[1].color = new Color(1, 1, 1, (fade_Steps - fade_Step) / fade_Steps);
             
            }
        }
    }
    /// <summary>
    /// Advances one step per frame until fade_Step equals fade_Steps exactly, so it must start
    /// below fade_Steps.
    /// </summary>
    public IEnumerator Camera_Change_0()
    {
        do
        {
            fade_Step++;
            raw_image[0].color = new Color(1, 1, 1, fade_Step / fade_Steps);
            raw_image[1].color = new Color(1, 1, 1, (fade_Steps - fade_Step) / fade_Steps);
            yield return null;
        }
        while (fade_Step != fade_Steps);
        
    }
    /// <summary>
    /// Counts down one step per frame until fade_Step is exactly 0, so it must start above 0.
    /// </summary>
    public IEnumerator Camera_Change_1()
    {
        do
        {
            fade_Step--;
            raw_image[0].color = new Color(1, 1, 1, fade_Step / fade_Steps);
            raw_image[1].color = new Color(1, 1, 1, (fade_Steps - fade_Step) / fade_Steps);
            yield return null;
        }
        while (fade_Step != 0);
    }

}
