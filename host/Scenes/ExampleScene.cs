/*
 * The "Example" scene of the Umeng plug-in: one object with Example, whose OnGUI buttons
 * "StartLevel" and "FinishLevel" the host presses with `click gui:<label>`.
 */
using UnityEngine;

namespace Host
{
    public static class ExampleScene
    {
        public const string SceneName = "Example";

        public static void Load()
        {
            GameObject example = Build.Root("Example");
            example.AddComponent<Example>();
            Build.Wake(example);
        }
    }
}
