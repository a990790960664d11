using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// The Game scene: the puzzle board itself. Cuts the stage picture from its atlas, lays one tile
/// per cell with the row and column clues beside the board, and fills or crosses cells from the
/// pad, from lines drawn on the board, or from the pen.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum DIRECTION
    {
        NONE = 0,
        UP,
        DOWN,
        LEFT,
        RIGHT
    }

    public enum CONTROLLERTYPE
    {
        DRAG = 0,
        PAD,
        PEN
    }

    public CONTROLLERTYPE controllerType = CONTROLLERTYPE.DRAG;
    public GameUImanager gameUImanager;
    public GameObject gameBoard;
    public Transform viewMinObj;
    public Transform maxPos;

    public GameObject tileObj;
    public GameObject cursorObj;
    public Text clueTextObj;
    public Transform clueSet;
    public Sprite tileSpr;
    public Sprite fillSpr;
    public Sprite checkSpr;
    public Color lineColor = new Color(1f, 0.85f, 0.4f, 1f);

    public int width;
    public int height;
    public Color[,] colorSet;
    public string imageName;

    public bool padClickOn = false;
    public bool padDragOn = false;
    public List<GameObject> dragList = null;

    const int EMPTY = 0;
    const int FILL = 1;
    const int CHECK = 2;
    const int maxLife = 5;
    // The board's longer side in world units, and where its centre sits on gameBoard: a little
    // right and down, leaving room for the row clues on the left and the column clues on top.
    const float boardSize = 6.4f;
    const float boardCenterX = 0.6f;
    const float boardCenterY = -0.8f;
    // Clue boxes in screen pixels: their depth away from the board and the gap to it.
    const float clueDepth = 300f;
    const float clueGap = 12f;

    float cellSize;
    int[,] cellState;
    GameObject[,] tiles;
    Text[] rowClues;
    Text[] colClues;
    string clearKey;
    string saveKey;
    int leftToFill = 0;

    int life = maxLife;
    bool lifeOn = true;
    bool autoFillOn = true;
    bool fillMode = true;
    bool gameEnd = false;

    float padSpeed = 0.2f;
    float padTime = 0f;
    DIRECTION padDir = DIRECTION.NONE;
    int cursorX;
    int cursorY;
    int padClickX = -1;
    int padClickY = -1;
    bool padClickErase = false;

    // The current line runs from (lineX, lineY) to (lineEndX, lineEndY) along one axis.
    int lineX;
    int lineY;
    int lineEndX;
    int lineEndY;
    bool touchOn = false;
    bool wasDown = false;
    bool penDragOn = false;

    /// <summary>
    /// Reads the chosen stage, cuts its picture, builds the board and restores a saved game.
    /// </summary>
    void Start()
    {
        DataBase dataBase = Singleton<DataBase>.GetInstance;
        DataBase.MapData data = dataBase.curStageData;
        Texture2D atlas;
        int left;
        int top;
        if (data.bigMap)
        {
            // Zone N (1-based) counts row by row from the big map's top-left corner.
            int zone = dataBase.bigMapZoneNum - 1;
            int zonesPerRow = data.width / data.size;
            atlas = dataBase.bigMapAtlas;
            width = data.size;
            height = data.size;
            left = data.xPos + zone % zonesPerRow * data.size;
            top = data.yPos + zone / zonesPerRow * data.size;
            clearKey = dataBase.curStage + "_" + dataBase.bigMapZoneNum;
        }
        else
        {
            atlas = dataBase.normalMapAtlas;
            width = data.width;
            height = data.height;
            left = data.xPos;
            top = data.yPos;
            clearKey = dataBase.curStage;
        }
        saveKey = "Save_" + clearKey;

        // Atlas rows count from the top, GetPixel rows from the bottom: picture row y (from the
        // bottom) is texture row atlasHeight - top - height + y.
        colorSet = new Color[width, height];
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                Color pixel = atlas.GetPixel(left + x, atlas.height - top - height + y);
                bool blank = pixel.a < 0.5f || (pixel.r > 0.99f && pixel.g > 0.99f && pixel.b > 0.99f);
                colorSet[x, y] = blank ? Color.white : pixel;
                leftToFill += blank ? 0 : 1;
            }
        }

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            imageName = data.name_kr;
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            imageName = data.name_ja;
        }
        else
        {
            imageName = data.name;
        }

        BuildBoard();
        BuildClues();
        gameUImanager.lifeNumImg.sprite = gameUImanager.lifeNum[life];
        LoadBoard();
        MoveCursor(0, height - 1);
    }

    /// <summary>
    /// One tile per cell under gameBoard, cellSize world units apart so the longer side spans
    /// boardSize; viewMinObj and maxPos mark the bottom-left and top-right corners.
    /// </summary>
    void BuildBoard()
    {
        cellSize = boardSize / Mathf.Max(width, height);
        cellState = new int[width, height];
        tiles = new GameObject[width, height];
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                GameObject tile = Instantiate(tileObj);
                tile.name = "Tile_" + x + "_" + y;
                tile.transform.SetParent(gameBoard.transform);
                tile.transform.localPosition = CellPos(x, y);
                tile.transform.localScale = new Vector3(cellSize, cellSize, 1f);
                tile.SetActive(true);
                tiles[x, y] = tile;
            }
        }
        cursorObj.transform.localScale = new Vector3(cellSize, cellSize, 1f);
        viewMinObj.localPosition = CellPos(0, 0) - new Vector3(cellSize / 2f, cellSize / 2f, 0f);
        maxPos.localPosition = CellPos(width - 1, height - 1) + new Vector3(cellSize / 2f, cellSize / 2f, 0f);
    }

    /// <summary>
    /// Position of a cell's centre on gameBoard.
    /// </summary>
    Vector3 CellPos(int x, int y)
    {
        return new Vector3(boardCenterX + (x - (width - 1) / 2f) * cellSize, boardCenterY + (y - (height - 1) / 2f) * cellSize, 0f);
    }

    /// <summary>
    /// Row clues read left to right beside the board, column clues top to bottom above it.
    /// </summary>
    void BuildClues()
    {
        rowClues = new Text[height];
        colClues = new Text[width];
        for (int y = 0; y < height; y++)
        {
            rowClues[y] = NewClue("RowClue_" + y, LineClue(true, y, " "));
        }
        for (int x = 0; x < width; x++)
        {
            colClues[x] = NewClue("ColClue_" + x, LineClue(false, x, "\n"));
        }
        PlaceClues();
    }

    Text NewClue(string clueName, string clue)
    {
        GameObject clueObj = Instantiate(clueTextObj.gameObject);
        clueObj.name = clueName;
        clueObj.transform.SetParent(clueSet);
        clueObj.transform.localScale = new Vector3(1f, 1f, 1f);
        clueObj.SetActive(true);
        Text text = clueObj.GetComponent<Text>();
        text.text = clue;
        text.raycastTarget = false;
        return text;
    }

    /// <summary>
    /// The lengths of the runs of picture cells in a row (or column), e.g. "2 1"; "0" for none.
    /// </summary>
    string LineClue(bool row, int index, string separator)
    {
        List<string> runs = new List<string>();
        int length = row ? width : height;
        int run = 0;
        for (int i = 0; i <= length; i++)
        {
            bool picture = i < length && (row ? IsPicture(i, index) : IsPicture(index, height - 1 - i));
            if (picture)
            {
                run++;
            }
            else if (run > 0)
            {
                runs.Add(run.ToString());
                run = 0;
            }
        }
        return runs.Count == 0 ? "0" : string.Join(separator, runs);
    }

    /// <summary>
    /// Keeps the clue texts (screen space) beside the board as the camera and board move.
    /// </summary>
    void PlaceClues()
    {
        Vector3 min = Camera.main.WorldToScreenPoint(viewMinObj.position);
        Vector3 max = Camera.main.WorldToScreenPoint(maxPos.position);
        float cellPx = (max.x - min.x) / width;
        for (int y = 0; y < height; y++)
        {
            rowClues[y].rectTransform.sizeDelta = new Vector2(clueDepth, cellPx);
            rowClues[y].transform.position = new Vector3(min.x - clueGap - clueDepth / 2f, min.y + (y + 0.5f) * cellPx, 0f);
        }
        for (int x = 0; x < width; x++)
        {
            colClues[x].rectTransform.sizeDelta = new Vector2(cellPx, clueDepth);
            colClues[x].transform.position = new Vector3(min.x + (x + 0.5f) * cellPx, max.y + clueGap + clueDepth / 2f, 0f);
        }
    }

    bool IsPicture(int x, int y)
    {
        return colorSet[x, y] != Color.white;
    }

    void Update()
    {
        PlaceClues();
        // The select buttons dim while the board, moved with the camera, lies under them.
        gameUImanager.BtnSetFadeFunc(viewMinObj.position.x, maxPos.position.x);
        if (gameEnd)
        {
            return;
        }

        if (padDir != DIRECTION.NONE)
        {
            padTime += Time.deltaTime;
            if (padTime >= padSpeed)
            {
                padTime -= padSpeed;
                StepCursor();
            }
        }

        // While a pad button is held, each cell the cursor reaches gets the fill mode once; the
        // first cell decides whether a check press clears X's or marks them.
        if (!padClickOn)
        {
            padClickX = -1;
        }
        else if (padClickX != cursorX || padClickY != cursorY)
        {
            if (padClickX < 0)
            {
                padClickErase = !fillMode && cellState[cursorX, cursorY] == CHECK;
            }
            padClickX = cursorX;
            padClickY = cursorY;
            Apply(cursorX, cursorY, cursorX, cursorY, padClickErase);
        }

        if (controllerType == CONTROLLERTYPE.PEN)
        {
            int x;
            int y;
            ScreenToCell(gameUImanager.penControllerSet.position, out x, out y);
            MoveCursor(x, y);
            if (penDragOn)
            {
                ExtendLine(x, y);
            }
        }
        else
        {
            BoardTouch();
        }
    }

    /// <summary>
    /// A press on a tile (not over UI) starts a line, dragging extends it, release applies it and a
    /// second finger cancels it until the press ends.
    /// </summary>
    void BoardTouch()
    {
        bool down = Input.GetMouseButton(0);
        bool pressStart = down && !wasDown;
        wasDown = down;
        int x;
        int y;
        if (pressStart && dragList == null)
        {
            if (ScreenToCell(Input.mousePosition, out x, out y) && !OverUI(Input.mousePosition))
            {
                touchOn = true;
                MoveCursor(x, y);
                StartLine(x, y);
            }
        }
        else if (down && touchOn)
        {
            if (Input.touchCount >= 2)
            {
                touchOn = false;
                ClearLine();
                return;
            }
            ScreenToCell(Input.mousePosition, out x, out y);
            ExtendLine(x, y);
        }
        else if (!down && touchOn)
        {
            touchOn = false;
            ApplyLine();
        }
    }

    /// <summary>
    /// The cell under a screen point, clamped to the board; false when the point is off the board.
    /// </summary>
    bool ScreenToCell(Vector3 screenPos, out int x, out int y)
    {
        Vector3 world = Camera.main.ScreenToWorldPoint(screenPos);
        Vector3 min = viewMinObj.position;
        Vector3 max = maxPos.position;
        x = Mathf.FloorToInt((world.x - min.x) / (max.x - min.x) * width);
        y = Mathf.FloorToInt((world.y - min.y) / (max.y - min.y) * height);
        bool inside = x >= 0 && x < width && y >= 0 && y < height;
        x = Mathf.Clamp(x, 0, width - 1);
        y = Mathf.Clamp(y, 0, height - 1);
        return inside;
    }

    bool OverUI(Vector3 screenPos)
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = screenPos;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        return results.Count > 0;
    }

    void StartLine(int x, int y)
    {
        ShowLine(false);
        dragList = null;
        lineX = x;
        lineY = y;
        ExtendLine(x, y);
    }

    /// <summary>
    /// Stretches the line to (x, y) along whichever axis moved more, and shows its tiles and count.
    /// </summary>
    void ExtendLine(int x, int y)
    {
        if (Mathf.Abs(x - lineX) >= Mathf.Abs(y - lineY))
        {
            y = lineY;
        }
        else
        {
            x = lineX;
        }
        if (dragList != null && x == lineEndX && y == lineEndY)
        {
            return;
        }
        lineEndX = x;
        lineEndY = y;
        ShowLine(false);
        dragList = new List<GameObject>();
        int dx = System.Math.Sign(lineEndX - lineX);
        int dy = System.Math.Sign(lineEndY - lineY);
        for (int i = 0; i <= Mathf.Abs(lineEndX - lineX) + Mathf.Abs(lineEndY - lineY); i++)
        {
            dragList.Add(tiles[lineX + dx * i, lineY + dy * i]);
        }
        ShowLine(true);
        gameUImanager.SelectNumViewOn(dragList.Count, Camera.main.WorldToScreenPoint(dragList[dragList.Count - 1].transform.position));
    }

    void ShowLine(bool on)
    {
        if (dragList == null)
        {
            return;
        }
        foreach (GameObject tile in dragList)
        {
            tile.GetComponent<SpriteRenderer>().color = on ? lineColor : Color.white;
        }
    }

    void ClearLine()
    {
        ShowLine(false);
        dragList = null;
        gameUImanager.SelectNumViewOn(0, Vector2.zero);
    }

    /// <summary>
    /// Applies the fill mode to the current line (check clears X's when it starts on one), then
    /// ends it.
    /// </summary>
    void ApplyLine()
    {
        if (dragList == null)
        {
            return;
        }
        ClearLine();
        Apply(lineX, lineY, lineEndX, lineEndY, !fillMode && cellState[lineX, lineY] == CHECK);
    }

    /// <summary>
    /// Fill fills picture cells; a fill on another cell marks it X, costs a life (when lives are
    /// counted) and stops the line there. Check marks empty cells X, or clears X's with erase.
    /// Then auto-X, and the success or fail check.
    /// </summary>
    void Apply(int x0, int y0, int x1, int y1, bool erase)
    {
        int dx = System.Math.Sign(x1 - x0);
        int dy = System.Math.Sign(y1 - y0);
        bool miss = false;
        for (int i = 0; i <= Mathf.Abs(x1 - x0) + Mathf.Abs(y1 - y0) && !miss; i++)
        {
            int x = x0 + dx * i;
            int y = y0 + dy * i;
            int state = cellState[x, y];
            if (fillMode && state == EMPTY)
            {
                miss = !IsPicture(x, y);
                SetCell(x, y, miss ? CHECK : FILL);
            }
            else if (!fillMode && erase && state == CHECK)
            {
                SetCell(x, y, EMPTY);
            }
            else if (!fillMode && !erase && state == EMPTY)
            {
                SetCell(x, y, CHECK);
            }
        }

        SoundManager sound = Singleton<SoundManager>.GetInstance;
        sound.playEFT(miss ? sound.eft_Game_TileTouch3 : fillMode ? sound.eft_Game_TileTouch1 : sound.eft_Game_TileTouch2);
        if (miss && lifeOn)
        {
            life--;
            gameUImanager.LifeAniPlay(life);
        }
        if (autoFillOn)
        {
            AutoCheck();
        }

        if (leftToFill == 0)
        {
            EndGame(true);
        }
        else if (lifeOn && life <= 0)
        {
            EndGame(false);
        }
    }

    void SetCell(int x, int y, int state)
    {
        cellState[x, y] = state;
        leftToFill -= state == FILL ? 1 : 0;
        tiles[x, y].GetComponent<SpriteRenderer>().sprite = state == FILL ? fillSpr : state == CHECK ? checkSpr : tileSpr;
    }

    /// <summary>
    /// A row or column whose picture cells are all filled gets X on its empty cells. Lines 0..height-1
    /// are the rows, the rest the columns.
    /// </summary>
    void AutoCheck()
    {
        for (int line = 0; line < height + width; line++)
        {
            bool row = line < height;
            int length = row ? width : height;
            bool done = true;
            for (int i = 0; i < length; i++)
            {
                int x = row ? i : line - height;
                int y = row ? line : i;
                done &= !IsPicture(x, y) || cellState[x, y] == FILL;
            }
            for (int i = 0; i < length && done; i++)
            {
                int x = row ? i : line - height;
                int y = row ? line : i;
                if (cellState[x, y] == EMPTY)
                {
                    SetCell(x, y, CHECK);
                }
            }
        }
    }

    /// <summary>
    /// Success records the clear (key, or key_N for a zone), drops the save and saves to the cloud;
    /// both show their panel and stop the board.
    /// </summary>
    void EndGame(bool success)
    {
        gameEnd = true;
        cursorObj.SetActive(false);
        PlayerPrefs.DeleteKey(saveKey);
        if (success)
        {
            PlayerPrefs.SetInt(clearKey, 1);
            PlayerPrefs.Save();
            Singleton<GPGSMng>.GetInstance.SaveToCloud();
            gameUImanager.SuccessPanelOn();
        }
        else
        {
            PlayerPrefs.Save();
            gameUImanager.FailPanelOn();
        }
    }

    /// <summary>
    /// Back button and the panels' buttons: an unfinished board with marks is saved as one digit
    /// per cell (0 empty, 1 filled, 2 X), a finished or untouched one leaves no save.
    /// </summary>
    public void GoList()
    {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        char[] cells = new char[width * height];
        bool marked = false;
        for (int i = 0; i < cells.Length; i++)
        {
            int state = cellState[i % width, i / width];
            cells[i] = (char)('0' + state);
            marked |= state != EMPTY;
        }
        if (marked && !gameEnd)
        {
            PlayerPrefs.SetString(saveKey, new string(cells));
        }
        else
        {
            PlayerPrefs.DeleteKey(saveKey);
        }
        PlayerPrefs.Save();
        SceneManager.LoadScene("List");
    }

    void LoadBoard()
    {
        string cells = PlayerPrefs.GetString(saveKey);
        if (cells.Length != width * height)
        {
            return;
        }
        for (int i = 0; i < cells.Length; i++)
        {
            SetCell(i % width, i / width, cells[i] - '0');
        }
    }

    void MoveCursor(int x, int y)
    {
        cursorX = Mathf.Clamp(x, 0, width - 1);
        cursorY = Mathf.Clamp(y, 0, height - 1);
        cursorObj.transform.localPosition = CellPos(cursorX, cursorY);
    }

    void StepCursor()
    {
        int x = cursorX + (padDir == DIRECTION.RIGHT ? 1 : padDir == DIRECTION.LEFT ? -1 : 0);
        int y = cursorY + (padDir == DIRECTION.UP ? 1 : padDir == DIRECTION.DOWN ? -1 : 0);
        MoveCursor(x, y);
        if (padDragOn)
        {
            ExtendLine(cursorX, cursorY);
        }
    }

    /// <summary>
    /// 0 board touch, 1 pad, 2 pen; any line in progress is dropped.
    /// </summary>
    public void SelectControllerType(int mode)
    {
        controllerType = (CONTROLLERTYPE)mode;
        touchOn = false;
        penDragOn = false;
        padDragOn = false;
        padDir = DIRECTION.NONE;
        ClearLine();
        if (controllerType == CONTROLLERTYPE.PEN)
        {
            gameUImanager.penControllerSet.position = Camera.main.WorldToScreenPoint(tiles[cursorX, cursorY].transform.position);
        }
    }

    /// <summary>
    /// Seconds per cursor step while a pad direction is held.
    /// </summary>
    public void PadSpeedControl(float speed)
    {
        padSpeed = speed;
    }

    /// <summary>
    /// Steps the cursor on the next frame, then every padSpeed seconds until StopPadMove; a second
    /// call in the same frame (a touch enters the arrow and presses it) adds no step.
    /// </summary>
    public void StartPadMove(DIRECTION dir)
    {
        if (gameEnd)
        {
            return;
        }
        padDir = dir;
        padTime = padSpeed;
    }

    public void StopPadMove()
    {
        padDir = DIRECTION.NONE;
    }

    /// <summary>
    /// true fills, false checks (marks X).
    /// </summary>
    public void ChangeFillMode(bool fillMode)
    {
        this.fillMode = fillMode;
    }

    /// <summary>
    /// First press starts a line at the cursor, the next applies it.
    /// </summary>
    public void UsePadDrag()
    {
        if (gameEnd)
        {
            return;
        }
        padDragOn = !padDragOn;
        gameUImanager.padDragObj.sprite = padDragOn ? gameUImanager.padDragOnSpr : gameUImanager.padDragOffSpr;
        if (padDragOn)
        {
            StartLine(cursorX, cursorY);
        }
        else
        {
            ApplyLine();
        }
    }

    /// <summary>
    /// Applies the pending line, whichever control drew it, and ends it.
    /// </summary>
    public void TouchEnd()
    {
        touchOn = false;
        penDragOn = false;
        if (padDragOn)
        {
            padDragOn = false;
            gameUImanager.padDragObj.sprite = gameUImanager.padDragOffSpr;
        }
        ApplyLine();
    }

    /// <summary>
    /// First press starts a line at the tile under the pen, the next applies it.
    /// </summary>
    public void UsePenDrag()
    {
        if (gameEnd)
        {
            return;
        }
        penDragOn = !penDragOn;
        if (penDragOn)
        {
            StartLine(cursorX, cursorY);
        }
        else
        {
            ApplyLine();
        }
    }

    /// <summary>
    /// Whether mistakes cost lives (and running out fails the stage).
    /// </summary>
    public void hpBarOnMode(bool on)
    {
        lifeOn = on;
    }

    /// <summary>
    /// Whether finished rows and columns get X on their other cells.
    /// </summary>
    public void AutoFillClossMode(bool on)
    {
        autoFillOn = on;
    }
}
