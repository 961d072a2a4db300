using UnityEngine;

public static partial class Scenes
{
    /// <summary>The shop, the ads and the Google Play parts of the menu.</summary>
    static void ServiceObjects(PlayerInfoManager player, MenuManager menu)
    {
    }
}
