using UnityEngine;

static partial class Scenes
{
    public static void Block()
    {
        Kit.Go("Main Camera").Tagged("MainCamera").Add<Camera>();
    }
}
