using UnityEngine;
using ProBuilder2.Common;

public class HighlightNearestFace : MonoBehaviour
{
    // Area in which the cube can travel
    public float travel = 50f;
    // Speed to travel the area
    public float speed = 0.2f;

    // Cached reference to the pb_Mesh target
    pb_Object target;

    // Cached reference to the Face nearest this cube
    pb_Face nearest;

    void Start()
    {
        // A travel-by-travel plane split into 25 by 25 faces.
        target = pb_ShapeGenerator.PlaneGenerator(travel, travel, 25, 25, Axis.Up, false);

        // Flat shaded - this assigns a new Material when needed
        target.SetFaceMaterial(target.faces, pb_Constant.DefaultMaterial);

        // Position the plane object
        target.transform.position = new Vector3(travel * .5f, 0, travel * .5f);

        // This converts a pb_Mesh to a Mesh object, assigning it to the provided MeshFilter.
        target.ToMesh();
        // Finally bake all the raw mesh information to it's owning filter, collider and renderer.
        target.Refresh();

        // Fixed view looking down on the plane; needs a camera tagged MainCamera.
        Camera cam = Camera.main;
        cam.transform.position = new Vector3(25, 40, 0);
        cam.transform.localRotation = Quaternion.Euler(new Vector3(65, 0, 0));
    }

    void Update()
    {
        /**
		 *	Generate random movement for this cube.
		 */
        float t = Time.time * speed;
        // Perlin noise gives about 0 to 1, so x and z roam over 0..travel, which the plane covers
        // after its half-travel shift; the +1 offset keeps z from tracking x.
        Vector3 newPosition = new Vector3(Mathf.PerlinNoise(t, t) * travel, 2, Mathf.PerlinNoise(t + 1f, t + 1f) * travel);
        transform.position = newPosition;

        // The cube still moves without a target; only the highlighting is skipped.
        if (target == null)
        {
            Debug.LogWarning("Missing the ProBuilder Mesh target!");
            return;
        }

        // Convert our transform position to the pb_Mesh coordinate space so we can
        // compare Face distances.  Pro tip:  It's often cheaper to pull one Vector3
        // into the local coord space of a GameObject than it is to push all the vertices,
        // normals, etc to world space.
        Vector3 pos_to_local = target.transform.InverseTransformPoint(transform.position);

        // If the previous frame had a closet face, unset it's color
        if (nearest != null)
            target.SetFaceColor(nearest, Color.white);

        // The search starts from faces[0], so the plane must have at least one face.
        int c = target.faces.Length;
        float closest = Mathf.Infinity;

        // get initial nearest value
        nearest = target.faces[0];

        /**
		 * The magic:  Get distance to each Face and see if it's less than the current
		 * closest value.
		 */
        for (int i = 0; i < c; i++)
        {
            float distance = Vector3.Distance(pos_to_local, FaceCenter(target, target.faces[i]));

            // The strict comparison keeps the earlier face on a tie.
            if (distance < closest)
            {
                closest = distance;
                nearest = target.faces[i];
            }
        }

        // Finally, set the nearest Face color and refresh the pb_Object
        target.SetFaceColor(nearest, Color.blue);
        // Colour changes do not show until they are pushed to the mesh here.
        target.RefreshColors();
    }


    /**
	 * 	Find the center of a pb_Face, averaged from each of it's distinct indices positions.
	 */
    Vector3 FaceCenter(pb_Object pb, pb_Face face)
    {
        Vector3[] v = pb.vertices;
        Vector3 center = Vector3.zero;

        foreach (int i in face.distinctIndices)
        {
            center.x += v[i].x;
            center.y += v[i].y;
            center.z += v[i].z;
        }

        // Shared vertices count once; a quad with four distinct indices averages four positions.
        float ind = face.distinctIndices.Length;

        center.x /= ind;
        center.y /= ind;
        center.z /= ind;

        return center;
    }
}
