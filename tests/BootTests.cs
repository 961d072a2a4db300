/*
 * Checks the boot path up to the menu scene. The default start reaches Title with the agreement
 * frame hidden, saves the display ratio and moves on to MainScene by itself. With Korean saved,
 * the frame waits until both agreement marks are ticked.
 */
using UnityEngine;
using Xunit;

public class BootTests : Play
{
    [Fact]
    public void HeadSceneSavesTheRatioAndTitleLoadsTheMenu()
    {
        StartUntil("Title");
        Assert.Equal(1920f / 1080f, PlayerPrefs.GetFloat("DisplayRatio", 0f), 3);
        Assert.Equal("Now loading", Obj("NowLoading").GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(Obj("AgreementFrame").activeSelf);
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainScene", 5f));
    }

    [Fact]
    public void KoreanPlayersTickBothBoxesBeforeTheMenuLoads()
    {
        PlayerPrefs.SetInt("Language", 1);
        PlayerPrefs.Save();
        StartUntil("Title");
        var title = Find<Title>();
        GameObject frame = Obj("AgreementFrame"), mark0 = Obj("AgreementMark0"), mark1 = Obj("AgreementMark1");
        Assert.Equal("로딩 중", Obj("NowLoading").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(frame.activeSelf);
        Assert.False(mark0.activeSelf || mark1.activeSelf);

        // The out-of-range indices 2 and -1 tick nothing, and pressing 0 twice leaves mark 0 off
        // again, so both marks stay off and three seconds later the scene is still Title.
        title.OnClickedAgreementOKButton(2);
        title.OnClickedAgreementOKButton(-1);
        title.OnClickedAgreementOKButton(0);
        title.OnClickedAgreementOKButton(0);
        Assert.False(mark0.activeSelf || mark1.activeSelf);
        Engine.Run(3f);
        Assert.Equal("Title", Engine.ActiveScene);

        // Only with both marks on is Agreement saved as 1, the frame hidden and MainScene loaded.
        title.OnClickedAgreementOKButton(0);
        title.OnClickedAgreementOKButton(1);
        Assert.Equal(1, PlayerPrefs.GetInt("Agreement", 0));
        Assert.False(frame.activeSelf);
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "MainScene", 5f));
    }
}
