/*
 * Lays out the blocks at scene start, or spawns a prebuilt stage object instead. Awake copies
 * Option.select_stage and Option.BlockType into fields and sets the floor colour from the saved
 * "background_color" value. Start then reads the line and column counts from Option, derives block
 * size and spacing, resizes the prefabs, and spawns column rows of line blocks.
 * FourCutBlock_Materials gives each block its own random material. Start relies on Awake having
 * copied the flags first.
 */
using UnityEngine;
using System;
using BayatGames.SaveGameFree;
public class BlockInstance : MonoBehaviour
{
    /// <summary>
    /// i and j are the row and in-row loop counters in Start; random is the blocks index picked for
    /// each block.
    /// </summary>
    int i;
    int j;
    int random;

    /// <summary>
    /// Integer block width, so 20/line truncates and the leftover width goes into Space.
    /// </summary>
    [SerializeField]int Scale;
    [SerializeField]float Space;
    [SerializeField]float space_z;
    [SerializeField]float Scale_R;

    /// <summary>
    /// Indexed by Option.Start_Stage_A to set line when a prebuilt stage is used.
    /// </summary>
    int[] new_object_num = new int[] {15,23,38,65,307};//line
    bool new_objects_flag;

    /// <summary>
    /// Overwritten from Option.BlockType in Awake, so the inspector value does not survive.
    /// </summary>
    [SerializeField] int WhichBlockUse_flag;
    /*
    2for constants block
    1for random block
    0for 4cut block
    */
    public int line;
    public int column;
    public GameObject[] blocks;
    public GameObject four_cut_blocks;
    public GameObject four_cut_sphere;
    [SerializeField] GameObject[] Object;
    /// <summary>
    /// FourCutBlock_Materials copies one of these at random, so the array must not be empty.
    /// </summary>
    [SerializeField] Material[] cutBlock_Mats;
    [SerializeField] MeshRenderer floor_mat;
    
    void Awake()
    {
        new_objects_flag = Option.select_stage;
        WhichBlockUse_flag = Option.BlockType;
        // A saved 0 gives a white floor; any other value gives black.
        if(SaveGame.Load<int>("background_color") == 0){
            floor_mat.material.color = new Color(1, 1, 1);
        }else{
            floor_mat.material.color = new Color(0, 0, 0);
        }
    }
    

