// Scene "prescene" (build index 3): boot.
using UnityEngine;

static partial class Scenes
{
    /// <summary>
    /// Builds the boot scene: three root objects, each carrying its scripts.
    /// </summary>
    public static void Prescene()
    {
        Kit.Go("Boot").Add<prescene>();
        // Both dontdestroy and Exe_Awake go on the same System object.
        Kit.Go("System").Add<dontdestroy>().gameObject.Add<Exe_Awake>();
        Kit.Go("AccessLog").Add<AccessLogChecker>();
    }
}
