using UnityEngine;

static partial class Scenes
{
    public static void Showcase()
    {
        Kit.Go("Main Camera").Tagged("MainCamera").Add<Camera>();
    }
}
