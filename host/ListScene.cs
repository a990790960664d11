/*
 * Builds the List scene in code. It makes a scroll view holding a stage page and a big-map page,
 * six stage buttons in a grid, the big map with four zones, and the navigation and coin controls.
 * The stage buttons and the big map all point back to the ListManager on the canvas. Unlock
 * buttons exist only as templates inside an inactive holder. Buttons whose handler is a method of
 * a component added to the same object get no listener from Kit.Btn; they are wired once that
 * component exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The List scene: a stage page with six stage buttons and a big-map page, in a two-page scroll
/// view, plus the back, tutorial and coin controls.
/// </summary>
static class ListScene
{
    public static void Build()
    {
        Kit.TotalManager();
        Kit.Camera();
        Kit.EventSystem();
        Transform canvas = Kit.Canvas("Canvas");
        ListManager list = canvas.gameObject.AddComponent<ListManager>();
        Transform templates = Kit.Templates(canvas);

        // The 1600x900 scroll area sits 40 units below the centre.
        GameObject scroll = Kit.Place(Kit.Ui("stageScroll", canvas), 0, -40, 1600, 900);
        ScrollRect scrollRect = scroll.AddComponent<ScrollRect>();
        scrollRect.content = Kit.Ui("content", scroll.transform).GetComponent<RectTransform>();
        // The stage page is the first child of content and the big-map page the second.
        Transform stagePage = Kit.Img("stagePage", scrollRect.content).transform;
        Transform bigMapPage = Kit.Img("bigMapPage", scrollRect.content).transform;

        // All six stage buttons share this one 200x200 unlock template.
        GameObject unlockBtn = UnlockTemplate("unlockBtn", templates, false, 200);
        list.stageBtnSet = new StageBtn[6];
        for (int i = 0; i < list.stageBtnSet.Length; i++)
        {
            Button btn = Kit.Btn("stageBtn" + i, stagePage, null);
            // Column i % 3 gives x -500, 0 or 500, and row i / 3 gives y 200 or -200. For example
            // stageBtn4 lands at (0, -200).
            Kit.Place(btn.gameObject, -500 + 500 * (i % 3), 200 - 400 * (i / 3), 300, 300);
            StageBtn stage = btn.gameObject.AddComponent<StageBtn>();
            // This listener is added here because StageBtn.OnClick exists only once the component
            // is on the button.
            btn.onClick.AddListener(stage.OnClick);
            stage.listManager = list;
            stage.unlockBtn = unlockBtn;
            stage.btnImg = btn.GetComponent<Image>();
            stage.clrImg = Kit.Img("clrImg", btn.transform);
            // saveImg sits at the top-right corner of the 300x300 button, and nameBoard sits below
            // it at y -180.
            stage.saveImg = Kit.Place(Kit.Img("saveImg", btn.transform).gameObject, 110, 110, 60, 60).GetComponent<Image>();
            stage.nameBoard = Kit.Place(Kit.Img("nameBoard", btn.transform).gameObject, 0, -180, 300, 60);
            stage.imageName = Kit.Txt("imageName", stage.nameBoard.transform);
            list.stageBtnSet[i] = stage;
        }
        list.bigMapStageSetting = BuildBigMap(list, bigMapPage, templates);

        ScrollViewOption pages = scroll.AddComponent<ScrollViewOption>();
        // The hint bounces around x -57 in a holder at the right edge, where it rests once used.
        Transform nextHolder = Kit.Place(Kit.Ui("nextBtnHolder", canvas), 917, 0).transform;
        // The hint starts at x -57, midway between minPos -77 and maxPos -37, so it has 20 units
        // either way. Its holder at 917 is 43 short of the right edge.
        pages.NextButton = Kit.Place(Kit.Btn("NextButton", nextHolder, null).gameObject, -57, 0);
        StageModeChangeBtn hint = pages.NextButton.AddComponent<StageModeChangeBtn>();
        hint.maxPos = -37;
        hint.minPos = -77;
        pages.PrevButton = Kit.Place(Kit.Btn("PrevButton", canvas, null).gameObject, -860, 0);

        Kit.Place(Kit.Btn("goMainBtn", canvas, list.GoMain).gameObject, -860, 480);
        Kit.Place(Kit.Btn("tutorialBtn", canvas, list.GoTutorial).gameObject, 860, 480);
        Kit.CoinView(canvas);
        // The fade covers the whole layout but ignores raycasts. Its Animator has no controller
        // assigned.
        Image fade = Kit.Place(Kit.Img("fadeInAni", canvas).gameObject, 0, 0, 1920, 1080).GetComponent<Image>();
        fade.raycastTarget = false;
        list.fadeInAni = fade.gameObject.AddComponent<Animator>();
    }

    /// <summary>
    /// The big map: background picture, name, four zone buttons (1..4 row-major from the
    /// top-left), grid lines and its unlock button and mark templates.
    /// </summary>
    static BigMapStageSetting BuildBigMap(ListManager list, Transform page, Transform templates)
    {
        GameObject go = Kit.Place(Kit.Ui("bigMapStageSetting", page), 0, 0, 500, 500);
        BigMapStageSetting bigMap = go.AddComponent<BigMapStageSetting>();
        bigMap.listManager = list;
        bigMap.bigMapBgImg = Kit.Place(Kit.Img("bigMapBgImg", go.transform).gameObject, 0, 0, 500, 500).GetComponent<Image>();
        bigMap.mapName = Kit.Place(Kit.Txt("mapName", go.transform).gameObject, 0, 300, 500, 60).GetComponent<Text>();
        bigMap.bigMapBtnSet = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // zone is copied each pass, so each button passes its own number 1..4 rather than the
            // loop variable's final value.
            int zone = i + 1;
            bigMap.bigMapBtnSet[i] = Kit.Btn("zoneBtn" + zone, go.transform, () => bigMap.OnClick(zone)).gameObject;
            // The zones are 250x250: i=0 at (-125, 125), i=1 at (125, 125), i=2 at (-125, -125)
            // and i=3 at (125, -125).
            Kit.Place(bigMap.bigMapBtnSet[i], -125 + 250 * (i % 2), 125 - 250 * (i / 2), 250, 250);
        }
        // One centred 2x500 vertical line and one 500x2 horizontal line mark the borders between
        // the four zones.
        bigMap.heightLineSet = new[] { Line("heightLine", go.transform, 2, 500) };
        bigMap.widthLineSet = new[] { Line("widthLine", go.transform, 500, 2) };
        bigMap.questionMarkObj = Kit.Img("questionMarkObj", templates).gameObject;
        bigMap.saveMarkObj = Kit.Img("saveMarkObj", templates).gameObject;
        // The big-map unlock template is 500x500, the size of the whole map, and is flagged with
        // true.
        bigMap.unlockBtn = UnlockTemplate("bigMapUnlockBtn", templates, true, 500);
        return bigMap;
    }

    /// <summary>
    /// The line image ignores raycasts, so it never takes a click meant for a zone button.
    /// </summary>
    static RectTransform Line(string name, Transform parent, float w, float h)
    {
        Image img = Kit.Place(Kit.Img(name, parent).gameObject, 0, 0, w, h).GetComponent<Image>();
        img.raycastTarget = false;
        return img.rectTransform;
    }

    /// <summary>
    /// The unlock button prefab: coin picture and cost digit; the big-map one covers the map.
    /// </summary>
    static GameObject UnlockTemplate(string name, Transform templates, bool bigMap, float size)
    {
        Button btn = Kit.Btn(name, templates, null);
        Kit.Place(btn.gameObject, 0, 0, size, size);
        UnLockBtn unlock = btn.gameObject.AddComponent<UnLockBtn>();
        btn.onClick.AddListener(unlock.OnClick);
        unlock.bigMapObj = bigMap;
        unlock.coinObj = Kit.Place(Kit.Img("coinObj", btn.transform).gameObject, -30, 0, 60, 60).GetComponent<RectTransform>();
        unlock.numImg = Kit.Place(Kit.Img("numImg", btn.transform).gameObject, 30, 0, 40, 60).GetComponent<Image>();
        // Ten slots make Kit.Fill create blank sprites num0..num9. myImage-style fields set above
        // are left alone.
        unlock.num = new Sprite[10];
        Kit.Fill(unlock);
        return btn.gameObject;
    }
}
