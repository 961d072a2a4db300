using UnityEngine;

public static partial class Scenes
{
    /// <summary>The board and the in-game screen.</summary>
    static void GameObjects(GameObject mainGame, GameMaster game, GameObject gameUI, UIManager ui)
    {
        // The tutorial pages (0 to 24, as the tutorials number them) and the small hints (0 to 6).
        var resources = Obj("ResourceManager").GetComponent<ResourceManager>();
        resources.tutotialImage = Sprites("tutotialImage", 25);
        resources.tutotialSmallImage = Sprites("tutotialSmallImage", 7);
    }
}