    void Start()
    {
        if(!new_objects_flag)
        {
            line = Option.getline();
            column = Option.getcolumn();

        if(WhichBlockUse_flag == 0 || WhichBlockUse_flag == 1){
            Scale = 20 / line;
            Space = (20f - (Scale * line)) / (line * 2);
            space_z = 1.5f;
        }else if(WhichBlockUse_flag == 2){
            if((12f/column) < (20f/line)){
                Scale_R = 12f/column/2;
            }else{
                Scale_R = 20f/line/2;
            }
            Space = ( 20 - (Scale_R * line) ) / (line * 2);
            if( (12 - (Space +(Space + Scale_R) * column)) > 0){
                space_z = Space;
            }else{
                space_z = 0.8f;
            }
        }

        // Prefabs are resized before spawning so every copy inherits the size. blocks[1]–[4] get
        // 250 times the size, and blocks[5] is left as is.
        blocks[0].transform.localScale = new Vector3(Scale, 1, 1);
        four_cut_blocks.transform.localScale = new Vector3(Scale, 1, 1);
        for(i = 1; i < 5; i++){
            blocks[i].transform.localScale = new Vector3(Scale, 1, 1) * 250;
        }
        blocks[6].transform.localScale = new Vector3(Scale_R*1.25f, Scale_R*1.25f, Scale_R*1.25f);
        four_cut_sphere.transform.localScale = new Vector3(Scale_R*1.25f, Scale_R*1.25f, Scale_R*1.25f);        
        for (i = 0; i < column; i++)
        {
            if(WhichBlockUse_flag == 0){
                // Random.Range(1, 5) excludes 5, so mode 1 picks blocks[1]–[4]. Mode 0 always uses
                // blocks[0] and mode 2 uses blocks[6].
                random = 0;
            }else if(WhichBlockUse_flag == 1){
                random = UnityEngine.Random.Range(1, 5);
            }else if(WhichBlockUse_flag == 2){
                random = 6;
            }
            if(WhichBlockUse_flag == 0 || WhichBlockUse_flag == 1 ){
                // break_type 0 and 1 spawn from the blocks array; any other value uses the
                // four_cut prefabs.
                if(Option.break_type == 0 || Option.break_type == 1){
                    GameObject b;
                    // Block j of a row is centred at −10 + Space + Scale/2 + j·(2·Space + Scale).
                    // With Scale 3 and Space 0.167 that gives −8.33, −5.0, … up to 8.33, which
                    // ends Space short of +10.
                    b = Instantiate(blocks[random], new Vector3(-10 + (Space) + (Scale) / 2f, 0, 8 - space_z * i), Quaternion.identity);
                    b.GetComponent<MeshRenderer>().material = FourCutBlock_Materials(b, new Vector2(Scale, 1));
                    b.transform.localEulerAngles = new Vector3(0, 180, 0);
                    for (j = 1; j < line; j++)
                    {
                        if(WhichBlockUse_flag == 0){
                            random = 0;
                        }else if(WhichBlockUse_flag == 1){
                            random = UnityEngine.Random.Range(1, 5);
                        }
                        GameObject a;
                        a = Instantiate(blocks[random], new Vector3(-10 + (Space) + (Space * 2) * j + (Scale) * j + Scale / 2f, 0, 8 - space_z * i), Quaternion.identity);
                        a.GetComponent<MeshRenderer>().material = FourCutBlock_Materials(a, new Vector2(Scale, 1));
                        a.transform.localEulerAngles = new Vector3(0, 180, 0);
                    }
                }else{
                    GameObject b;
                    b = Instantiate(four_cut_blocks, new Vector3(-10 + (Space) + (Scale) / 2f, 0, 8 - space_z * i), Quaternion.identity);
                    // With the four-cut prefab, only mode 0 gets a generated material and a 180°
                    // turn; mode 1 keeps the prefab's own.
                    if(WhichBlockUse_flag == 0){
                        b.GetComponent<MeshRenderer>().material = FourCutBlock_Materials(b, new Vector2(Scale, 1));
                        b.transform.localEulerAngles = new Vector3(0, 180, 0);
                    }
                    for (j = 1; j < line; j++)
                    {
                        if(WhichBlockUse_flag == 0){
                            random = 0;
                        }else if(WhichBlockUse_flag == 1){
                            random = UnityEngine.Random.Range(1, 5);
                        }
                        GameObject a;
                        a = Instantiate(four_cut_blocks, new Vector3(-10 + (Space) + (Space * 2) * j + (Scale) * j + Scale / 2f, 0, 8 - space_z * i), Quaternion.identity);
                        if(WhichBlockUse_flag == 0){
                            a.GetComponent<MeshRenderer>().material = FourCutBlock_Materials(a, new Vector2(Scale, 1));
                            a.transform.localEulerAngles = new Vector3(0, 180, 0);
                        }
                    }                
                }
            }else if(WhichBlockUse_flag == 2){
                if(Option.break_type == 0 || Option.break_type == 1){
                    GameObject b;
                    // Rows start at z 8.25 − space_z and each row steps back by space_z + Scale_R.
                    b = Instantiate(blocks[random], new Vector3(-10 + (Space) + (Scale_R) / 2, 0, 8.25f - space_z -(space_z + Scale_R) * i), Quaternion.identity);
                    b.GetComponent<MeshRenderer>().material = FourCutBlock_Materials(b, new Vector2(Scale, 1));
                    b.transform.localEulerAngles = new Vector3(0, 180, 0);
                    for (j = 1; j < line; j++)
                    {
                        random = 6;
                        GameObject a;
                        a = Instantiate(blocks[random], new Vector3(-10 + (Space) + (Space * 2) * j + (Scale_R) * j + (Scale_R) / 2, 0, 8.25f - space_z - (space_z + Scale_R) * i), Quaternion.identity);
                        a.GetComponent<MeshRenderer>().material = FourCutBlock_Materials(b, new Vector2(Scale, 1));
                        a.transform.localEulerAngles = new Vector3(0, 180, 0);
                    }
                }else{
                    GameObject b;
                    b = Instantiate(four_cut_sphere, new Vector3(-10 + (Space) + (Scale_R) / 2, 0, 8.25f - space_z -(space_z + Scale_R) * i), Quaternion.identity);
                    b.GetComponent<MeshRenderer>().material = FourCutBlock_Materials(b, new Vector2(Scale, 1));
                    b.transform.localEulerAngles = new Vector3(0, 180, 0);
                    for (j = 1; j < line; j++)
                    {
                        random = 6;
                        GameObject a;
                        a = Instantiate(four_cut_sphere, new Vector3(-10 + (Space) + (Space * 2) * j + (Scale_R) * j + (Scale_R) / 2, 0, 8.25f - space_z - (space_z + Scale_R) * i), Quaternion.identity);
                        a.GetComponent<MeshRenderer>().material = FourCutBlock_Materials(b, new Vector2(Scale, 1));
                        a.transform.localEulerAngles = new Vector3(0, 180, 0);
                    }
                }
                Debug.Log("Scale" + Scale_R.ToString());
                Debug.Log("Space" + space_z.ToString());
            }
        }

        
            
        }
        else 
        {
            // The stage prefab is spawned at its own stored position and rotation.
            // Option.Start_Stage_A must be a valid index into both Object and the five-entry
            // new_object_num.
            Instantiate(Object[Option.Start_Stage_A], Object[Option.Start_Stage_A].transform.position, Object[Option.Start_Stage_A].transform.rotation);
            line = new_object_num[Option.Start_Stage_A];
            column = 1;
        }
    }
    /// <summary>
    /// Returns a fresh copy of a random cutBlock_Mats entry with the given tiling and a (−1,−1)
    /// offset. Where the shader has them, _FirstOutlinePow becomes the reciprocal of obj's scale
    /// and _FirstOutlineWidth is multiplied by obj's x scale. Example: scale (3,1,1) gives pow
    /// (0.333,1,1,1) and three times the width.
    /// </summary>
    Material FourCutBlock_Materials(GameObject obj, Vector2 tiling){
        Material mat;
        mat = new Material(cutBlock_Mats[UnityEngine.Random.Range(0,cutBlock_Mats.Length)]);
        mat.SetTextureScale("_MainTex", tiling);
        mat.SetTextureOffset("_MainTex", new Vector2(-1, -1));
        if(mat.HasProperty("_FirstOutlinePow"))
            {
                Debug.Log("Here_Pow:"+obj.transform.localScale.ToString());
                mat.SetVector("_FirstOutlinePow", new Vector4((1 / obj.transform.localScale.x), (1 / obj.transform.localScale.y), (1 / obj.transform.localScale.z),1));
            }
        if(mat.HasProperty("_FirstOutlineWidth"))
            {
                float IScale = mat.GetFloat("_FirstOutlineWidth");
                mat.SetFloat("_FirstOutlineWidth", IScale * obj.transform.localScale.x);
            }
        return mat; 
    }
}
