using UnityEngine;

static partial class Scenes
{
    public static void Clear()
    {
        Kit.Go("Main Camera").Tagged("MainCamera").Add<Camera>();
    }
}
