using UnityEngine;

static partial class Scenes
{
    public static void Title()
    {
        Kit.Go("Main Camera").Tagged("MainCamera").Add<Camera>();
    }
}
