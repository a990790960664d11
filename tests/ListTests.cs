/*
 * Each test sets PlayerPrefs flags, loads List with the Island map current, then presses scene
 * objects by path through Cmd and checks images, prefs and the active scene. The keys follow a few
 * shapes: "<stage>_Unlock", a bare stage number for cleared, "Save_<stage>", "<stage>_<zone>" and
 * "Save_<stage>_<zone>". A test may call OpenList more than once. The second load sees every pref
 * the first step left behind, so later asserts build on earlier state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

/// <summary>
/// The List scene, on the Island map (stages 1001-1003, big map 1901 with zone 2 given).
/// </summary>
public class ListTests : HostTest
{
    /// <summary>
    /// Opens List as the map choice or the Game scene's way back does.
    /// </summary>
    void OpenList(params string[] keys)
    {
        // Flags are written before the scene loads so that List reads them while it builds its
        // buttons. With no keys, the existing prefs are left as they are.
        foreach (string key in keys)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        DataBase.GetInstance.curMap = DataBase.MAPLIST.ISLAND;
        SceneManager.LoadScene("List");
        // One second of engine time lets List finish starting up before the scene name is checked.
        Wait(1);
        Assert.Equal("List", Scene);
    }

    /// <summary>
    /// Only for paths that exist. Find returns null for a missing object, as the Null asserts rely
    /// on, and GetComponent on that null throws.
    /// </summary>
    T Part<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    [Fact]
    public void StageButtonsShowLockedOpenSavedAndCleared()
    {
        // Stage 1001 stays locked and shows its numbered cover. 1002 is open with no save mark.
        // 1003 is open and saved. There is no fourth stage button.
        OpenList("1002_Unlock", "1003_Unlock", "Save_1003");
        Assert.Equal("num1", Part<Image>("stageBtn0/unlockBtn(Clone)/numImg").sprite.name);
        Assert.Null(Find("stageBtn1/unlockBtn(Clone)"));
        Assert.False(Part<Image>("stageBtn1/saveImg").enabled);
        Assert.True(Part<Image>("stageBtn2/saveImg").enabled);
        Assert.Null(Find("stageBtn3"));

        // The earlier flags remain, and 1001 now also counts as unlocked and cleared, so its cover
        // is gone and its picture shows.
        OpenList("1001_Unlock", "1001");
        Image picture = Part<Image>("stageBtn0/clrImg");
        Assert.True(picture.enabled);
        Assert.Same(DataBase.GetInstance.normalMapAtlas, picture.sprite.texture);
        // The picture is a 5x5 slice at the atlas's top-left corner. Texture rects count up from
        // the bottom, so a 256-high atlas gives y = 251.
        Assert.Equal(new Rect(0, DataBase.GetInstance.normalMapAtlas.height - 5, 5, 5), picture.sprite.rect);
        Assert.Equal("Heart", Part<Text>("stageBtn0/nameBoard/imageName").text);
        Assert.Null(Find("stageBtn0/unlockBtn(Clone)"));
    }

    [Fact]
    public void CoinsUnlockStagesAndTooFewOpenTheShop()
    {
        // With zero coins, pressing the cover opens the shop instead and leaves the stage locked.
        PlayerPrefs.SetInt("Coin", 0);
        OpenList();
        Cmd("press stageBtn0/unlockBtn(Clone)");
        Assert.NotNull(Find("inAppShop"));
        Assert.False(PlayerPrefs.HasKey("1001_Unlock"));
        Cmd("press shopCloseBtn");
        Wait(1);

        // Six coins buy the big map and leave 1, so that unlock costs 5 here.
        PlayerPrefs.SetInt("Coin", 6);
        Cmd("press bigMapStageSetting/bigMapUnlockBtn(Clone)");
        Assert.Equal(1, PlayerPrefs.GetInt("1901_Unlock"));
        Assert.Equal(1, PlayerPrefs.GetInt("Coin"));

        // A tap on the locked stage lands on its unlock cover.
        Cmd("press stageBtn0");
        // The press spends the last coin on stage 1001, so that unlock costs 1. The game then
        // enters the stage.
        Assert.Contains("1001_Unlock=1", Cmd("prefs"));
        Assert.Contains("Coin=0", Cmd("prefs"));
        Wait(1);
        Assert.Equal("Game", Scene);
        Assert.Equal("1001", DataBase.GetInstance.curStage);
    }

    [Fact]
    public void BigMapZonesShowCoveredSolvedAndUnsolvedAndPlay()
    {
        // Zone 3 is marked solved and zone 4 saved. The given zone 2 shows as a black, unpressable
        // cover, while a solved zone's cover is fully transparent.
        OpenList("1901_Unlock", "1901_3", "Save_1901_4");
        Assert.Equal(new Color(0, 0, 0, 1), Part<Image>("zoneBtn2").color);
        Assert.False(Part<Button>("zoneBtn2").interactable);
        Assert.Equal(new Color(0, 0, 0, 0), Part<Image>("zoneBtn3").color);
        Assert.NotNull(Find("zoneBtn1/questionMarkObj(Clone)"));
        Assert.Null(Find("zoneBtn1/saveMarkObj(Clone)"));
        Assert.NotNull(Find("zoneBtn4/saveMarkObj(Clone)"));
        Assert.False(PlayerPrefs.HasKey("1901"));

        // An unsolved zone switches to Game at once, carrying both the stage and the zone number.
        Cmd("press zoneBtn1");
        Assert.Equal("Game", Scene);
        Assert.Equal("1901", DataBase.GetInstance.curStage);
        Assert.Equal(1, DataBase.GetInstance.bigMapZoneNum);

        // Now every zone is solved, so opening List writes the big map's own cleared key.
        OpenList("1901_1", "1901_4");
        Assert.True(PlayerPrefs.HasKey("1901"));
        Assert.Null(Find("zoneBtn4/questionMarkObj(Clone)"));
    }

    [Fact]
    public void PagesSwitchAndTheHintStopsOnceUsed()
    {
        // The NextButton hint moves on its own, so its x changes within 0.35 s.
        OpenList("1901_Unlock");
        RectTransform hint = Part<RectTransform>("NextButton");
        float before = hint.anchoredPosition.x;
        Wait(0.35f);
        Assert.NotEqual(before, hint.anchoredPosition.x);

        // The first use records BigMapBtnClick and removes the hint arrow. Afterwards the hint
        // rests at -57 and no longer moves.
        Cmd("press NextButton");
        Wait(1.5f);
        Assert.Equal(1, PlayerPrefs.GetInt("BigMapBtnClick"));
        Assert.Null(Find("NextButton"));
        Cmd("press PrevButton");
        Wait(1.5f);
        Assert.Equal(-57, hint.anchoredPosition.x);
        Wait(0.5f);
        Assert.Equal(-57, hint.anchoredPosition.x);

        // After leaving through a zone, List reopens on the big-map page: content sits at
        // -offsetMax.x, with only the previous arrow shown.
        Cmd("press zoneBtn1");
        OpenList();
        RectTransform content = Part<RectTransform>("content");
        Assert.NotNull(Find("PrevButton"));
        Assert.Null(Find("NextButton"));
        Assert.Equal(-content.offsetMax.x, content.localPosition.x);

        // Shown again after a zone, the view goes back to the big-map page.
        Cmd("press PrevButton");
        Wait(1.5f);
        ScrollViewOption pages = Part<ScrollViewOption>("stageScroll");
        // Turning the scroll object off and on runs its enable handling again, which must bring
        // the view back to the big-map page.
        pages.gameObject.SetActive(false);
        pages.gameObject.SetActive(true);
        Assert.Equal(-content.offsetMax.x, content.localPosition.x);

        // With one page and no previous arrow, the view stays on that page and nothing throws.
        string log = "";
        // Engine output is captured so that any exception it logs fails the later check.
        Engine.Log = text => log += text;
        pages.PrevButton = null;
        // Removes page 1, which leaves a single page; the removed object is discarded.
        pages.RemoveChild(1, out _);
        Wait(0.5f);
        Assert.Equal(0f, content.localPosition.x);
        Assert.DoesNotContain("Exception", log);
    }

    [Fact]
    public void BackToMainOpensTheMapChoice()
    {
        OpenList();
        Cmd("press goMainBtn");
        Assert.Equal("Main", Scene);
        Wait(0.5f);
        Assert.NotNull(Find("mapSelectPanel"));
        Assert.Null(Find("titlePanel"));
        Assert.Null(Find("startBtn"));
    }
}
