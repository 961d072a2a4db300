using System.Linq;
using UnityEngine;
using Xunit;

public class MainSceneTests : Play
{
    [Fact]
    public void TheMenuStartsWithItsMusicAndTheSlotsFromTheSavedStars()
    {
        // 1-1 and 1-2 cleared with 3 and 1 stars.
        PlayerPrefs.SetInt("Stage_101_Star", 3);
        PlayerPrefs.SetInt("Stage_102_Star", 1);
        PlayerPrefs.Save();
        StartMenu();

        Assert.True(Obj("objTitleButton").activeSelf);
        AudioSource bgm = Field<AudioSource>(Find<AudioManager>(), "bgmSource");
        Assert.Equal("Audio/menumusic", bgm.clip.name);
        Assert.True(bgm.isPlaying);

        SlotStage[] slots = Find<MenuManager>().slotStage;
        Assert.Equal(new[] { 3, 1, 0 }, slots.Take(3).Select(s => s.StarCount));
        Assert.True(slots[0].IsUnlock && slots[1].IsUnlock && slots[2].IsUnlock);
        Assert.False(slots[3].IsUnlock);
        // The goal icon of 1-3 comes from the stage data: a move limit and a colour goal.
        Assert.Equal("clearTypeTurn" + (int)DataMaster.GoalType.Star, Field<UnityEngine.UI.Image>(slots[2], "imageGoalIcon").sprite.name);
        Assert.Equal(0, Engine.ExceptionCount);
    }
}
