/*
 * Builds the Tutorial scene under one canvas and wires its TutorialManager. It lays a 5x5 tile
 * board whose Picture tiles start dark, then eight step image sets with texts and looping
 * pointers; step 5 gets a skip button and a replaying fill bar. Order matters: everything is
 * created, the sets and popup are hidden, TutorialManager fields still null are filled by name
 * from the canvas, Kit.Fill runs, then all texts are recoloured and the step badge gets its first
 * sprite.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Tutorial scene: a 5x5 board of tiles (UI images on layer 8), the eight step image sets,
/// their no-touch panels (no graphics, so they block nothing), the step badge and the buttons.
/// </summary>
static class TutorialScene
{
    /// <summary>
    /// Tiles the steps wait for, row-major (row k / 5, column k % 5). TutorialManager's flag
    /// [a, b] belongs to tile b * 5 + a: step 1 [0,0..4] = 0 5 10 15 20, step 2 [1,0] = 1,
    /// step 3 [1,1] [2,1] = 6 7, step 4 [2,3] [3,3] [4,3] = 17 18 19, step 6 [2,2] = 12,
    /// step 7 [3,4] [4,4] = 23 24, step 8 [3,2] = 13.
    /// </summary>
    public static readonly int[] Picture = { 0, 1, 5, 6, 7, 10, 12, 13, 15, 17, 18, 19, 20, 23, 24 };

    public static void Build()
    {
        Kit.TotalManager();
        Kit.Camera();
        Kit.EventSystem();
        Transform canvas = Kit.Canvas("Canvas");
        TutorialManager tutorial = canvas.gameObject.AddComponent<TutorialManager>();

        tutorial.gameBoard = Kit.Place(Kit.Ui("gameBoard", canvas), 0, -60, 500, 500);
        for (int k = 0; k < 25; k++)
        {
            Image tile = Kit.Img("tile" + k, tutorial.gameBoard.transform);
            // Centres sit 100 apart with 96-wide tiles: tile 7 is column 2, row 1, at (0, 100).
            Kit.Place(tile.gameObject, -200 + 100 * (k % 5), 200 - 100 * (k / 5), 96, 96);
            tile.gameObject.layer = 8;
            // Picture tiles start dark grey and all others white.
            tile.color = Array.IndexOf(Picture, k) >= 0 ? new Color(0.2f, 0.2f, 0.2f, 1f) : Color.white;
            tutorial.tileImageSet[k] = tile;
        }

        GameObject[] sets = new GameObject[8];
        for (int n = 1; n <= 8; n++)
        {
            // Created inactive and left for the by-name wiring below.
            Kit.Ui("noTouchPanel" + n, canvas).SetActive(false);
            sets[n - 1] = Kit.Place(Kit.Ui("tutorial" + n + "ImageSet", canvas), 0, 400, 1200, 160);
            if (n != 5)
            {
                // Step 1 has Text0 and Text1, steps 3, 7 and 8 have Text and Text2, and the rest
                // have one Text; step 5 has none. Each sits 60 below the last, from y 40.
                string[] texts = n == 1 ? new[] { "tutorial1Text0", "tutorial1Text1" } : n == 3 || n == 7 || n == 8 ? new[] { "tutorial" + n + "Text", "tutorial" + n + "Text2" } : new[] { "tutorial" + n + "Text" };
                for (int i = 0; i < texts.Length; i++)
                {
                    Kit.Place(Kit.Txt(texts[i], sets[n - 1].transform).gameObject, -200, 40 - 60 * i, 700, 50);
                }
            }
            if (n != 5 && n != 8)
            {
                Image pointer = Kit.Place(Kit.Img("tutorial" + n + "Pointer", sets[n - 1].transform).gameObject, 500, 0).GetComponent<Image>();
                // The pointer catches no presses, so it does not block the tiles or buttons under
                // it.
                pointer.raycastTarget = false;
                PointerImgObj move = pointer.gameObject.AddComponent<PointerImgObj>();
                move.myStartPos = new Vector2(500, 0);
                move.myMovePos = new Vector2(0, -30);
                move.loopNum = -1;
            }
        }
        tutorial.tutorial1Text = new[] { Find(canvas, "tutorial1Text0").GetComponent<Text>(), Find(canvas, "tutorial1Text1").GetComponent<Text>() };
        // sets[4] is step 5's set.
        Button skip = Kit.Btn("skipBtn", sets[4].transform, tutorial.Tutorial5SkipBtn);
        Kit.Place(skip.gameObject, 500, 0, 200, 100);
        Image howto = Kit.Place(Kit.Img("howtoFillImg", sets[4].transform).gameObject, 0, 0, 400, 40).GetComponent<Image>();
        howto.sprite = Kit.Blank("howtoFill");
        howto.type = Image.Type.Filled;
        howto.fillMethod = Image.FillMethod.Horizontal;
        howto.gameObject.AddComponent<FillImgObj>();
        // The how-to fill replays while step 5 is shown.
        sets[4].AddComponent<GameObjReset>().gameObj = new[] { howto.gameObject };

        tutorial.curNumImg = Kit.Place(Kit.Img("curNumImg", canvas).gameObject, -800, 400).GetComponent<Image>();
        tutorial.clueText = Kit.Place(Kit.Txt("clueText", canvas).gameObject, 0, 250, 600, 60).GetComponent<Text>();
        tutorial.btnSet = Kit.Place(Kit.Ui("btnSet", canvas), 700, -300, 300, 300);
        tutorial.pauseBtn = Kit.Place(Kit.Img("pauseBtn", canvas).gameObject, 860, 480);
        tutorial.exitBtn = Kit.Place(Kit.Btn("exitBtn", canvas, tutorial.GoMainScene).gameObject, 740, 480);
        tutorial.prevBtn = Kit.Place(Kit.Btn("prevBtn", canvas, tutorial.PrevStepBtn).gameObject, -800, -440);

        tutorial.clrPupUp = Kit.Place(Kit.Img("clrPupUp", canvas).gameObject, 0, 0, 800, 600);
        Kit.Place(Kit.Btn("clrOkBtn", tutorial.clrPupUp.transform, tutorial.GoMainScene).gameObject, 0, -200, 300, 100);
        Image bear = Kit.Img("clrBearImg", tutorial.clrPupUp.transform);
        bear.raycastTarget = false;
        bear.gameObject.AddComponent<numberAni>().loop = true;
        tutorial.clrPupUp.SetActive(false);
        foreach (GameObject set in sets)
        {
            // Hidden only after every child exists; the lookups below search inactive objects too.
            set.SetActive(false);
        }

        // The step fields are set by name: noTouchPanelN, tutorialNImageSet, tutorialNPointer,
        // tutorialNText(2).
        foreach (System.Reflection.FieldInfo f in typeof(TutorialManager).GetFields())
        {
            Transform found = Find(canvas, f.Name);
            // Only fields still null are set, so those assigned above keep their values and
            // value-type fields are skipped. A matching field must be a Text or take a GameObject.
            if (found != null && f.GetValue(tutorial) == null)
            {
                f.SetValue(tutorial, f.FieldType == typeof(Text) ? found.GetComponent<Text>() : found.gameObject);
            }
        }
        Kit.Fill(tutorial);
        foreach (Text text in canvas.GetComponentsInChildren<Text>(true))
        {
            text.color = Color.black;
            // Covers inactive texts as well; no text is a raycast target, so labels never take
            // presses meant for buttons beneath them.
            text.raycastTarget = false;
        }
        // Runs after Kit.Fill, the last wiring step.
        tutorial.curNumImg.sprite = tutorial.numSpr[0];
    }

    static Transform Find(Transform parent, string name)
    {
        // The search includes parent itself and inactive objects, and returns the first match in
        // hierarchy order.
        foreach (Transform child in parent.GetComponentsInChildren<Transform>(true))
        {
            if (child.name == name)
            {
                return child;
            }
        }
        return null;
    }
}
