using UnityEngine;

public static partial class Scenes
{
    /// <summary>The board and the in-game screen.</summary>
    static void GameObjects(GameObject mainGame, GameMaster game, GameObject gameUI, UIManager ui)
    {
    }
}
