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

        // The bowl's physics frames: its floor, which counts a drop ball (layer 8) that lands on it.
        var frames = Child(mainGame, "PhysicFrames");
        Set(game, "objPhysicFrames", frames);
        var floor = Child(frames, "Floor");
        floor.transform.localPosition = new Vector3(0f, -2.9f, 0f);
        floor.AddComponent<Collider2D>();
        floor.AddComponent<DropCollisionManager>();
    }
}
