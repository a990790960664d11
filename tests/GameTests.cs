using System.Globalization;
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The Game scene and the board's rules, played through taps, lines, the pad and the
/// pen on the stages' pictures (rows written top row first).
/// </summary>
public class GameTests : HostTest
{
    static readonly string[] heart = { ".#.#.", "#####", "#####", ".###.", "..#.." };

    /// <summary>
    /// Enters a stage (or big-map zone) as List does once it is unlocked.
    /// </summary>
    void Play(string key, int zone = 0)
    {
        DataBase dataBase = DataBase.GetInstance;
        PlayerPrefs.SetInt(key + "_Unlock", 1);
        dataBase.curMap = (DataBase.MAPLIST)(key[0] - '0');
        dataBase.curStage = key;
        dataBase.curStageData = dataBase.mapData[key];
        dataBase.bigMapZoneNum = zone;
        SceneManager.LoadScene("Game");
        Wait(2.5f);
        Assert.Equal("Game", Scene);
    }

    string Cell(int x, int y)
    {
        return Find("Tile_" + x + "_" + y).GetComponent<SpriteRenderer>().sprite.name;
    }

    T Part<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    void Tap(int x, int y)
    {
        Cmd("touch Tile_" + x + "_" + y);
        Cmd("release");
    }

    void Line(int x0, int y0, int x1, int y1)
    {
        Cmd("touch Tile_" + x0 + "_" + y0);
        Cmd("move Tile_" + x1 + "_" + y1);
        Cmd("release");
    }

    /// <summary>
    /// Opens the option bar, taps one of its buttons and closes the bar.
    /// </summary>
    void Option(string button)
    {
        Cmd("press optionBtnImg");
        Cmd("press " + button);
        CloseOptions();
    }

    /// <summary>
    /// A tap on the bare part of the option bar's backboard closes the bar.
    /// </summary>
    void CloseOptions()
    {
        Cmd("touch 960 100");
        Cmd("release");
        Wait(1f);
    }

    /// <summary>
    /// Drags the pen by its handle until its tip is over the tile.
    /// </summary>
    void MovePen(int x, int y)
    {
        Vector2 target = Commands.ScreenPoint(Find("Tile_" + x + "_" + y)) + (Vector2)(Find("PenMove").transform.position - Find("penControllerSet").transform.position);
        Cmd("touch PenMove");
        Cmd(string.Format(CultureInfo.InvariantCulture, "move {0} {1}", target.x, target.y));
        Cmd("release");
    }

    /// <summary>
    /// Row clues from the bottom row up, column clues from the left.
    /// </summary>
    void AssertClues(string prefix, params string[] clues)
    {
        for (int i = 0; i < clues.Length; i++)
        {
            Assert.Equal(clues[i], Part<Text>(prefix + i).text);
        }
    }

    [Fact]
    public void PlayingAStageToTheEndShowsTheSuccessPanel()
    {
        Play("1001");
        AssertClues("RowClue_", "1", "3", "5", "5", "1 1");
        AssertClues("ColClue_", "2", "4", "4", "4", "2");

        Tap(0, 0);
        Assert.Equal("checkSpr", Cell(0, 0));
        Assert.Equal("lifeNum4", Part<Image>("lifeNumImg").sprite.name);

        for (int y = 0; y < 5; y++)
        {
            for (int x = 0; x < 5; x++)
            {
                if (heart[4 - y][x] == '#')
                {
                    Tap(x, y);
                    Assert.Equal("fillSpr", Cell(x, y));
                }
            }
        }
        Wait(1.5f);
        Assert.NotNull(Find("SuccessObj/successIslandIllustObj"));
        Assert.Equal("Heart", Part<Text>("clueText").text);
        Texture2D picture = Part<Image>("clueImage").sprite.texture;
        Assert.Equal(1f, picture.GetPixel(2, 0).a);
        Assert.Equal(0f, picture.GetPixel(0, 0).a);
        Assert.Equal(1, PlayerPrefs.GetInt("1001"));
        Assert.False(PlayerPrefs.HasKey("Save_1001"));
        Assert.True(PlayGamesPlatform.Instance.ReportedAchievements.ContainsKey("ACHIEVEMENT_ID_ISLAND"));
        Assert.Contains("1001,1|", File.ReadAllText(Path.Combine(Application.persistentDataPath, "SavedGame.GameData")));
    }

    [Fact]
    public void LosingAllLivesShowsTheFailPanelAndLeavesNoSave()
    {
        Play("1002");
        int[][] wrong = { new[] { 0, 4 }, new[] { 1, 4 }, new[] { 3, 4 }, new[] { 4, 4 }, new[] { 0, 3 } };
        foreach (int[] cell in wrong)
        {
            Tap(cell[0], cell[1]);
        }
        Assert.Equal("lifeNum0", Part<Image>("lifeNumImg").sprite.name);
        Wait(1.5f);
        Assert.NotNull(Find("failObj/failIslandIllustObj"));

        Cmd("press failListBtn");
        Wait(1f);
        Assert.Equal("List", Scene);
        Assert.False(PlayerPrefs.HasKey("Save_1002"));
    }

