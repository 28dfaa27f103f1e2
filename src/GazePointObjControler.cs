/*
 * Each frame, moves the target object to the mouse position projected 10 units in front of the
 * main camera. It then converts that position back to screen coordinates and starts
 * GazeLinkLine_Create.GazeLinkLineManager with it.
 */
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class GazePointObjControler : MonoBehaviour
{
    [SerializeField] GameObject controlTarget_Obj;
    float pos_z=10;
    GazeLinkLine_Create _GLLC;

    // Start is called before the first frame update
    void Start()
    {
        _GLLC = FindObjectOfType<GazeLinkLine_Create>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, pos_z));
        controlTarget_Obj.transform.position = pos;

        Vector3 point_screen_pos = Camera.main.WorldToScreenPoint(pos);
        StartCoroutine(_GLLC.GazeLinkLineManager(new Vector2(point_screen_pos.x, point_screen_pos.y)));


    }
}
