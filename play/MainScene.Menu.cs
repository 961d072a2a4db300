using UnityEngine;

public static partial class Scenes
{
    /// <summary>The menu's popups and what they show (stage info, rewards, options).</summary>
    static void MenuObjects(GameObject menuUI, MenuManager menu)
    {
    }
}
