/*
 * Draws a trail of line segments between successive gaze points on a UI canvas.
 * GazePointObjControler starts GazeLinkLineManager every frame with a screen point. The first
 * point is only stored; each later point makes CreateGazeLinkLine stretch and rotate a segment
 * from the previous point and file it under the half-second bucket of the running timer.
 * FixedUpdate advances that timer and, once it passes the interval, destroys the bucket that is
 * one interval old, so each segment lives about that long. Start, which StateReset_Method reruns,
 * reloads settings from Option and clears all segments.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using NAudio.Wave;
using DG.Tweening;
using NAudio.CoreAudioApi;

public class GazeLinkLine_Create : MonoBehaviour
{
    [SerializeField] Transform gazeLinkLineCanvas_Transform;
    [SerializeField] GameObject gazeLinkLine_Obj;
    [SerializeField] GameObject gazePointer_Obj;
    [SerializeField] Toggle gazeTrace_Toggle;
    [SerializeField] GameObject gazeTraceValueChangeCover_Obj;

    /// <summary>
    /// Only the x value is checked against -1, and that means no point has been stored yet.
    /// </summary>
    private Vector2 _oldGazePoint = new Vector2(-1.0f, -1.0f);

    /// <summary>
    /// Length in seconds of each timer bucket that segments are grouped into; Start also waits this
    /// long before it reads the options.
    /// </summary>
    private const float gazeLinkLineRejectTime = 0.5f;
    private static float gazeLinkLineInterval = 3.0f;
    /// <summary>
    /// Static, so the value outlives this component across scene loads and is shared by every
    /// instance.
    /// </summary>
    private static bool gazeLinkLineFlag = false;
    private static Color gazeLinkLineColor = new Color(1.0f, 0.0f, 0.0f);
    private static float gazeLinkLineSize = 5.0f;
    

    /// <summary>
    /// Maps a bucket index (timer divided by 0.5 s, stored as a float key) to the segments created
    /// in that bucket.
    /// </summary>
    Dictionary<float, List<GameObject>> gazeLinkLineObj_Dic;
    List<List<GameObject>> gazeLinkLineObj_List_List;

    float gazeLinkLineTimer = 0.0f;
    /// <summary>
    /// Last bucket FixedUpdate cleared; -1 means none yet, so bucket 0 is still handled when it
    /// first comes due.
    /// </summary>
    int loops = -1;

    GameObject g_obj;

    /// <summary>
    /// Holds CreateGazeLinkLine while it runs; GazeLinkLineManager skips new segments until this is
    /// null again.
    /// </summary>
    IEnumerator traceCreateCoroutine;

    /// <summary>
    /// Runs as a coroutine so it can wait for the end of the frame and the reject time before it
    /// reads Option values.
    /// </summary>
    IEnumerator Start()
    {
        // While settings load, the cover over the trace toggle is shown: transparent if tracing
        // was on, or dimmed to 0.6 alpha if tracing was off and the cover was hidden.
        if(gazeTraceValueChangeCover_Obj != null)
        {
            if(gazeLinkLineFlag)
            {
                gazeTraceValueChangeCover_Obj.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
            }else if(!gazeTraceValueChangeCover_Obj.activeSelf)
            {
                gazeTraceValueChangeCover_Obj.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 0.6f);
            }
            gazeTraceValueChangeCover_Obj.SetActive(true);
        }

        


        // Turned off for the first wait so that FixedUpdate and GazeLinkLineManager neither draw
        // nor expire segments.
        gazeLinkLineFlag=false;
        


        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(gazeLinkLineRejectTime);
        gazeLinkLineInterval = Option.GazeTrace_Time;
       

        
        gazeLinkLineFlag=Option.GazeTrace_Flag;
       
        
        // Colors the template object, so every segment instantiated afterwards copies this color
        // at full alpha.
        gazeLinkLine_Obj.GetComponent<Image>().color = new Color(Option.GazeTrace_Color.r, Option.GazeTrace_Color.g, Option.GazeTrace_Color.b, 1.0f);
        gazeLinkLineSize = Option.GazeTrace_Width;
        
        if(g_obj == null)
        {
            g_obj = Instantiate(gazePointer_Obj);
        }
        
        // The pointer copy is created once and then kept hidden.
        g_obj.GetComponent<SpriteRenderer>().enabled = false;
        loops = -1;

        
        if(gazeLinkLineObj_Dic == null)
        {
            gazeLinkLineObj_Dic = new Dictionary<float, List<GameObject>>();
        }else
        {
            // On a rerun, the timer, the stored point and every existing segment are reset before
            // tracing resumes.
            gazeLinkLineTimer = 0.0f;
            _oldGazePoint = new Vector2(-1.0f, -1.0f);
            foreach(KeyValuePair<float, List<GameObject>> item in gazeLinkLineObj_Dic)
            {
                foreach(GameObject obj in item.Value)
                {
                    Destroy(obj);
                }
            }
            gazeLinkLineObj_Dic.Clear();
        }
        
        if(gazeTrace_Toggle != null)
        {
            gazeTrace_Toggle.isOn = true;
            // Clearing the listeners first keeps repeated Start runs from stacking duplicate
            // handlers.
            gazeTrace_Toggle.onValueChanged.RemoveAllListeners();
            gazeTrace_Toggle.onValueChanged.AddListener(delegate
            {
                gazeLinkLineFlag = gazeTrace_Toggle.isOn;
            });
        }

        yield return new WaitForEndOfFrame();

        // Read again after the toggle setup, so the stored option, and not any value a toggle
        // listener wrote, decides whether tracing is on.
        gazeLinkLineFlag=Option.GazeTrace_Flag;
        
        if(gazeTraceValueChangeCover_Obj != null)
        {
            if(gazeLinkLineFlag)
            {
                // When tracing is on the cover is hidden; otherwise it stays as a 0.6-alpha
                // overlay.
                gazeTraceValueChangeCover_Obj.SetActive(false);
            }else
            {
                gazeTraceValueChangeCover_Obj.GetComponent<Image>().color = new Color(0.0f, 0.0f, 0.0f, 0.6f);
            }
        }

        
    
    }

    public IEnumerator GazeLinkLineManager(Vector2 point)
    {
        if(!gazeLinkLineFlag)
        {
            yield break;
        }
        // Bucket index for the new segment; for example, a timer of 1.3 s gives 1.3 / 0.5 = 2.
        int count = (int)(gazeLinkLineTimer / gazeLinkLineRejectTime);


        if(_oldGazePoint.x == -1.0f)
        {
            _oldGazePoint = point;
        }
        else
        {
            // Points that arrive while a segment is being created are dropped, and _oldGazePoint
            // keeps the last point a segment was drawn from.
            if(traceCreateCoroutine == null)
            {
                traceCreateCoroutine = CreateGazeLinkLine(_oldGazePoint, point, count);
                yield return StartCoroutine(traceCreateCoroutine);
                _oldGazePoint = point;
                traceCreateCoroutine = null;
            }
        }
    }

    public void StateReset_Method()
    {
        // Runs Start again as a coroutine to reload the options and clear the trail.
        StartCoroutine(Start());
    }

    public void gazeLinkLineBoolReset()
    {
        gazeLinkLineFlag = !gazeLinkLineFlag;
        // Stores the new state as "1" or "0".
        SettingRepository.Save(SettingRepository.GeneralSetting.GazeTraceEnable, (gazeLinkLineFlag ? 1 : 0).ToString());
        
    }

    void FixedUpdate()
    {
        if(gazeLinkLineFlag)
        {
            
            if(_oldGazePoint.x == -1.0f)
            {
                return;
            }
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the timer advances
            // once per physics step.
            gazeLinkLineTimer += Time.deltaTime;
            if(gazeLinkLineTimer >= gazeLinkLineInterval)
            {

                // This is the bucket that is one interval old. With an interval of 3.0 s and a
                // timer of 4.2 s, (1.2 / 0.5) gives 2, so the segments created while the timer was
                // between 1.0 and 1.5 s are destroyed.
                int buff_loops = (int)((gazeLinkLineTimer - gazeLinkLineInterval) / gazeLinkLineRejectTime);
                // The comparison means each bucket is cleared once, on the first step at which it
                // comes due.
                if(loops != buff_loops)
                {
                    loops = buff_loops;
                    
                    if(gazeLinkLineObj_Dic.ContainsKey(loops))
                    {
                        foreach(GameObject obj in gazeLinkLineObj_Dic[loops])
                        {
                            Destroy(obj);
                        }
                        gazeLinkLineObj_Dic.Remove(loops);
                    }
                }
            }
        }else
        {   
            // When tracing is off and a point is still stored, the whole trail and the timer are
            // cleared once; resetting the point keeps this from repeating.
            if(_oldGazePoint.x != -1.0f)
            {
                gazeLinkLineTimer = 0.0f;
                loops = -1;
                _oldGazePoint = new Vector2(-1.0f, -1.0f);
                foreach(KeyValuePair<float, List<GameObject>> item in gazeLinkLineObj_Dic)
                {
                    foreach(GameObject obj in item.Value)
                    {
                        Destroy(obj);
                    }
                }
                gazeLinkLineObj_Dic.Clear();
            }
        }
    }

    /// <summary>
    /// Builds one segment as a UI image: its width is the distance, its center is the midpoint and
    /// its rotation is the angle of the difference vector. For vec_1 (100,0) and vec_2 (0,0), the
    /// difference is (100,0), giving width 100, position (50,0) and angle 0.
    /// </summary>
    IEnumerator CreateGazeLinkLine(Vector2 vec_1, Vector2 vec_2, int time)
    {
        float v1_x = vec_1.x - vec_2.x;
        float v1_y = vec_1.y - vec_2.y;

        float distance = Mathf.Sqrt(Mathf.Pow(v1_x, 2.0f) + Mathf.Pow(v1_y, 2.0f));

        GameObject obj = Instantiate(gazeLinkLine_Obj);
        obj.name = time.ToString();
        obj.transform.SetParent(gazeLinkLineCanvas_Transform, false);
        // As the first sibling, the segment is drawn behind the canvas's other children.
        obj.transform.SetAsFirstSibling();
        obj.GetComponent<RectTransform>().sizeDelta = new Vector2(distance, gazeLinkLineSize);
        obj.transform.position = new Vector3(vec_1.x + (-v1_x / 2.0f), vec_1.y + (-v1_y / 2.0f), 0);
        // Converts the Atan2 result from radians to degrees.
        obj.transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(v1_y, v1_x) * 360.0f / (2.0f * Mathf.PI));

        // The int time is widened to a float to match the dictionary key.
        if(!gazeLinkLineObj_Dic.ContainsKey(time))
        {
            gazeLinkLineObj_Dic.Add(time, new List<GameObject>());
        }

        gazeLinkLineObj_Dic[time].Add(obj);

        


        yield return null;
    }
}
