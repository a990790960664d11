/*
 * The tests drive the title, the map carousel, the intros and the tutorial tiles through Cmd
 * presses, touches and waits. The save-string round trip is checked by calling DataBase directly,
 * and the volume prefs by saving them and relaunching. Sprite returns the sprite name on a named
 * Image, which is how the asserts tell map, stage-number and digit images apart.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

/// <summary>
/// The map carousel, map entry, tutorial and intros, the save string and sound volumes.
/// </summary>
public class StartTests : HostTest
{
    string Sprite(string name)
    {
        return Find(name).GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void TitleOpensTheMapCarouselWhoseArrowsChangeTheMap()
    {
        // Start closes the title and opens the carousel on Jungle. Each arrow changes the map
        // images and curMap together, and 1.5 s lets the snap finish.
        Cmd("press startBtn");
        Wait(0.5f);
        Assert.Null(Find("titlePanel"));
        Assert.Equal("levelJungle", Sprite("mapLevelImg"));
        Assert.Equal(DataBase.MAPLIST.JUNGLE, DataBase.GetInstance.curMap);

        Cmd("press NextButton");
        Wait(1.5f);
        Assert.Equal("levelIsland", Sprite("mapLevelImg"));
        Assert.Equal("nameIsland", Sprite("mapNameImg"));
        Assert.Equal(DataBase.MAPLIST.ISLAND, DataBase.GetInstance.curMap);
        Cmd("press PrevButton");
        Wait(1.5f);
        Assert.Equal("nameJungle", Sprite("mapNameImg"));
        Assert.Equal(DataBase.MAPLIST.JUNGLE, DataBase.GetInstance.curMap);

        // The arrows are optional: without the previous one the next still turns, and nothing
        // throws.
        string log = "";
        Engine.Log = text => log += text;
        Find("mapScroll").GetComponent<HorizontalScrollSnap>().PrevButton = null;
        // The command's own output is added to the log too, so an exception reported by the press
        // also fails the check.
        log += Cmd("press NextButton");
        Wait(1.5f);
        Assert.Equal("levelIsland", Sprite("mapLevelImg"));
        Assert.DoesNotContain("Exception", log);

        // Closing the carousel brings back the title and its start button.
        Cmd("press mapCloseBtn");
        Assert.Null(Find("mapSelectPanel"));
        Assert.NotNull(Find("titlePanel"));
        Assert.NotNull(Find("startBtn"));
    }

    [Fact]
    public void EnteringAMapPlaysItsIntroOnlyTheFirstTime()
    {
        Cmd("press startBtn");
        // The two outputs are joined so the intro's scene change is found whether the press or the
        // wait reports it.
        Assert.Contains("scene JungleIntro", Cmd("press goListBtn") + Cmd("wait 1"));
        Wait(15);
        Assert.Equal("List", Scene);

        // A second entry goes straight to List, because the intro plays only the first time.
        Cmd("key Escape");
        Wait(0.5f);
        Assert.Equal("Main", Scene);
        Cmd("press goListBtn");
        Wait(1);
        Assert.Equal("List", Scene);
    }

    /// <summary>
    /// A single drag touches the first tile, moves over the rest and releases, then waits for the
    /// step check. An empty call throws on tiles[0].
    /// </summary>
    void FillTiles(params int[] tiles)
    {
        Cmd("touch tile" + tiles[0]);
        for (int i = 1; i < tiles.Length; i++)
        {
            Cmd("move tile" + tiles[i]);
        }
        Cmd("release");
        Wait(1);
    }

    [Fact]
    public void TutorialStepsAdvanceAsTheirTilesAreFilled()
    {
        Cmd("press tutorialBtn");
        Wait(0.5f);
        Assert.Equal("Tutorial", Scene);
        FillTiles(0, 5, 10, 15, 20);
        FillTiles(1);
        Assert.Equal("numSpr2", Sprite("curNumImg"));
        // Unity's Color == compares approximately, so small float differences from 0.2 still pass.
        Assert.True(Find("tile1").GetComponent<Image>().color == new Color(0.2f, 0.2f, 0.2f, 1f));

        // Stepping back restores step 1 and clears tile 1 to white.
        Cmd("press prevBtn");
        Assert.Equal("numSpr1", Sprite("curNumImg"));
        Assert.Equal(Color.white, Find("tile1").GetComponent<Image>().color);

        int[][] steps = { new[] { 1 }, new[] { 6, 7 }, new[] { 17, 18, 19 } };
        for (int i = 0; i < steps.Length; i++)
        {
            FillTiles(steps[i]);
            Assert.Equal("numSpr" + (i + 2), Sprite("curNumImg"));
        }
        // Skip jumps from step 4 to step 5. Two more fills reach step 7, and filling tile 13
        // brings up the clear popup.
        Cmd("press skipBtn");
        Assert.Equal("numSpr5", Sprite("curNumImg"));
        FillTiles(12);
        FillTiles(23, 24);
        Assert.Equal("numSpr7", Sprite("curNumImg"));
        Assert.Null(Find("clrPupUp"));
        FillTiles(13);
        Wait(1);
        Assert.NotNull(Find("clrPupUp"));

        Cmd("press clrOkBtn");
        Assert.Equal("Main", Scene);
    }

    [Fact]
    public void EachIntroEndsInListWithItsFadeIn()
    {
        // Each intro is still playing at 12 s and has moved to List by 18 s. List then plays its
        // start fade and clears listFadeInEffectOn.
        foreach (string intro in new[] { "JungleIntro", "IslandIntro", "SouthpoleIntro" })
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(intro);
            Wait(12);
            Assert.Equal(intro, Scene);
            Wait(6);
            Assert.Equal("List", Scene);
            Assert.Equal("StartFadeInAni", Find("fadeInAni").GetComponent<Animator>().stateName);
            Assert.False(DataBase.GetInstance.listFadeInEffectOn);
        }
    }

    [Fact]
    public void SaveStringRestoresTheSameKeysAndValues()
    {
        // One key of each shape is stored, with the values 1 to 8 in order.
        string[] keys = { "1001", "1002_Unlock", "1901_3", "1_Ch1", "2_Clr", "3_Start", "Coin", "AdOff" };
        for (int i = 0; i < keys.Length; i++)
        {
            PlayerPrefs.SetInt(keys[i], i + 1);
        }
        DataBase dataBase = DataBase.GetInstance;
        string saved = dataBase.GameDataToString();
        dataBase.DataReset();
        Assert.False(PlayerPrefs.HasKey("Coin"));

        dataBase.StringToGameData(saved);
        // The first three keys and AdOff come back as 1 although they held 2, 3 and 8, so they are
        // restored as flags. The other keys keep their numbers.
        int[] expected = { 1, 1, 1, 4, 5, 6, 7, 1 };
        for (int i = 0; i < keys.Length; i++)
        {
            Assert.Equal(expected[i], PlayerPrefs.GetInt(keys[i]));
        }
        // Exporting the restored data gives the same string as before.
        Assert.Equal(saved, dataBase.GameDataToString());
    }

    [Fact]
    public void MusicAndEffectsFollowTheSavedVolumes()
    {
        // Zero volumes are saved and picked up by the relaunch. By child order, the first source
        // plays the music and the second the button effect.
        PlayerPrefs.SetInt("BgmVolume", 0);
        PlayerPrefs.SetInt("EftVolume", 0);
        PlayerPrefs.Save();
        Relaunch();
        Cmd("press startBtn");

        AudioSource[] outputs = GameObject.Find("TotalManager").GetComponentsInChildren<AudioSource>();
        Assert.Equal("bgm_Main", outputs[0].clip.name);
        Assert.Equal("eft_BtnClick", outputs[1].lastOneShot.name);
        Assert.Equal(0f, outputs[0].volume);
        Assert.Equal(0f, outputs[1].volume);
    }
}