    [Fact]
    public void PadBoardLinesAndPenFillCells()
    {
        Play("1001");
        // Mode 0 is touching the board: a select tap only chooses the fill mode.
        Cmd("press selectBtn");
        Assert.Equal("selectBtnSelectSpr", Part<Image>("selectBtn").sprite.name);
        Assert.DoesNotContain(Enumerable.Range(0, 25), i => Cell(i % 5, i / 5) != "tileSpr");

        // Mode 1 is the pad, at 0.3 s a step: a held arrow steps at once and again after 0.3 s.
        Option("controlPadBtnImg");
        Cmd("press padSpeedBtnSet0");
        Cmd("down padDownBtnImg");
        Wait(0.35f);
        Cmd("up padDownBtnImg");
        Assert.Equal(Find("Tile_0_2").transform.position, Find("cursorObj").transform.position);

        // Holding fill while the cursor moves fills each cell reached.
        Cmd("down selectBtn");
        Cmd("down padRightBtnImg");
        Wait(0.35f);
        Cmd("up padRightBtnImg");
        Cmd("up selectBtn");
        Assert.Equal(new[] { "fillSpr", "fillSpr", "fillSpr", "tileSpr" }, new[] { Cell(0, 2), Cell(1, 2), Cell(2, 2), Cell(3, 2) });

        // Pad line: start at the cursor, stretch it with the pad, apply it.
        Cmd("press padUpBtnImg");
        Cmd("press padDragObj");
        Cmd("down padLeftBtnImg");
        Wait(0.35f);
        Cmd("up padLeftBtnImg");
        Assert.Equal("3", Part<Text>("selectNumText").text);
        Cmd("press padDragObj");
        Assert.Equal(new[] { "fillSpr", "fillSpr", "fillSpr", "tileSpr" }, new[] { Cell(0, 3), Cell(1, 3), Cell(2, 3), Cell(3, 3) });
        Assert.Null(Find("selectNumViewObj"));

        // Back to mode 0, board lines: a second finger cancels, a release applies.
        Option("controlPadBtnImg");
        Cmd("touch Tile_0_1");
        Cmd("move Tile_3_1");
        Assert.Equal("4", Part<Text>("selectNumText").text);
        Input.SetExtraTouches(1);
        Wait(0.1f);
        Input.SetExtraTouches(0);
        Cmd("release");
        Assert.Null(Find("selectNumViewObj"));
        Assert.Equal("tileSpr", Cell(1, 1));
        Line(1, 1, 3, 1);
        Assert.Equal(new[] { "fillSpr", "fillSpr", "fillSpr" }, new[] { Cell(1, 1), Cell(2, 1), Cell(3, 1) });

        // Pen: the button starts a line under the tip, dragging stretches it, the button applies it.
        Option("penPadBtnImg");
        MovePen(4, 3);
        Cmd("press penDragBtn");
        MovePen(4, 2);
        Assert.Equal("2", Part<Text>("selectNumText").text);
        Cmd("press penDragBtn");
        Assert.Equal(new[] { "fillSpr", "fillSpr" }, new[] { Cell(4, 3), Cell(4, 2) });
    }

    [Fact]
    public void OptionsToggleTheirSettingsAndStayForTheNextGame()
    {
        Play("1001");
        Cmd("press optionBtnImg");
        Assert.Equal("OptionBarAni", Part<Animator>("optionBar").stateName);
        foreach (string button in new[] { "bgmBtnImg", "soundBtnImg", "lifeBtnImg", "autoFillBtnImg", "uiChangeBtnImg", "controlPadBtnImg", "padSpeedBtnSet2" })
        {
            Cmd("press " + button);
        }
        CloseOptions();
        Assert.Null(Find("optionBarBackBoard"));
        Assert.Equal(new[] { 1, 1, 1, 1, 2, 1, 2 }, new[] { "BgmMode", "SoundMode", "LifeMode", "AutoFillMode", "UIMode", "ControlMode", "PadSpeed" }.Select(PlayerPrefs.GetInt));
        AssertOptionsApplied();

        Play("1001");
        AssertOptionsApplied();
        Cmd("press penPadBtnImg");
        Assert.Equal("penPadOnSpr", Part<Image>("penPadBtnImg").sprite.name);
        Assert.Equal(2, PlayerPrefs.GetInt("ControlMode"));

        // Leaving the pen with the buttons on the left brings them straight back.
        Wait(1f);
        Cmd("press penPadBtnImg");
        Assert.NotNull(Find("selectBtnSet"));
    }

