/*
 * Builds the Game scene in code, so every object and reference exists before the added scripts
 * run. Build first creates the persistent manager, a camera under a movable holder and the
 * world-space board. It then links GameManager and GameUImanager to each other and to the board,
 * and hands the controls, options, end panels and help panel to helper builders. Prefab templates
 * sit under an inactive holder. Kit.Fill runs only after a script's fields are set by hand, so it
 * supplies blank sprites, clips or child objects just for the fields still null.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Game scene: the board (world space) under a movable camera, and the UI around it: select
/// buttons, pad, pen, lives, option bar, help panel, fail and success panels.
/// </summary>
static class GameScene
{
    /// <summary>
    /// Order matters here. Kit.Fill(game) must run before tile.sprite reads tileSpr. BuildOptions
    /// must run before the help button is added to ui.optionBar. Kit.Fill(ui) must stay last, or it
    /// would make placeholder children for fields that later lines assign.
    /// </summary>
    public static void Build()
    {
        // Kit.TotalManager also loads the two map atlases from Resources and fills SoundManager.
        Kit.TotalManager();
        GameObject cameraPos = Kit.World("cameraPos", null);
        // With the camera under cameraPos, the UI can move the view by moving cameraPos alone. The
        // camera keeps its z of -10 because cameraPos sits at the origin.
        Kit.Camera().transform.SetParent(cameraPos.transform);
        // Buttons and the pointer-driven components get no events without this EventSystem.
        Kit.EventSystem();

        SpriteRenderer backGround = Kit.World("backGroundObj", null).AddComponent<SpriteRenderer>();
        // The cloud is a child of the background, so moving or hiding ui.backGroundObj carries it
        // along.
        Kit.World("backGroundCloud", backGround.transform).AddComponent<SpriteRenderer>();
        GameObject board = Kit.World("gameBoard", null);
        GameManager game = Kit.World("GameManager", null).AddComponent<GameManager>();
        game.gameBoard = board;
        // viewMinObj, maxPos and the cursor are board children, so they move with the board. The
        // pen bounds below reuse viewMinObj and maxPos.
        game.viewMinObj = Kit.World("viewMinObj", board.transform).transform;
        game.maxPos = Kit.World("maxPos", board.transform).transform;
        game.cursorObj = Kit.World("cursorObj", board.transform);
        game.cursorObj.AddComponent<SpriteRenderer>().sprite = Kit.Blank("cursorSpr");

        Transform canvas = Kit.Canvas("Canvas");
        // GameUImanager sits on the canvas, which has a RectTransform, so the children
        // Kit.Fill(ui) creates for it are UI objects.
        GameUImanager ui = canvas.gameObject.AddComponent<GameUImanager>();
        Transform templates = Kit.Templates(canvas);
        game.gameUImanager = ui;
        ui.gameManager = game;
        ui.gameBoardObj = board;
        ui.cameraPos = cameraPos.transform;
        ui.backGroundObj = backGround.gameObject;

        // The tile template is a world object inside the inactive templates holder. Copies of it
        // are active, but the original is never drawn.
        game.tileObj = Kit.World("tileObj", templates);
        SpriteRenderer tile = game.tileObj.AddComponent<SpriteRenderer>();
        game.clueTextObj = Kit.Txt("clueTextObj", templates);
        game.clueSet = Kit.Ui("clueSet", canvas).transform;
        // GameManager sits on a world object without a RectTransform, so Fill gives its component
        // fields plain world children. UI-namespace types and RectTransform are the exceptions.
        // Each blank sprite is named after its field, e.g. tileSpr.
        Kit.Fill(game);
        tile.sprite = game.tileSpr;

        BuildControls(ui, game, canvas);
        BuildOptions(ui, game, canvas);

        // Lives: the panel sits bottom right; every child is an Image (LifeModeSetting fades them).
        Transform lifeHolder = Kit.Place(Kit.Ui("lifeHolder", canvas), 960, -540).transform;
        // The holder at (960, -540) is the bottom-right corner of the 1920x1080 layout. The 100x60
        // panel at (-57, 30) from it spans x 853..953 and y -540..-480.
        ui.lifePanel = Kit.Place(Kit.Ui("lifePanel", lifeHolder), -57, 30, 100, 60).GetComponent<RectTransform>();
        ui.LifePanelObj = ui.lifePanel.gameObject;
        // The icon fills the left half and the number the right half of the 100-wide panel, at x
        // -25 and 25.
        ui.lifeImg = Kit.Place(Kit.Img("lifeImg", ui.lifePanel).gameObject, -25, 0, 50, 50).GetComponent<Image>();
        ui.lifeNumImg = Kit.Place(Kit.Img("lifeNumImg", ui.lifePanel).gameObject, 25, 0, 40, 50).GetComponent<Image>();
        // Sizing these arrays, instead of leaving them null, makes the final Kit.Fill(ui) create
        // blanks lifeNum0..lifeNum5 and lifeBrokenAni0..lifeBrokenAni2. A null array would only be
        // replaced by an empty one.
        ui.lifeNum = new Sprite[6];
        ui.lifeBrokenAni = new Sprite[3];

        // Kit.CoinView also adds the inactive InAppShop panel under the canvas.
        ui.coinPanel = Kit.CoinView(canvas).GetComponent<RectTransform>();
        ui.selectNumViewObj = Kit.Img("selectNumViewObj", canvas).gameObject;
        // The number bubble and its text ignore raycasts, so they never catch a touch meant for
        // what lies underneath. The bubble starts hidden.
        ui.selectNumViewObj.GetComponent<Image>().raycastTarget = false;
        ui.selectNumText = Kit.Txt("selectNumText", ui.selectNumViewObj.transform);
        ui.selectNumText.raycastTarget = false;
        ui.selectNumViewObj.SetActive(false);
        // The cancel tip is another template, inactive through its holder.
        ui.cancelTipObj = Kit.Img("cancelTipObj", templates).gameObject;

        // This is a full-layout Image left as a raycast target. It is created after the controls,
        // so while active it sits above them and takes the touches.
        ui.noTouchPanel = Kit.Place(Kit.Img("noTouchPanel", canvas).gameObject, 0, 0, 1920, 1080);
        ui.noTouchPanel.SetActive(false);
        // The end panels come after noTouchPanel, so as later siblings they draw above it.
        BuildEndPanels(ui, game, canvas);
        // Slot 7 puts help at x 370, after the settings in slots 0 to 6. Its click opens the panel
        // that BuildTipPanel returns.
        OptionBtn("helpBtn", ui.optionBar.transform, 7, BuildTipPanel(canvas).OpenPanel);
        Kit.Fill(ui);
    }

    /// <summary>
    /// Select buttons (fill, check, pad line), the pad and the pen. The holders stand for the
    /// anchors the layout code sets: the select set at 3/4 of the width, the pad at the left edge.
    /// </summary>
    static void BuildControls(GameUImanager ui, GameManager game, Transform canvas)
    {
        // x 480 from the canvas centre is 960 + 480 = 1440 on a 1920-wide layout.
        Transform selectHolder = Kit.Place(Kit.Ui("selectBtnHolder", canvas), 480, 0).transform;
        ui.selectBtnSet = Kit.Ui("selectBtnSet", selectHolder).GetComponent<RectTransform>();
        // Both touch buttons share selectBtnSet. The flag gives the select button fill mode and
        // the check button the other mode.
        ui.selectBtnImg = PadTouchBtn("selectBtn", ui, game, true);
        ui.checkBtnImg = PadTouchBtn("checkBtn", ui, game, false);
        // Place also resets the select button to the 100x100 default size. The check button is not
        // placed and stays at the set's centre.
        ui.selectBtn = Kit.Place(ui.selectBtnImg.gameObject, 0, 170).GetComponent<RectTransform>();
        ui.checkBtn = ui.checkBtnImg.rectTransform;
        // The drag button calls game.UsePadDrag and sits 90 below the set centre.
        ui.padDragObj = Kit.Btn("padDragObj", ui.selectBtnSet, game.UsePadDrag).GetComponent<Image>();
        ui.dragBtn = Kit.Place(ui.padDragObj.gameObject, 0, -90).GetComponent<RectTransform>();
        // btnSetPos is an empty marker with no image.
        ui.btnSetPos = Kit.Ui("btnSetPos", ui.selectBtnSet).GetComponent<RectTransform>();

        // x -960 is the left edge of the 1920 layout.
        Transform padHolder = Kit.Place(Kit.Ui("padHolder", canvas), -960, 0).transform;
        ui.padControllerSet = Kit.Ui("padControllerSet", padHolder).GetComponent<RectTransform>();
        ui.noTouchZone = Kit.Ui("noTouchZone", ui.padControllerSet).GetComponent<RectTransform>();
        ui.bigJoystick = Kit.Ui("bigJoystick", ui.padControllerSet);
        // bigJoystick starts inactive.
        ui.bigJoystick.SetActive(false);
        // The arrows sit 110 units from the pad centre, each bound to its own DIRECTION.
        ui.padUpBtnImg = PadBtn("padUpBtnImg", ui, game, GameManager.DIRECTION.UP, 0, 110);
        ui.padDownBtnImg = PadBtn("padDownBtnImg", ui, game, GameManager.DIRECTION.DOWN, 0, -110);
        ui.padLeftBtnImg = PadBtn("padLeftBtnImg", ui, game, GameManager.DIRECTION.LEFT, -110, 0);
        ui.padRightBtnImg = PadBtn("padRightBtnImg", ui, game, GameManager.DIRECTION.RIGHT, 110, 0);

        // The pen: its tip is the set's position, dragged by the handle, clamped to the board.
        ui.penControllerSet = Kit.Ui("penControllerSet", canvas).GetComponent<RectTransform>();
        // A zero scale hides the pen and all its children while the object stays active.
        ui.penControllerSet.localScale = Vector3.zero;
        // The 40x40 tip image ignores raycasts, so it never blocks the board under it.
        Kit.Place(Kit.Img("penImg", ui.penControllerSet).gameObject, 0, 0, 40, 40).GetComponent<Image>().raycastTarget = false;
        // The PenMove handle sits 80 right and 80 below the tip. It gets the whole set as penObj
        // and the board's two corner markers as bounds.
        PenMove pen = Kit.Place(Kit.Img("PenMove", ui.penControllerSet).gameObject, 80, -80).AddComponent<PenMove>();
        pen.gameManager = game;
        pen.penObj = ui.penControllerSet.gameObject;
        pen.minPos = game.viewMinObj;
        pen.maxPos = game.maxPos;
        // A second handle on the other side, 80 left and 80 below, carries PenDrag.
        Kit.Place(Kit.Img("penDragBtn", ui.penControllerSet).gameObject, -80, -80).AddComponent<PenDrag>().gameManager = game;
    }

    /// <summary>
    /// Adds a PadTouch to a new image under selectBtnSet and returns the image. fill becomes
    /// tileFillMode.
    /// </summary>
    static Image PadTouchBtn(string name, GameUImanager ui, GameManager game, bool fill)
    {
        Image img = Kit.Img(name, ui.selectBtnSet);
        PadTouch touch = img.gameObject.AddComponent<PadTouch>();
        touch.gameManager = game;
        touch.gameUIManager = ui;
        touch.tileFillMode = fill;
        return img;
    }

    /// <summary>
    /// myImage is set before Kit.Fill(pad), so Fill adds no extra Image child for it. Fill turns
    /// the two four-slot arrays into blanks touchOnSprSet0..3 and touchOffSprSet0..3.
    /// </summary>
    static Image PadBtn(string name, GameUImanager ui, GameManager game, GameManager.DIRECTION dir, float x, float y)
    {
        Image img = Kit.Place(Kit.Img(name, ui.padControllerSet).gameObject, x, y).GetComponent<Image>();
        PadController pad = img.gameObject.AddComponent<PadController>();
        pad.myImage = img;
        pad.gameManager = game;
        pad.dir = dir;
        pad.touchOnSprSet = new Sprite[4];
        pad.touchOffSprSet = new Sprite[4];
        Kit.Fill(pad);
        return img;
    }

    /// <summary>
    /// Back, option and help buttons, the option bar with its settings and the pad speed buttons.
    /// </summary>
    static void BuildOptions(GameUImanager ui, GameManager game, Transform canvas)
    {
        // Back calls GameManager.GoList, the same call the fail and success list buttons use. The
        // Animator has no controller assigned.
        ui.backBtn = Kit.Place(Kit.Btn("backBtn", canvas, game.GoList).gameObject, -860, 480);
        ui.backBtn.AddComponent<Animator>();
        ui.optionBtnImg = Kit.Place(Kit.Btn("optionBtnImg", canvas, ui.OptionBarOn).gameObject, 860, 480).GetComponent<Image>();
        // The full-screen backboard is created before the bar, so it draws under it. A click
        // anywhere off the bar calls OptionBarOff.
        ui.optionBarBackBoard = Kit.Place(Kit.Btn("optionBarBackBoard", canvas, ui.OptionBarOff).gameObject, 0, 0, 1920, 1080);
        ui.optionBarBackBoard.SetActive(false);

        ui.optionBar = Kit.Place(Kit.Ui("optionBar", canvas), 150, 480, 900, 100);
        ui.optionBar.AddComponent<Animator>();
        Transform bar = ui.optionBar.transform;
        // Slots follow x = -400 + 110 * index, from -400 for slot 0 to 260 for slot 6. The
        // settings pass true; the two control buttons pass modes 1 and 2.
        ui.bgmBtnImg = OptionBtn("bgmBtnImg", bar, 0, () => ui.BgmModeSetting(true));
        ui.soundBtnImg = OptionBtn("soundBtnImg", bar, 1, () => ui.SoundModeSetting(true));
        ui.lifeBtnImg = OptionBtn("lifeBtnImg", bar, 2, () => ui.LifeModeSetting(true));
        ui.autoFillBtnImg = OptionBtn("autoFillBtnImg", bar, 3, () => ui.AutoFillModeSetting(true));
        ui.uiChangeBtnImg = OptionBtn("uiChangeBtnImg", bar, 4, () => ui.UIModeSetting(true));
        ui.controlPadBtnImg = OptionBtn("controlPadBtnImg", bar, 5, () => ui.ControlModeChange(1));
        ui.penPadBtnImg = OptionBtn("penPadBtnImg", bar, 6, () => ui.ControlModeChange(2));

        ui.padSpeedController = Kit.Place(Kit.Ui("padSpeedController", canvas), 150, 360, 360, 100);
        ui.padSpeedBtnSet = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // The copy is needed because the lambdas would otherwise share the one loop variable
            // and all call PadSpeedChange(3) after the loop.
            int speed = i;
            // The three speed buttons sit at x -120, 0 and 120.
            ui.padSpeedBtnSet[i] = Kit.Place(Kit.Btn("padSpeedBtnSet" + i, ui.padSpeedController.transform, () => ui.PadSpeedChange(speed)).gameObject, -120 + 120 * i, 0).transform;
        }
        // The selection marker starts as a child of the middle button, index 1.
        ui.speedSelectObj = Kit.Img("speedSelectObj", ui.padSpeedBtnSet[1]).transform;
        ui.speedSelectObj.GetComponent<Image>().raycastTarget = false;
    }

    /// <summary>
    /// Places a button on the bar with the default 100x100 size; index 3 lands at x -70.
    /// </summary>
    static Image OptionBtn(string name, Transform bar, int index, UnityEngine.Events.UnityAction onClick)
    {
        return Kit.Place(Kit.Btn(name, bar, onClick).gameObject, -400 + 110 * index, 0).GetComponent<Image>();
    }

    /// <summary>
    /// Fail and success panels (inactive) with their per-map pictures and the way back to List.
    /// </summary>
    static void BuildEndPanels(GameUImanager ui, GameManager game, Transform canvas)
    {
        // The fail panel is 1000x700 with one hidden picture per map. Its list button is its only
        // active child.
        ui.failObj = Kit.Place(Kit.Img("failObj", canvas).gameObject, 0, 0, 1000, 700);
        ui.failJungleIllustObj = Hidden("failJungleIllustObj", ui.failObj.transform);
        ui.failIslandIllustObj = Hidden("failIslandIllustObj", ui.failObj.transform);
        ui.failSouthpoleIllustObj = Hidden("failSouthpoleIllustObj", ui.failObj.transform);
        Kit.Place(Kit.Btn("failListBtn", ui.failObj.transform, game.GoList).gameObject, 0, -250, 300, 100);
        ui.failObj.SetActive(false);

        // The success panel has hidden pictures, animations and an effect per map, and its clue
        // image and text stay active.
        ui.SuccessObj = Kit.Place(Kit.Img("SuccessObj", canvas).gameObject, 0, 0, 1000, 700);
        Transform success = ui.SuccessObj.transform;
        ui.successJungleIllustObj = Hidden("successJungleIllustObj", success);
        ui.successIslandIllustObj = Hidden("successIslandIllustObj", success);
        ui.successSouthpoleIllustObj = Hidden("successSouthpoleIllustObj", success);
        ui.successJungleAniOBj = Hidden("successJungleAniOBj", success);
        ui.successIslandAniOBj = Hidden("successIslandAniOBj", success);
        ui.successSouthpoleAniObj = Hidden("successSouthpoleAniObj", success);
        ui.successEftObj = Hidden("successEftObj", success);
        ui.clueImage = Kit.Place(Kit.Img("clueImage", success).gameObject, 0, 50, 300, 300).GetComponent<Image>();
        ui.clueText = Kit.Place(Kit.Txt("clueText", success).gameObject, 0, -150, 600, 80).GetComponent<Text>();
        Kit.Place(Kit.Btn("successListBtn", success, game.GoList).gameObject, 0, -250, 300, 100);
        ui.SuccessObj.SetActive(false);
    }

    /// <summary>
    /// Makes an image that ignores raycasts and starts inactive, and returns its GameObject.
    /// </summary>
    static GameObject Hidden(string name, Transform parent)
    {
        Image img = Kit.Img(name, parent);
        img.raycastTarget = false;
        img.gameObject.SetActive(false);
        return img.gameObject;
    }

    /// <summary>
    /// The help panel (inactive): the cancel and auto-fill demos, each image set an Image with
    /// Image and Text children, and the buttons that start the demos or close the panel.
    /// </summary>
    static TipPanel BuildTipPanel(Transform canvas)
    {
        // TipPanel goes on a 1400x900 panel. The demo buttons sit at x -200 and 200 near its top,
        // and the close button at the top-right corner.
        GameObject panel = Kit.Place(Kit.Img("tipPanel", canvas).gameObject, 0, 0, 1400, 900);
        TipPanel tip = panel.AddComponent<TipPanel>();
        tip.cancelBtn = Kit.Place(Kit.Btn("cancelBtn", panel.transform, tip.StartCancelTip).gameObject, -200, 380, 300, 80);
        tip.autofillBtn = Kit.Place(Kit.Btn("autofillBtn", panel.transform, tip.StartAutoFillTip).gameObject, 200, 380, 300, 80);
        Kit.Place(Kit.Btn("tipCloseBtn", panel.transform, tip.ClosePanel).gameObject, 640, 390, 80, 80);
        // Each demo's first and second sets sit at x -300 and 300. The cancel pair and the
        // auto-fill pair take the same two spots.
        tip.cancelFirstImgSet = ImgSet("cancelFirstImgSet", panel.transform, -300);
        tip.cancelSecondImgSet = ImgSet("cancelSecondImgSet", panel.transform, 300);
        tip.autoFillFirstImgSet = ImgSet("autoFillFirstImgSet", panel.transform, -300);
        tip.autoFillSecondImgSet = ImgSet("autoFillSecondImgSet", panel.transform, 300);
        // The two colours share RGB 0.2 and differ only in alpha, 1 versus 0.
        tip.autoFillColor = new Color(0.2f, 0.2f, 0.2f, 1f);
        tip.autoFillFadeOutColor = new Color(0.2f, 0.2f, 0.2f, 0f);
        Kit.Fill(tip);
        // The panel starts inactive, and the help button's OpenPanel is the route in.
        panel.SetActive(false);
        return tip;
    }

    /// <summary>
    /// Makes a 500x500 image with a Cell image and a Text child named from name. All three ignore
    /// raycasts.
    /// </summary>
    static GameObject ImgSet(string name, Transform parent, float x)
    {
        Image img = Kit.Place(Kit.Img(name, parent).gameObject, x, 0, 500, 500).GetComponent<Image>();
        img.raycastTarget = false;
        Kit.Img(name + "Cell", img.transform).raycastTarget = false;
        Kit.Txt(name + "Text", img.transform).raycastTarget = false;
        return img.gameObject;
    }
}
