/*
 * Breaks a block into four falling pieces when an object tagged "ball" hits it. The hit turns off
 * this block's own collider and renderer and gives each piece a copy of its material. It also
 * turns on gravity and convex mesh colliders for every piece. One second later In turns off the
 * piece colliders, and one second after that des destroys this object.
 */
using UnityEngine;

public class FourCut_Block : MonoBehaviour
{
    [SerializeField] GameObject[] blocks;
    [SerializeField] Animation anim;
    float s;
    [SerializeField] AudioSource audio_;
    [SerializeField] int num;

    void Start()
    {

    }
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "ball")
        {
            audio_.PlayOneShot(audio_.clip);
            // num selects the collider type this block carries: 0 means BoxCollider, and any other
            // value means SphereCollider.
            if (num == 0)
            {
                GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                GetComponent<SphereCollider>().enabled = false;
            }


            MeshRenderer mesh_Renderer = GetComponent<MeshRenderer>();
            mesh_Renderer.enabled = false;

            // A new Material copy is made so that scaling the texture four times, which happens
            // when select_stage is false, does not change the shared material asset.
            var zentai = new Material(mesh_Renderer.sharedMaterial);
            Vector2 anbai = zentai.GetTextureScale("_MainTex");
            if (!Option.select_stage)
            {
                zentai.SetTextureScale("_MainTex", anbai * 4);
            }
            GetComponent<MeshFilter>().mesh = null;
            for (int i = 0; i < 4; i++)
            {
                MeshRenderer tex = blocks[i].GetComponent<MeshRenderer>();
                tex.enabled = true;
                tex.material = zentai;

                blocks[i].GetComponent<Rigidbody>().useGravity = true;
                MeshCollider col = blocks[i].GetComponent<MeshCollider>();
                col.enabled = true;
                col.convex = true;
            }

            Invoke(nameof(In), 1f);
            VibemanState.Write_Messeage("9");
        }
    }
    void In()
    {
        for (int i = 0; i < 4; i++)
        {
            blocks[i].GetComponent<MeshCollider>().enabled = false;
        }
        Invoke(nameof(des), 1f);

    }
    void des()
    {
        Destroy(gameObject);


    }
}
