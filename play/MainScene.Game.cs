using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using uTools;

public static partial class Scenes
{
    /// <summary>The board and the in-game screen.</summary>
    static void GameObjects(GameObject mainGame, GameMaster game, GameObject gameUI, UIManager ui)
    {
        // The goal slots: one for each of the five colours, and one more for "clear all".
        Set(ui, "targetBallsCount", Texts(gameUI, "TargetBallsCount", 5));
        Set(ui, "textGoalInfoStarsCount", Texts(gameUI, "GoalInfoStarsCount", 5));
        Set(ui, "imageGoalInfoStars", Images(gameUI, "GoalInfoStars", 6));
        Set(ui, "objTargetBallSlots", Objects(gameUI, "TargetBallSlot", 6));
        Set(ui, "objBallsClearIcon", Objects(gameUI, "BallsClearIcon", 6));
        Set(ui, "objStarAllClearMarks", Objects(gameUI, "StarAllClearMark", 5));
        Set(ui, "objStarAllClearMarkInfo", Objects(gameUI, "StarAllClearMarkInfo", 5));
        Set(ui, "targetStarScales", Enumerable.Range(0, 5).Select(i => Child(gameUI, "TargetStarScale" + i).AddComponent<uTweenScale>()).ToArray());
    }

    static GameObject[] Objects(GameObject parent, string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => Child(parent, name + i)).ToArray();
    }
}
