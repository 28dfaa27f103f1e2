/*
 * Keeps one persistent overlay canvas whose icon follows the gaze position in Exe_Awake.Eyes_X and
 * Eyes_Y every frame. The first instance survives scene loads, and later copies destroy
 * themselves. The canvas stays hidden until Start applies the saved on/off state and icon choice.
 * Is_Enable shows or hides the canvas and saves the state, and the Z key toggles it, going through
 * the settings slider when one exists so the panel's label stays in sync.
 */
using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree;

public class Gaze_Display : MonoBehaviour
{
   [SerializeField]
   private Sprite[] circle_Icon=new Sprite[2];
   [SerializeField]
    private GameObject move_Icon;
    [SerializeField]
    private Canvas canvas;
    private RectTransform icon_Transform;


    /// <summary>
    /// Static, so it stays set in later scenes and marks that the persistent instance already
    /// exists.
    /// </summary>
    private static bool is_Exist;
    private static bool is_Enable;
    public bool Is_Enable {
        get { return is_Enable; }
        set { 
            is_Enable=value;
            canvas.enabled=value;
            SettingRepository.Save(SettingRepository.GeneralSetting.GazeView,is_Enable.ToString());
        }
    }

    private GazeViewPropaty viewPropaty;
    void Awake()
    {
    if (!is_Exist)
        {
            is_Exist = true;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(gameObject); //既に存在していたら消す
        }
        canvas.enabled=false;

    }
    void Start()
    {
       icon_Transform=move_Icon.GetComponent<RectTransform>();
       Is_Enable=System.Convert.ToBoolean(SettingRepository.Load(SettingRepository.GeneralSetting.GazeView));
       canvas.enabled=Is_Enable;
       int num=int.Parse(SettingRepository.Load(SettingRepository.GeneralSetting.GazeViewImageNumber));
       // Icon 0 is drawn at 50 by 50 and any other icon at 130 by 130; the stored number must be a
       // valid index into circle_Icon.
       move_Icon.GetComponent<Image>().sprite=circle_Icon[num];
       if(num==0)
       {
            icon_Transform.sizeDelta=new Vector2(50,50);          
       }else
       {
            icon_Transform.sizeDelta=new Vector2(130,130); 
       }
    }

    // Update is called once per frame
    void Update()
    {


        if(Input.GetKeyDown(KeyCode.Z))
        {


             viewPropaty=FindObjectOfType<GazeViewPropaty>();
             Debug.Log(viewPropaty);
            if(viewPropaty!=null)
            {
                 // Flipping the slider between 0 and 1 fires its listener, which then sets
                 // Is_Enable.
                 viewPropaty.Enable_Swich.value=1-viewPropaty.Enable_Swich.value;
            }else
            {
                Is_Enable=!Is_Enable;
                Debug.Log(Is_Enable);
            }
        }
        
        Vector2 vector2=new Vector2(Exe_Awake.Eyes_X,Exe_Awake.Eyes_Y);
        icon_Transform.position=vector2;
    }

    public void Set_Icon(int num)
    {
        move_Icon.GetComponent<Image>().sprite=circle_Icon[num];

        icon_Transform=move_Icon.GetComponent<RectTransform>();
       if(num==0)
       {
            icon_Transform.sizeDelta=new Vector2(50,50);          
       }else
       {
            icon_Transform.sizeDelta=new Vector2(130,130); 
       }
       SettingRepository.Save(SettingRepository.GeneralSetting.GazeViewImageNumber,num.ToString());
    }


}
