/*
 * Builds the Main scene in code: a title panel with its buttons and animated pictures, a start
 * button with first-start hints, a map-selection carousel, a loading badge, a finish notice, the
 * coin counter and an exit panel. Everything hangs from the MainManager on the canvas, which is
 * given the EventSystem and each panel it shows or hides. Panels that appear later start inactive.
 * The maps list sets how many carousel pages, sprites, toggles and page markers are made.
 * Kit.Fill(main) runs last, so it only supplies placeholders for fields left unset above.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The Main scene: title, map carousel, loading badge, exit panel and coin counter.
/// </summary>
static class MainScene
{
    /// <summary>
    /// The map names are used only for counts and object names, as in mapPageIsland, levelIsland
    /// and nameIsland.
    /// </summary>
    static readonly string[] maps = { "Jungle", "Island", "Southpole" };

    public static void Build()
    {
        Kit.TotalManager();
        Kit.Camera();
        Transform canvas = Kit.Canvas("Canvas");
        MainManager main = canvas.gameObject.AddComponent<MainManager>();
        // The EventSystem is kept on MainManager as well as placed in the scene.
        main.eventSystem = Kit.EventSystem();

        // The title panel covers the full 1920x1080 layout. Its picture ignores raycasts so it
        // never takes clicks.
        main.titlePanel = Kit.Place(Kit.Ui("titlePanel", canvas), 0, 0, 1920, 1080);
        Kit.Img("titleImg", main.titlePanel.transform).raycastTarget = false;
        // Tutorial and achievements sit at (-300, -400) and (300, -400), and the shop near the
        // top-right corner at (800, 450).
        Kit.Place(Kit.Btn("tutorialBtn", main.titlePanel.transform, main.GoTutorial).gameObject, -300, -400);
        Kit.Place(Kit.Btn("achievementBtn", main.titlePanel.transform, main.ShowAchievement).gameObject, 300, -400);
        Kit.Place(Kit.Btn("shopBtn", main.titlePanel.transform, main.GoInAppShop).gameObject, 800, 450);
        Image helicopter = Kit.Place(Kit.Img("helicopter", main.titlePanel.transform).gameObject, 0, 300).GetComponent<Image>();
        helicopter.raycastTarget = false;
        // The helicopter's Animator has no controller assigned.
        helicopter.gameObject.AddComponent<Animator>();
        helicopter.gameObject.AddComponent<HelicopterAnimation>();

        Image charactor = Kit.Place(Kit.Img("charactorAni", canvas).gameObject, -500, -100, 300, 400).GetComponent<Image>();
        charactor.raycastTarget = false;
        main.charactorAni = charactor.gameObject.AddComponent<CharactorAni>();
        main.charactorAni.charactorImg = charactor;
        // Four slots make Kit.Fill create blank sprites charactorAniSprSet0..3. charactorImg is
        // already set, so it is kept.
        main.charactorAni.charactorAniSprSet = new Sprite[4];
        Kit.Fill(main.charactorAni);

        main.startBtn = Kit.Place(Kit.Btn("startBtn", canvas, main.StartBtnClickEvent).gameObject, 0, -250, 400, 150);
        // The hints sit over the start button, with the finger 60 right and 50 lower. Both ignore
        // raycasts, so touches still reach the start button, and both start hidden.
        main.firstStartTouchEftObj = Kit.Place(Kit.Img("firstStartTouchEftObj", canvas).gameObject, 0, -250);
        main.firstStartTouchFingerObj = Kit.Place(Kit.Img("firstStartTouchFingerObj", canvas).gameObject, 60, -300);
        main.firstStartTouchEftObj.GetComponent<Image>().raycastTarget = false;
        main.firstStartTouchFingerObj.GetComponent<Image>().raycastTarget = false;
        main.firstStartTouchEftObj.SetActive(false);
        main.firstStartTouchFingerObj.SetActive(false);

        BuildMapSelect(main, canvas);

        // The loading badge takes the start button's spot at y -250 and starts inactive.
        main.loadingImgSet = Kit.Place(Kit.Ui("loadingImgSet", canvas), 0, -250, 400, 100);
        Kit.Fill(main.loadingImgSet.AddComponent<LoadingObj>());
        main.loadingImgSet.SetActive(false);
        // The finish notice hangs above the top edge and slides down into view.
        Transform top = Kit.Place(Kit.Ui("topEdge", canvas), 0, 540).transform;
        // The edge holder is at y 540, the layout's top. The 100-high notice centred 50 above it
        // spans y 540..640, fully out of view.
        main.finishObj = Kit.Place(Kit.Img("finishObj", top).gameObject, 0, 50, 800, 100);
        main.finishObj.GetComponent<Image>().raycastTarget = false;
        Kit.CoinView(canvas);
        main.exitPanel = BuildExitPanel(canvas);
        // This runs last so that only fields still null get placeholder children.
        Kit.Fill(main);
    }

    /// <summary>
    /// The map carousel: three pages in a scroll snap, arrows, toggles, map images and buttons.
    /// </summary>
    static void BuildMapSelect(MainManager main, Transform canvas)
    {
        // The panel covers the full layout, carries an Animator and starts inactive.
        main.mapSelectPanel = Kit.Place(Kit.Ui("mapSelectPanel", canvas), 0, 0, 1920, 1080);
        main.mapSelectPanel.AddComponent<Animator>();
        Transform panel = main.mapSelectPanel.transform;

        GameObject scroll = Kit.Place(Kit.Ui("mapScroll", panel), 0, 0, 1200, 700);
        ScrollRect scrollRect = scroll.AddComponent<ScrollRect>();
        scrollRect.content = Kit.Ui("content", scroll.transform).GetComponent<RectTransform>();
        // Each map gets one page image inside the 1200x700 scroll content.
        for (int i = 0; i < maps.Length; i++)
        {
            Kit.Img("mapPage" + maps[i], scrollRect.content);
        }
        HorizontalScrollSnap snap = scroll.AddComponent<HorizontalScrollSnap>();
        snap.mainManager = main;
        // The arrows at x ±750 lie outside the scroll area, which reaches ±600.
        snap.NextButton = Kit.Place(Kit.Btn("NextButton", panel, null).gameObject, 750, 0);
        snap.PrevButton = Kit.Place(Kit.Btn("PrevButton", panel, null).gameObject, -750, 0);
        snap.Pagination = Kit.Place(Kit.Ui("Pagination", panel), 0, -420, 300, 50);

        main.mapLevelImg = Kit.Place(Kit.Img("mapLevelImg", panel).gameObject, 0, 250, 300, 80).GetComponent<Image>();
        main.mapNameImg = Kit.Place(Kit.Img("mapNameImg", panel).gameObject, 0, 350, 500, 100).GetComponent<Image>();
        // These arrays are sized from maps and filled element by element here, so Kit.Fill(main)
        // leaves them alone.
        main.selectMapLevelSprSet = new Sprite[maps.Length];
        main.selectMapNameSprSet = new Sprite[maps.Length];
        main.mapPageImgSet = new Image[maps.Length];
        for (int i = 0; i < maps.Length; i++)
        {
            main.selectMapLevelSprSet[i] = Kit.Blank("level" + maps[i]);
            main.selectMapNameSprSet[i] = Kit.Blank("name" + maps[i]);
            // There is one toggle per page, at x -100, 0 and 100.
            Kit.Place(Kit.Img("toggle" + i, snap.Pagination.transform).gameObject, -100 + 100 * i, 0, 40, 40).AddComponent<Toggle>();
            // The page markers sit at x -60, 0 and 60, 30x30, at y -360.
            main.mapPageImgSet[i] = Kit.Place(Kit.Img("mapPageImg" + i, panel).gameObject, -60 + 60 * i, -360, 30, 30).GetComponent<Image>();
        }
        Kit.Place(Kit.Btn("goListBtn", panel, () => main.GoList(-1)).gameObject, 0, -250, 400, 150);
        Kit.Place(Kit.Btn("mapCloseBtn", panel, main.MapSelectPanelOff).gameObject, 850, 450);
        main.mapSelectPanel.SetActive(false);
    }

    /// <summary>
    /// The exit panel with its native ad image, inactive until Back opens it.
    /// </summary>
    static GameObject BuildExitPanel(Transform canvas)
    {
        // The exit panel is 1000x700. Its ad image holds an icon child given to AdImgAni as
        // iconPos.
        GameObject go = Kit.Place(Kit.Img("exitPanel", canvas).gameObject, 0, 0, 1000, 700);
        ExitPanel exitPanel = go.AddComponent<ExitPanel>();
        Image ad = Kit.Place(Kit.Img("adImg", go.transform).gameObject, 0, 100, 600, 300).GetComponent<Image>();
        ad.gameObject.AddComponent<AdImgAni>().iconPos = Kit.Img("adIconImg", ad.transform).rectTransform;
        Kit.Place(Kit.Btn("exitCloseBtn", go.transform, exitPanel.ClosePanel).gameObject, -200, -250, 300, 100);
        Kit.Place(Kit.Btn("exitGameBtn", go.transform, exitPanel.ExitGame).gameObject, 200, -250, 300, 100);
        // The panel stays inactive until Back opens it.
        go.SetActive(false);
        return go;
    }
}
