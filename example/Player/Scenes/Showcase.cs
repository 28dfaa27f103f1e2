// Scene "Showcase" (build index 4): the asset demo scripts.
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    public static void Showcase()
    {
        Kit.Go("Main Camera").Tagged("MainCamera").Add<Camera>();
        Kit.Go("Directional Light").Add<Light>();

        // Moves along z with Left/Right.
        Kit.Go("ShowcaseMovement", null, typeof(MeshFilter), typeof(MeshRenderer)).Add<ShowcaseMovement>()
            .GetComponent<MeshRenderer>().sharedMaterial = Kit.Material("Showcase");

        // A free wheel (no gravity) spun by Up/Down; its motion-vector renderer shows the spin.
        GameObject wheel = Kit.Go("Wheel", null, new Vector3(-5, 1, 0), Vector3.one, typeof(MeshFilter), typeof(MeshRenderer), typeof(SphereCollider));
        wheel.GetComponent<MeshRenderer>().sharedMaterial = Kit.Material("Wheel");
        wheel.Add<Rigidbody>().useGravity = false;
        var motion = Kit.Go("MotionVector", wheel.transform, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshRenderer>();
        motion.sharedMaterial = Kit.Material("MotionVector");
        wheel.Add<ExampleWheelController>().Set("acceleration", 0.5f).Set("motionVectorRenderer", motion);

        // A cube wandering over the plane it makes, marking the nearest face.
        GameObject cube = Kit.Go("HighlightCube", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
        cube.GetComponent<MeshRenderer>().sharedMaterial = Kit.Material("HighlightCube");
        cube.Add<HighlightNearestFace>().Set("travel", 50f).Set("speed", 0.2f);

        // UI: package title and asset button, full-screen toggle with its child UI elements.
        GameObject canvas = Kit.Canvas("Canvas").gameObject;
        Kit.Text("Text Package Title", canvas.transform);
        var responder = canvas.Add<GE_UIResponder>().Set("m_PackageTitle", "Breaking Blocks Showcase").Set("m_TargetURL", "www.unity3d.com");
        Kit.Button("AssetName", canvas.transform, responder.OnButton_AssetName, "Asset Store");
        Button full = Kit.Button("ToggleFullScreen", canvas.transform, null, "Full Screen");
        Kit.Image("Panel", full.transform);
        full.onClick.AddListener(full.gameObject.Add<GE_ToggleFullScreenUI>().OnButton_ToggleFullScreen);

        // Keeps its world size under a scaled parent.
        GameObject scaled = Kit.Go("ScaledParent", null, new Vector3(5, 1, 0), new Vector3(2, 2, 2));
        Kit.Go("KeepSize", scaled.transform, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), typeof(MeshFilter), typeof(MeshRenderer))
            .Add<lossyscale>().GetComponent<MeshRenderer>().sharedMaterial = Kit.Material("KeepSize");
    }
}
