/*
 * Holds game-wide state and converts saved progress to and from a single string. On Start it sets
 * frame and sleep options, builds mapData from an XML resource, then one frame later starts the
 * Google Play Games and AdMob services. GameDataToString gathers progress flags and counters from
 * PlayerPrefs, using the keys of mapData, and DataBoxing writes them as "key,value|" pairs.
 * StringToGameData reads that format back into PlayerPrefs. Other scripts reach the instance
 * through Singleton<DataBase>.GetInstance; CoinView registers itself here and popups register
 * their close handler here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class DataBase : Singleton<DataBase>
{
    public enum MAPLIST : int
    {
        ISLAND = 1,
        JUNGLE = 2,
        SOUTHPOLE = 3
    }

    /// <summary>
    /// Signature of the close handler held in pupUpDelegate.
    /// </summary>
    public delegate void popupOnDelegate();

    /// <summary>
    /// One map entry from the XML: its localized names, size and position in the atlas, and for big
    /// maps a division size and a list of numbers.
    /// </summary>
    public class MapData
    {
        public bool bigMap;
        public string name;
        public string name_kr;
        public string name_ja;
        public int width;
        public int height;
        public int xPos;
        public int yPos;
        public int size;
        /// <summary>
        /// The constructor replaces this with its argument, which is null for normal maps.
        /// </summary>
        public List<int> completeDivision = new List<int>();

        public MapData(bool _bigMap, string _name, string _name_kr, string _name_ja, int _width, int _height, int _xPos, int _yPos, int _size, List<int> division)
        {
            bigMap = _bigMap;
            name = _name;
            name_kr = _name_kr;
            name_ja = _name_ja;
            width = _width;
            height = _height;
            xPos = _xPos;
            yPos = _yPos;
            size = _size;
            completeDivision = division;
        }
    }

    public const int normalMapUnlockCoin = 1;
    public const int bigMapUnlockCoin = 5;
    public const int startCoin = 15;
    public const int adActiveTime = 3;
    /// <summary>
    /// The four reward amounts also serve as the values CoinView.PlusCoinAni and InAppEventAni
    /// match to pick which "+coin" animation to show.
    /// </summary>
    public const int adViewCoin = 5;
    public const int addCoin1 = 40;
    public const int addCoin2 = 120;
    public const int addCoin3 = 350;
    public const int firstRatePopupOnNum = 10;
    public const int secondRatePopupOnNum = 150;

    private string data;
    /// <summary>
    /// Key/value pairs in transit between PlayerPrefs and the serialized string; each conversion
    /// rebuilds it.
    /// </summary>
    private Dictionary<string, int> parseData;
    public Dictionary<string, MapData> mapData;
    public MapData curStageData;

    public MAPLIST curMap = MAPLIST.ISLAND;
    public int curChapter = 1;
    public string curStage = "1001";

    public bool stagePanelOn = false;
    public string[] curChapterNormalKeyArr = null;
    public string curChapterBigmapKey = null;
    public int bigMapZoneNum = 0;

    public Texture2D normalMapAtlas = null;
    public Texture2D bigMapAtlas = null;

    public CoinView coinView;
    public GameObject curUiObj;
    public bool mainTutorialOn = true;
    public bool listFadeInEffectOn = false;

    /// <summary>
    /// An open popup such as InAppShop sets this to its close method and clears it when it closes.
    /// </summary>
    public popupOnDelegate pupUpDelegate = null;

    /// <summary>
    /// Bounds of the "{list}_Ch{chapter}", "{list}_Clr" and "{list}_Start" keys exported by
    /// GameDataToString: lists 1 to 3 and chapters 1 to 10.
    /// </summary>
    private static int maxList = 3;
    private static int maxChapter = 10;

    IEnumerator Start()
    {
        PlayerPrefs.SetInt("ReturnMain", 0);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // With vSync off, targetFrameRate 60 sets the frame rate instead of the display refresh.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;

        XmlMapFileLoad();
        // The services start one frame after the map data is built; initialization comes before
        // login and AdMob.
        yield return null;
        GPGSMng.GetInstance.InitializeGPGS();
        GPGSMng.GetInstance.LoginGPGS();
        GPGSMng.GetInstance.AdmobStart();
    }

    void XmlMapFileLoad()
    {
        string name;
        string name_kr;
        string name_ja;
        int xSize = 0;
        int ySize = 0;
        int xPos = 0;
        int yPos = 0;
        int size = 0;
        List<int> divi = new List<int>();

        mapData = null;
        mapData = new Dictionary<string, MapData>();

        TextAsset txt_file = Resources.Load("Xml/imgInfo", typeof(TextAsset)) as TextAsset;
        XmlDocument xmlDoc = new XmlDocument();
        // A null resolver keeps the parser from fetching any external resources the document
        // refers to.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(txt_file.ToString());
        XmlElement infoDir = xmlDoc["data"];
        // Each <img_atlas> is handled by its atlasCode attribute: code "2" holds normal maps, "3"
        // holds big maps, and any other code is skipped.
        XmlNodeList imgList = infoDir.GetElementsByTagName("img_atlas");

        for(int atlas = 0; atlas < imgList.Count; atlas++)
        {
            XmlNode atlasList = imgList[atlas];
            string atlasData = atlasList.Attributes["atlasCode"].Value.ToString();
            if (atlasData == "2")
            {
                XmlNodeList chapterList = atlasList.ChildNodes;

                for (int i = 0; i < chapterList.Count; i++)
                {
                    XmlNode imgFile = chapterList[i];

                    // Only <img> children are read here, so other nodes between them are skipped.
                    if(imgFile.LocalName == "img")
                    {
                        string key = imgFile.Attributes["key"].Value.ToString();

                        // French, German and Spanish systems get their own name attribute; every
                        // other language uses "name". The Korean and Japanese names are stored
                        // separately for every map.
                        if(Application.systemLanguage == SystemLanguage.French)
                        {
                            name = imgFile.Attributes["name_fr"].Value.ToString();
                        }
                        else if(Application.systemLanguage == SystemLanguage.German)
                        {
                            name = imgFile.Attributes["name_de"].Value.ToString();
                        }
                        else if (Application.systemLanguage == SystemLanguage.Spanish)
                        {
                            name = imgFile.Attributes["name_es"].Value.ToString();
                        }
                        else
                        {
                            name = imgFile.Attributes["name"].Value.ToString();
                        }

                        name_kr = imgFile.Attributes["name_kr"].Value.ToString();
                        name_ja = imgFile.Attributes["name_ja"].Value.ToString();
                        xSize = int.Parse(imgFile.Attributes["w"].Value.ToString());
                        ySize = int.Parse(imgFile.Attributes["h"].Value.ToString());
                        xPos = int.Parse(imgFile.Attributes["x"].Value.ToString());
                        yPos = int.Parse(imgFile.Attributes["y"].Value.ToString());
                        size = 0;
                        // Dictionary.Add throws on a repeated key, so keys must be unique across
                        // all atlases.
                        mapData.Add(key, new MapData(false, name, name_kr, name_ja, xSize, ySize, xPos, yPos, size, null));
                    }
                }
            }
            else if(atlasData == "3")
            {
                XmlNodeList chapterList = atlasList.ChildNodes;

                for (int i = 0; i < chapterList.Count; i++)
                {
                    XmlNode imgFile = chapterList[i];
                    // Unlike code "2", every child node here is read as a map entry.
                    string key = imgFile.Attributes["key"].Value.ToString();

                    if (Application.systemLanguage == SystemLanguage.French)
                    {
                        name = imgFile.Attributes["name_fr"].Value.ToString();
                    }
                    else if (Application.systemLanguage == SystemLanguage.German)
                    {
                        name = imgFile.Attributes["name_de"].Value.ToString();
                    }
                    else if (Application.systemLanguage == SystemLanguage.Spanish)
                    {
                        name = imgFile.Attributes["name_es"].Value.ToString();
                    }
                    else
                    {
                        name = imgFile.Attributes["name"].Value.ToString();
                    }

                    name_kr = imgFile.Attributes["name_kr"].Value.ToString();
                    name_ja = imgFile.Attributes["name_ja"].Value.ToString();
                    xSize = int.Parse(imgFile.Attributes["w"].Value.ToString());
                    ySize = int.Parse(imgFile.Attributes["h"].Value.ToString());
                    xPos = int.Parse(imgFile.Attributes["x"].Value.ToString());
                    yPos = int.Parse(imgFile.Attributes["y"].Value.ToString());
                    size = int.Parse(imgFile.Attributes["size"].Value.ToString());
                    string division = imgFile.Attributes["completeDivision"].Value.ToString();
                    string saveDivisionNum = null;
                    int addNumber = 0;
                    divi = new List<int>();
                    // Splits the comma-separated completeDivision text: digits accumulate until a
                    // comma, and the last character flushes the final number. For example,
                    // "3,7,12" yields [3, 7, 12].
                    for(int saveNum = 0; saveNum < division.Length; saveNum ++)
                    {
                        if (division[saveNum] != ',')
                        {
                            saveDivisionNum += division[saveNum];
                        }
                        else
                        {
                            addNumber = int.Parse(saveDivisionNum);
                            divi.Add(addNumber);
                            saveDivisionNum = null;
                        }

                        if(saveNum == division.Length - 1)
                        {
                            addNumber = int.Parse(saveDivisionNum);
                            divi.Add(addNumber);
                            saveDivisionNum = null;
                        }
                    }

                    mapData.Add(key, new MapData(true, name, name_kr, name_ja, xSize, ySize, xPos, yPos, size, divi));
                }
            }
        }
    }

    public void StringToGameData(string _data)
    {
        // Expected format is "key,value|key,value|"; for example, "Coin,15|1_Clr,2|" stores
        // Coin=15 and 1_Clr=2.
        data = _data;
        if (data == null)
        {
            Debug.Log("data is Empty");
            return;
        }

        bool bitState = false;
        string strKey = null;
        string strValue = null;

        parseData = null;
        parseData = new Dictionary<string, int>();

        for (int i = 0; i < data.Length; i++)
        {
            // Characters before the first comma build the key and the rest build the value; a pair
            // is stored only when its '|' is reached.
            if (data[i] != '|')
            {
                if (data[i] == ',')
                {
                    bitState = true;
                }
                else if (bitState == false)
                {
                    strKey += data[i];
                }
                else
                {
                    strValue += data[i];
                }
            }
            else
            {
                int relValue = int.Parse(strValue);
                // A repeated key throws, because Add rejects duplicates.
                parseData.Add(strKey, relValue);
                bitState = false;
                strKey = null;
                strValue = null;
                continue;
            }
        }

        // The Keys and Values of one dictionary enumerate in matching order, so index i pairs each
        // key with its value.
        string[] dataKeyList = new string[parseData.Count];
        int[] dataValueList = new int[parseData.Count];
        parseData.Keys.CopyTo(dataKeyList, 0);
        parseData.Values.CopyTo(dataValueList, 0);

        for (int i = 0; i < parseData.Count; i++)
        {
            PlayerPrefs.SetInt(dataKeyList[i], dataValueList[i]);
        }

        // Save writes the imported values to disk at once.
        PlayerPrefs.Save();
    }

    public void DataReset()
    {
        // Removes every saved key, not only the ones this class exports.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Builds the export from PlayerPrefs. Map-related flags are written as 1 whatever value is
    /// stored, while chapter, clear, start and coin entries keep their stored values.
    /// </summary>
    public string GameDataToString()
    {
        parseData = null;
        parseData = new Dictionary<string, int>();
        data = null;

        string[] dataKeyList = new string[mapData.Count];
        MapData[] dataKeyData = new MapData[mapData.Count];
        mapData.Keys.CopyTo(dataKeyList, 0);
        mapData.Values.CopyTo(dataKeyData, 0);

        for (int i = 0; i < mapData.Count; i++)
        {
            if (!dataKeyData[i].bigMap)
            {
                if (PlayerPrefs.HasKey(dataKeyList[i]))
                {
                    parseData.Add(dataKeyList[i], 1);
                }
                if (PlayerPrefs.HasKey(dataKeyList[i] + "_Unlock"))
                {
                    parseData.Add(dataKeyList[i] + "_Unlock", 1);
                }

            }
            else
            {
                if (PlayerPrefs.HasKey(dataKeyList[i]))
                {
                    parseData.Add(dataKeyList[i], 1);
                }

                if (PlayerPrefs.HasKey(dataKeyList[i] + "_Unlock"))
                {
                    parseData.Add(dataKeyList[i] + "_Unlock", 1);
                }

                // Number of divisions of a big map, using integer division; for example, width 4,
                // height 6 and size 3 give 8, so keys "key_1" through "key_8" are checked.
                int devArea = dataKeyData[i].height * dataKeyData[i].width / dataKeyData[i].size;

                for(int j = 1; j <= devArea; j ++)
                {
                    string devKey = dataKeyList[i] + "_" + j.ToString();
                    if (PlayerPrefs.HasKey(devKey))
                    {
                        parseData.Add(devKey, 1);
                    }
                }
            }
        }

        for(int i = 1; i <= maxList; i ++)
        {
            for (int j = 1; j <= maxChapter; j ++)
            {
                string myKey = i.ToString() + "_Ch" + j.ToString();
                if (PlayerPrefs.HasKey(myKey))
                {
                    parseData.Add(myKey, PlayerPrefs.GetInt(myKey));    
                }
            }
        }

        for(int i = 0; i < maxList; i ++)
        {
            int myNum = i + 1;

            string myKey = myNum.ToString() + "_Clr";
            if (PlayerPrefs.HasKey(myKey))
            {
                parseData.Add(myKey, PlayerPrefs.GetInt(myKey));
            }

            myKey = myNum.ToString() + "_Start";
            if (PlayerPrefs.HasKey(myKey))
            {
                parseData.Add(myKey, PlayerPrefs.GetInt(myKey));
            }
        }

        // Coin is always exported; GetInt gives 0 when no coin value is stored.
        parseData.Add("Coin", PlayerPrefs.GetInt("Coin"));

        if(PlayerPrefs.HasKey("AdOff"))
        {
            parseData.Add("AdOff", 1);
        }

        DataBoxing();

        return data;
    }

    void DataBoxing()
    {
        // Concatenating onto null starts from an empty string, so the first pair begins the text.
        data = null;
        string[] dataKeyList = new string[parseData.Count];
        int[] dataValueList = new int[parseData.Count];
        string parseKey = null;

        parseData.Keys.CopyTo(dataKeyList, 0);
        parseData.Values.CopyTo(dataValueList, 0);

        for (int i = 0; i < parseData.Count; i++)
        {
            // Each entry becomes "key,value|", the format StringToGameData parses.
            parseKey = dataValueList[i].ToString();
            data += dataKeyList[i] + "," + parseKey + "|";
        }
    }
}