    /// <summary>
    /// Music and sounds off, lives not counted, no auto-X, buttons on the left, the pad, fast pad.
    /// </summary>
    void AssertOptionsApplied()
    {
        Assert.Equal(new[] { "bgmOffSpr", "soundOffSpr", "lifeOffSpr", "autoFillOffSpr", "leftUISpr", "controlPadOnSpr" },
            new[] { "bgmBtnImg", "soundBtnImg", "lifeBtnImg", "autoFillBtnImg", "uiChangeBtnImg", "controlPadBtnImg" }.Select(name => Part<Image>(name).sprite.name));
        Assert.Equal(0f, SoundManager.GetInstance.bgmVolume);
        Assert.Equal(0f, SoundManager.GetInstance.eftVolume);
        Assert.Same(Find("padSpeedBtnSet2").transform, Find("speedSelectObj").transform.parent);
        Tap(0, 0);
        Assert.Equal("checkSpr", Cell(0, 0));
        Assert.Equal("lifeNum5", Part<Image>("lifeNumImg").sprite.name);
        Tap(2, 0);
        Assert.Equal("tileSpr", Cell(1, 0));
    }

    [Fact]
    public void LeavingMidPuzzleSavesTheBoardAndReenteringRestoresIt()
    {
        Play("1001");
        Tap(2, 0);
        Tap(1, 1);
        Cmd("press backBtn");
        Wait(1f);
        Assert.Equal("List", Scene);
        Assert.True(PlayerPrefs.HasKey("Save_1001"));
        Assert.True(Part<Image>("stageBtn0/saveImg").enabled);

        Cmd("press stageBtn0");
        Wait(2.5f);
        Assert.Equal("Game", Scene);
        Assert.Equal(new[] { "fillSpr", "fillSpr", "checkSpr", "tileSpr" }, new[] { Cell(2, 0), Cell(1, 1), Cell(0, 0), Cell(0, 1) });
    }

    [Fact]
    public void HelpPanelRunsEachDemoAndBackClosesIt()
    {
        Play("1001");
        Cmd("press optionBtnImg");
        Cmd("press helpBtn");

        // Cancel demo, started while the panel still opens: after its 2 s opening, a 3.3 s loop of
        // one finger then two.
        Cmd("press cancelBtn");
        Assert.Null(Find("cancelBtn"));
        Wait(0.5f);
        Assert.Equal(Vector3.one, Find("tipPanel").transform.localScale);
        Wait(2.9f);
        Assert.Equal("twoFingerSpr", Part<Image>("cancelChangeFingerImg").sprite.name);
        Wait(2.3f);
        Assert.Equal("oneFingerSpr", Part<Image>("cancelChangeFingerImg").sprite.name);
        Wait(1f);
        Assert.Equal("twoFingerSpr", Part<Image>("cancelChangeFingerImg").sprite.name);

        // Auto-fill demo: after its 2.5 s opening, a 4.3 s loop whose check marks appear after 2 s.
        Cmd("press autofillBtn");
        Assert.NotNull(Find("cancelBtn"));
        Wait(5.3f);
        Assert.Equal(1f, Part<Image>("autoFillCheckImg1").color.a);
        Wait(1.8f);
        Assert.Equal(0f, Part<Image>("autoFillCheckImg1").color.a);
        Wait(2f);
        Assert.Equal(1f, Part<Image>("autoFillCheckImg1").color.a);

        // A demo pressed while the panel closes does not stop the closing.
        Cmd("key Escape");
        Cmd("press cancelBtn");
        Wait(1f);
        Assert.Null(Find("tipPanel"));
    }

    [Fact]
    public void CluesCountRunsAndShowZeroForEmptyLines()
    {
        Play("3001");
        AssertClues("RowClue_", "0", "2 1", "5", "2 1", "0");
        AssertClues("ColClue_", "1", "3", "3", "1", "3");

        // An empty line has nothing left to fill, so the first move crosses it out.
        Tap(0, 2);
        Assert.Equal("checkSpr", Cell(3, 4));
    }

    [Fact]
    public void BigMapZoneIsCutFromItsSquareAndRecordedUnderItsNumber()
    {
        Play("1901", 3);
        AssertClues("RowClue_", "3", "4", "5", "4", "2");
        AssertClues("ColClue_", "1", "3", "4", "5", "5");

        Line(2, 0, 4, 0);
        Line(1, 1, 4, 1);
        Line(0, 2, 4, 2);
        Line(4, 3, 1, 3);
        Line(3, 4, 4, 4);
        Wait(1.5f);
        Assert.Equal("Treasure island", Part<Text>("clueText").text);
        Assert.Equal(1, PlayerPrefs.GetInt("1901_3"));
        Assert.False(PlayerPrefs.HasKey("1901"));
    }

    [Fact]
    public void FinishedLinesAreCrossedAndACheckLineFromAnXClearsXs()
    {
        Play("1001");
        Tap(2, 0);
        Assert.Equal(new[] { "checkSpr", "checkSpr", "fillSpr", "checkSpr", "checkSpr" }, Enumerable.Range(0, 5).Select(x => Cell(x, 0)));

        Cmd("press checkBtn");
        Line(0, 4, 0, 3);
        Assert.Equal(new[] { "checkSpr", "checkSpr" }, new[] { Cell(0, 4), Cell(0, 3) });
        Line(0, 4, 0, 3);
        Assert.Equal(new[] { "tileSpr", "tileSpr" }, new[] { Cell(0, 4), Cell(0, 3) });
    }
}
