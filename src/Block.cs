/*
 * Replaces a block hit by a ball with spawned objects, chosen by Option.BlockType and
 * Option.break_type. OnCollisionEnter plays a sound and picks the branch. With break_type 0,
 * Explosion removes the block and spawns three short-lived particle objects. With break_type 1,
 * each contact point is stored in the shared HitPos field and Test or Bubble_Test runs. Both hide
 * the renderer, copy its material, schedule Des to remove the block, and spawn two physics pieces
 * with tuned texture tiling and impulses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class Block : MonoBehaviour
{
    int clean;
    /// <summary>
    /// Written by OnCollisionEnter just before Test or Bubble_Test runs. Both read it instead of
    /// taking a parameter, so the write must come first.
    /// </summary>
    Vector3 HitPos;
    [SerializeField]
    private GameObject prism;
    private float alfa; 
    /// <summary>
    /// Spawned three times per Explosion call, and each copy is destroyed after two seconds.
    /// </summary>
    public GameObject explosionParticle;
    [SerializeField]
    GameObject collopse_block;
    void Start()
    {
    }

    /// <summary>
    /// Only objects tagged "ball" are handled. BlockType 0 and 2 differ only in which splitter runs
    /// for break_type 1. Any other BlockType or break_type plays no sound and spawns nothing, but
    /// still reaches the Write_Messeage call.
    /// </summary>
    void OnCollisionEnter(Collision collision){
        if (collision.gameObject.tag == "ball") {
            if (Option.BlockType == 0) {
                if (Option.break_type == 0) {
                    SEaudio.SE (0);
                    Explosion ();
                } else if (Option.break_type == 1) {
                    SEaudio.SE (1);
                    // Des was only scheduled, so the block still exists during this loop. With
                    // several contact points, HitPos is overwritten and a separate pair of pieces
                    // is spawned for each point.
                    foreach (ContactPoint point in collision) {
                        HitPos = point.point;
                        Test ();
                    }
                }
            }else if(Option.BlockType == 2){
                if (Option.break_type == 0) {
                    SEaudio.SE (0);
                    Explosion ();
                } else if (Option.break_type == 1) {
                    SEaudio.SE (1);
                    foreach (ContactPoint point in collision) {
                        HitPos = point.point;
                        Bubble_Test ();
                    }
                }
                }
            VibemanState.Write_Messeage("9");
            }
        }

    /// <summary>
    /// Target of the Invoke("Des", 0) calls, which find it by this name string.
    /// </summary>
    void Des()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Removes the block and spawns three particle objects around it with the block's rotation.
    /// Example: a block at (2,0,8) with x scale 4 gives particles at (2,1,8.5), (3,0.8,7.5) and
    /// (1,0.9,7.7), spread by a quarter of the x scale.
    /// </summary>
    void Explosion(){
        Invoke ("Des", 0.0f);
        Vector3 pos;
        Vector3 sca;
        pos = transform.position;
        sca = transform.localScale;
        GameObject m_cubeToSpawn;
        m_cubeToSpawn = Instantiate(explosionParticle, new Vector3(pos.x, pos.y + 1f, pos.z + 0.5f), transform.rotation);

        GameObject m_cubeToSpawn2;
        m_cubeToSpawn2 = Instantiate(explosionParticle, new Vector3(pos.x + sca.x / 4, pos.y + 0.8f, pos.z - 0.5f), transform.rotation);
        GameObject m_cubeToSpawn3;
        m_cubeToSpawn3 = Instantiate(explosionParticle, new Vector3(pos.x - sca.x / 4, pos.y + 0.9f, pos.z - 0.3f), transform.rotation);

        Destroy(m_cubeToSpawn, 2);
        Destroy(m_cubeToSpawn2, 2);
        Destroy(m_cubeToSpawn3, 2);
        

    }

    IEnumerator Collopse()
    {
        Invoke("Des", 0.0f);
        int N = 3;
        GameObject[] c_blocks = new GameObject[N * N * N];
        Vector3 pos;
        Vector3 sca;
        pos = transform.position;
        sca = transform.localScale;
        for(int i = 0; i < N; i++)
        {
            float xx = (pos.x - sca.x/3)+ (sca.x / (N/1)) * i;
            for (int k = 0; k < N; k++)
            {
                float yy = (0) ;
                for (int j = 0; j < N; j++)
                {
                    float zz = (pos.z - sca.z/4) + sca.z / (N / 1) * j;
                    c_blocks[i+k+j] = Instantiate(collopse_block, new Vector3(xx, yy, zz), transform.rotation);
                    c_blocks[i+k+j].GetComponent<Transform>().localScale = gameObject.transform.localScale / N;
                    yield return new WaitForSeconds(0.2f);
                    c_blocks[i+k+j].GetComponent<Rigidbody>().AddForce(new Vector3(0, -2, 0), ForceMode.Impulse);
                }
            }
        }

    }

    /// <summary>
    /// Splits the block at HitPos by testing the hit against face planes at position ± half
    /// localScale in x and z. A hit on both an x face and a z face counts as a corner and yields
    /// two prisms. A hit on an x face only cuts the depth along z, and a hit on a z face only cuts
    /// the width along x. A hit on neither spawns nothing, yet the block is still hidden and
    /// removed.
    /// </summary>
    void Test(){
        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        // Hiding the renderer makes the block vanish this frame, before Des actually destroys it.
        meshRenderer.enabled = false;
        // Copying the shared material keeps the per-piece tiling edits below from reaching other
        // blocks that use it.
        Material mat = new Material(meshRenderer.sharedMaterial);
        // Each straight-cut piece's x tiling is this value scaled by the piece's share of the cut
        // length.
        Vector2 tiling = mat.GetTextureScale("_MainTex");
        Debug.Log(mat.name);
        Transform rt = gameObject.transform;
        Vector3 pos = rt.position;
        Vector3 sca = rt.localScale;
        Vector3 leftMinz = new Vector3(pos.x - sca.x / 2, pos.y, pos.z);
        Vector3 rightMinz = new Vector3(pos.x + sca.x / 2, pos.y, pos.z);
        Vector3 localUz = new Vector3(pos.x, pos.y, pos.z + sca.z / 2);
        Vector3 localDz = new Vector3(pos.x, pos.y, pos.z - sca.z / 2);
        Vector3 pos_k;
        Vector3 sca_k;

        pos_k = transform.position;
        sca_k = transform.localScale; 
        // Pieces spawn at world y 0 (prisms at 0.5), not at the block's own y.
        float height = 0;

        Invoke ("Des", 0.0f);

        // Mathf.Approximately only allows a tiny tolerance, so the contact must lie almost exactly
        // on a face plane to count.
        if (Mathf.Approximately(HitPos.x, leftMinz.x) || Mathf.Approximately(HitPos.x, rightMinz.x)){//x, y

            if(Mathf.Approximately(HitPos.z, localUz.z) || Mathf.Approximately(HitPos.z, localDz.z))
            {
                Debug.Log("here_2");
                // Left-face corner hit: prisms go to the (−x,−z) and (+x,+z) corners. The
                // right-face case below mirrors this, with x rotation 90 instead of −90.
                if (Mathf.Approximately(HitPos.x, leftMinz.x)){
                    int c_block = 2;
                    GameObject[] blocks = new GameObject[c_block];
                    float xx = pos_k.x;
                    float zz = (pos_k.z); 
                    blocks[0] = Instantiate(prism, new Vector3(xx - sca_k.x/2, height + 0.5f, zz - sca_k.z/2), Quaternion.Euler(-90, 0, 270));
                    // Prism scale is (2·z, x, z) of the block. For example, a 4×1×1 block gives
                    // prisms of scale (2,4,1).
                    blocks[0].transform.localScale = new Vector3(sca_k.z*2, sca_k.x, sca_k.z);
                    blocks[1] = Instantiate(prism, new Vector3(xx + sca_k.x/2, height + 0.5f, zz +sca_k.z/2), Quaternion.Euler(-90, 0, 90));
                    blocks[1].transform.localScale = new Vector3(sca_k.z*2, sca_k.x, sca_k.z);
                    Material mat1 = new Material(mat);
                    Material mat2 = new Material(mat);
                    blocks[0].GetComponent<MeshRenderer>().material = mat1;
                    blocks[1].GetComponent<MeshRenderer>().material = mat2;
                    for(int i = 0; i < c_block; i++)
                    {
                        // Corner pieces get a stronger −z push (4.5) than straight cuts (2), plus
                        // a random spin about z of up to ±50.
                        blocks[i].GetComponent<Rigidbody>().AddForce(new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), 0, -4.5f), ForceMode.Impulse);
                        blocks[i].GetComponent<Rigidbody>().AddTorque(new Vector3(0, 0, UnityEngine.Random.Range(-50f, 50f)), ForceMode.Impulse);
                    }
                }else{
                int c_block = 2;
                GameObject[] blocks = new GameObject[c_block];
                float xx = pos_k.x;
                float zz = (pos_k.z); 
                blocks[0] = Instantiate(prism, new Vector3(xx + sca_k.x/2, height + 0.5f, zz -sca_k.z/2), Quaternion.Euler(90, 0, 90));
                blocks[0].transform.localScale = new Vector3(sca_k.z*2, sca_k.x, sca_k.z);
                blocks[1] = Instantiate(prism, new Vector3(xx - sca_k.x/2, height + 0.5f, zz + sca_k.z/2), Quaternion.Euler(90, 0, 270));
                blocks[1].transform.localScale = new Vector3(sca_k.z*2, sca_k.x, sca_k.z);
                Material mat1 = new Material(mat);
                Material mat2 = new Material(mat);
                blocks[0].GetComponent<MeshRenderer>().material = mat1;
                blocks[1].GetComponent<MeshRenderer>().material = mat2;
                for(int i = 0; i < c_block; i++)
                {
                    blocks[i].GetComponent<Rigidbody>().AddForce(new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), 0, -4.5f), ForceMode.Impulse);
                    blocks[i].GetComponent<Rigidbody>().AddTorque(new Vector3(0, 0, UnityEngine.Random.Range(-50f, 50f)), ForceMode.Impulse);
                }
                }
            }else{
                
                Debug.Log("here_1");
                {
                int c_block = 2;
                GameObject[] blocks = new GameObject[c_block];
                float xx = pos_k.x;
                // zz is the block's −z face, z_y is the hit's distance from it, and z_x is the
                // rest, so the two pieces fill the original depth. Example: z 8, depth 2 gives zz
                // 7. A hit at z 7.5 gives z_y 0.5 and z_x 1.5, with piece centres at 7.25 and
                // 8.25.
                float zz = pos_k.z - sca_k.z / 2; 
                float z_y = Mathf.Abs(zz - HitPos.z);
                float z_x = (sca_k.z - z_y);
                blocks[0] = Instantiate(collopse_block, new Vector3(xx, height, zz + z_y / 2), transform.rotation);
                blocks[0].GetComponent<Transform>().localScale = new Vector3(sca_k.x, sca_k.y, z_y);
                blocks[1] = Instantiate(collopse_block, new Vector3(xx, height, zz + z_y + z_x / 2), transform.rotation);
                blocks[1].GetComponent<Transform>().localScale = new Vector3(sca_k.x, sca_k.y, z_x);
                Material mat1 = new Material(mat);
                Material mat2 = new Material(mat);
                // x tiling is split in proportion to each piece's depth. The example above gives
                // 0.25 and 0.75 of tiling.x, and y tiling is forced to 1.
                mat1.SetTextureScale("_MainTex", new Vector2(tiling.x * (z_y / (z_y + z_x)), 1));
                mat2.SetTextureScale("_MainTex", new Vector2(tiling.x * (z_x / (z_y + z_x)), 1));
                blocks[0].GetComponent<MeshRenderer>().material = mat1;
                blocks[1].GetComponent<MeshRenderer>().material = mat2;


                for(int i = 0; i < c_block; i++)
                {
                    blocks[i].GetComponent<Rigidbody>().AddForce(new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), 0, -2f), ForceMode.Impulse);
                    blocks[i].GetComponent<Rigidbody>().AddTorque(new Vector3(0, UnityEngine.Random.Range(-1f, 1f), -2f), ForceMode.Impulse);
                }
                }



            }
        }else if(Mathf.Approximately(HitPos.z, localUz.z) || Mathf.Approximately(HitPos.z, localDz.z)){//z, y
            Debug.Log("here_0");

            int c_block = 2;
            GameObject[] blocks = new GameObject[c_block];
            float zz = pos_k.z; 
            // Same scheme along x. Example: centre x 0, width 4 gives xx −2. A hit at x −1 gives
            // x_y 1 and x_x 3, centres −1.5 and 0.5, and tiling 0.25 and 0.75 of tiling.x.
            float xx = pos_k.x - sca_k.x / 2; 
            float x_y = Mathf.Abs(xx - HitPos.x);
            float x_x = (sca_k.x - x_y);
            blocks[0] = Instantiate(collopse_block, new Vector3(xx + x_y/2, height, zz), transform.rotation);
            blocks[0].GetComponent<Transform>().localScale = new Vector3(x_y, sca_k.y, sca_k.z);
            blocks[1] = Instantiate(collopse_block, new Vector3(xx + x_y + x_x/2, height, zz), transform.rotation);
            blocks[1].GetComponent<Transform>().localScale = new Vector3(x_x, sca_k.y, sca_k.z);
            Material mat1 = new Material(mat);
            Material mat2 = new Material(mat);
            mat1.SetTextureScale("_MainTex", new Vector2(tiling.x * (x_y / (x_y + x_x)), 1));

            // If the shader has _FirstOutlinePow, it gets the reciprocal of the piece's scale. For
            // example, scale (3,1,1) gives (0.333,1,1,1).
            if(mat1.HasProperty("_FirstOutlinePow"))
            {
                Debug.Log("Here_Pow:"+blocks[0].transform.localScale.ToString());
                mat1.SetVector("_FirstOutlinePow", new Vector4((1 / blocks[0].transform.localScale.x), (1 / blocks[0].transform.localScale.y), (1 / blocks[0].transform.localScale.z),1));
            }

            mat2.SetTextureScale("_MainTex", new Vector2(tiling.x * (x_x / (x_y + x_x)), 1));
            if(mat2.HasProperty("_FirstOutlinePow"))
            {
                Debug.Log("Here_Pow:"+blocks[1].transform.localScale.ToString());
                mat2.SetVector("_FirstOutlinePow", new Vector4((1 / blocks[1].transform.localScale.x), (1 / blocks[1].transform.localScale.y), (1 / blocks[1].transform.localScale.z),1));
            }



            // Materials are assigned only after all their properties are set.
            blocks[0].GetComponent<MeshRenderer>().material = mat1;
            blocks[1].GetComponent<MeshRenderer>().material = mat2;
            Debug.Log("mat1:" + mat1.name);


            for(int i = 0; i < c_block; i++)
            {
                blocks[i].GetComponent<Rigidbody>().AddForce(new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), 0, -2f), ForceMode.Impulse);
                blocks[i].GetComponent<Rigidbody>().AddTorque(new Vector3(0, UnityEngine.Random.Range(-1f, 1f), -2f), ForceMode.Impulse);
            }






        }
        

    }

    /// <summary>
    /// Replaces the block with two half-scale collopse_block copies. They sit 1.625 left and right
    /// of its centre at y 1.5 and are turned about y by an angle taken from HitPos. The second copy
    /// is turned a further 180 degrees.
    /// </summary>
    void Bubble_Test(){
        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        meshRenderer.enabled = false;
        Material mat = new Material(meshRenderer.sharedMaterial);
        Vector2 tiling = mat.GetTextureScale("_MainTex");
        Debug.Log(mat.name);

        Debug.Log(HitPos);

        Invoke ("Des", 0.0f);
        Vector3 pos;
        Vector3 sca;
        pos = transform.position;
        sca = transform.localScale;
        int bubbles = 2;
        GameObject[] block_c = new GameObject[bubbles];
        float height = 0;
        float zz = pos.z;
        float xx = pos.x;

        // The x term simplifies to HitPos.x − pos.x and the z term is zero, so a is |HitPos.x −
        // pos.x|. b is the hit's xz distance from the centre. deg is therefore the 0–90° angle
        // between the centre-to-hit line and the x axis. Example: an offset of (1, 1) gives a 1, b
        // √2 and deg 45.
        float a = (float)Math.Sqrt((Math.Pow(((sca.x /2) +(pos.x + (sca.x / 2)) - ((sca.x / 2) + (pos.x + (sca.x / 2)) - HitPos.x) - pos.x), 2)) + (Math.Pow((pos.z - pos.z), 2)));
        float b = (float)Math.Sqrt((Math.Pow((HitPos.x - pos.x), 2)) + (Math.Pow((HitPos.z - pos.z), 2)));
        double deg = (Math.Acos(a / b)*180/Math.PI);
        Debug.Log("thta"+deg.ToString());
        // Tracing the flips, deg stays positive only when the hit is at or right of centre in x
        // and at or behind it in z. Every other quadrant ends negated, so an offset of (1, −1)
        // gives 45 and (−1, 1) gives −45.
        if(HitPos.x < pos.x){
            deg *= -1;
        }
        if(HitPos.z > pos.z){
            deg *= -1;
            if(HitPos.x < pos.x){
                deg *= -1;
            }
        }
        block_c[0] = Instantiate(collopse_block, new Vector3(xx - 1.625f, height + 1.5f, zz), Quaternion.Euler(0, 0 + (float)deg,0));
        block_c[0].transform.localScale = new Vector3(sca.x/2, sca.y/2, sca.z/2);
        block_c[1] = Instantiate(collopse_block, new Vector3(xx + 1.625f, height + 1.5f, zz), Quaternion.Euler(0, 180 + (float)deg, 0));
        block_c[1].transform.localScale = new Vector3(sca.x/2, sca.y/2, sca.z/2);
        Material mat1 = new Material(mat);
        Material mat2 = new Material(mat);
        // Each half gets half the original x tiling, matching its halved scale.
        mat1.SetTextureScale("_MainTex", new Vector2(tiling.x * (0.5f), 1));
        if(mat1.HasProperty("_FirstOutlinePow"))
            {
                Debug.Log("Here_Pow:"+block_c[0].transform.localScale.ToString());
                mat1.SetVector("_FirstOutlinePow", new Vector4((1 / block_c[0].transform.localScale.x), (1 / block_c[0].transform.localScale.y), (1 / block_c[0].transform.localScale.z),1));
            }
        mat2.SetTextureScale("_MainTex", new Vector2(tiling.x * (0.5f), 1));

        if(mat2.HasProperty("_FirstOutlinePow"))
            {
                Debug.Log("Here_Pow:"+block_c[1].transform.localScale.ToString());
                mat2.SetVector("_FirstOutlinePow", new Vector4((1 / block_c[1].transform.localScale.x), (1 / block_c[1].transform.localScale.y), (1 / block_c[1].transform.localScale.z),1));
            }

        block_c[0].GetComponent<MeshRenderer>().material = mat1;
        block_c[1].GetComponent<MeshRenderer>().material = mat2;


        for(int i = 0; i < bubbles; i++)
        {
            // The sideways jitter is smaller here (±0.1) than in Test (±0.2).
            block_c[i].GetComponent<Rigidbody>().AddForce(new Vector3(UnityEngine.Random.Range(-0.1f,0.1f), 0, -2f), ForceMode.Impulse);
            block_c[i].GetComponent<Rigidbody>().AddTorque(new Vector3(0, UnityEngine.Random.Range(-1f, 1f), -2f), ForceMode.Impulse);
        }
    }
    
}
