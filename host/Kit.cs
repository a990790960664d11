using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers every scene builder uses: UI and world objects, buttons, placeholders for
/// references no job reads, the persistent TotalManager object and the coin counter with its shop.
/// </summary>
public static class Kit
{
    /// <summary>
    /// A UI object (RectTransform) under parent; null parent makes it a root.
    /// </summary>
    public static GameObject Ui(string name, Transform parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    /// <summary>
    /// A world object (plain Transform) under parent.
    /// </summary>
    public static GameObject World(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    public static Image Img(string name, Transform parent)
    {
        return Ui(name, parent).AddComponent<Image>();
    }

    public static Text Txt(string name, Transform parent)
    {
        return Ui(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// A button with an Image; onClick may be null when the script adds its own listener.
    /// </summary>
    public static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        Image img = Img(name, parent);
        Button btn = img.gameObject.AddComponent<Button>();
        if (onClick != null)
        {
            btn.onClick.AddListener(onClick);
        }
        return btn;
    }

    /// <summary>
    /// Sets a UI object's anchored position and size; returns the object.
    /// </summary>
    public static GameObject Place(GameObject go, float x, float y, float w = 100, float h = 100)
    {
        RectTransform rt = go.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(x, y);
        rt.sizeDelta = new Vector2(w, h);
        return go;
    }

    /// <summary>
    /// A root UI object covering the screen, centred on it.
    /// </summary>
    public static Transform Canvas(string name)
    {
        GameObject go = Ui(name, null);
        go.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        return go.transform;
    }

    /// <summary>
    /// An orthographic camera for scenes that use Camera.main.
    /// </summary>
    public static Camera Camera()
    {
        GameObject go = World("Main Camera", null);
        go.transform.position = new Vector3(0, 0, -10);
        return go.AddComponent<Camera>();
    }

    /// <summary>
    /// The scene's EventSystem, which turns input into pointer events.
    /// </summary>
    public static UnityEngine.EventSystems.EventSystem EventSystem()
    {
        return World("EventSystem", null).AddComponent<UnityEngine.EventSystems.EventSystem>();
    }

    /// <summary>
    /// An inactive holder for prefab templates: the templates stay active themselves, so their
    /// copies are active wherever the scripts put them, but the originals never run or show.
    /// </summary>
    public static Transform Templates(Transform parent)
    {
        GameObject go = Ui("templates", parent);
        go.SetActive(false);
        return go.transform;
    }

    /// <summary>
    /// Fills each public field still null: sprites and clips with blanks named after the field,
    /// sized Sprite/AudioClip/GameObject/Component arrays element by element, null arrays with
    /// empty ones, GameObject and engine-component fields with a new child named after the field.
    /// Fields of the game's own script types are left to the builder.
    /// </summary>
    public static void Fill(Component c)
    {
        bool ui = c.GetComponent<RectTransform>() != null;
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.DeclaringType.Assembly == typeof(Component).Assembly || f.IsInitOnly)
            {
                continue;
            }
            object value = f.GetValue(c);
            Type type = f.FieldType;
            if (type.IsArray && type.GetArrayRank() == 1 && IsFillable(type.GetElementType()))
            {
                Array arr = value as Array;
                if (arr == null)
                {
                    f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
                    continue;
                }
                for (int i = 0; i < arr.Length; i++)
                {
                    if (!(arr.GetValue(i) is UnityEngine.Object o && o))
                    {
                        arr.SetValue(Make(type.GetElementType(), f.Name + i, c.transform, ui), i);
                    }
                }
            }
            else if (IsFillable(type) && !(value is UnityEngine.Object o && o))
            {
                f.SetValue(c, Make(type, f.Name, c.transform, ui));
            }
        }
    }

    static bool IsFillable(Type t)
    {
        return t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(GameObject)
            || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.Assembly == typeof(Component).Assembly);
    }

    static object Make(Type t, string name, Transform parent, bool ui)
    {
        if (t == typeof(Sprite))
        {
            return Blank(name);
        }
        if (t == typeof(AudioClip))
        {
            return AudioClip.Create(name, 1, 1, 44100, false);
        }
        bool uiChild = ui || t == typeof(RectTransform) || (t.Namespace ?? "").StartsWith("UnityEngine.UI");
        GameObject go = uiChild ? Ui(name, parent) : World(name, parent);
        if (t == typeof(GameObject))
        {
            return go;
        }
        if (typeof(Transform).IsAssignableFrom(t))
        {
            return go.transform;
        }
        if (typeof(Selectable).IsAssignableFrom(t) && go.GetComponent<Image>() == null)
        {
            go.AddComponent<Image>();
        }
        return go.AddComponent(t);
    }

    /// <summary>
    /// A blank 1x1 sprite with the given name.
    /// </summary>
    public static Sprite Blank(string name)
    {
        Sprite spr = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f), 1f);
        spr.name = name;
        return spr;
    }

    /// <summary>
    /// The persistent object with DataBase, SoundManager, GPGSMng and Purchaser. It is named
    /// TotalManagerObj: DontDestroyObj renames the first copy to TotalManager and destroys later
    /// ones. The coin flight and purchase celebration prefabs sit inactive beneath it.
    /// </summary>
    public static GameObject TotalManager()
    {
        GameObject go = World("TotalManagerObj", null);
        go.AddComponent<DontDestroyObj>();
        DataBase dataBase = go.AddComponent<DataBase>();
        dataBase.normalMapAtlas = Resources.Load<Texture2D>("normalMapAtlas");
        dataBase.bigMapAtlas = Resources.Load<Texture2D>("bigMapAtlas");
        Fill(go.AddComponent<SoundManager>());
        GPGSMng gpgs = go.AddComponent<GPGSMng>();
        Purchaser purchaser = go.AddComponent<Purchaser>();

        Transform templates = Templates(go.transform);
        Image coin = Img("coinAnimationObj", templates);
        coin.gameObject.AddComponent<CoinAnimation>();
        coin.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        gpgs.coinAnimationObj = coin.gameObject;

        Image eventImg = Img("inAppEventAniObj", templates);
        InAppEventAni eventAni = eventImg.gameObject.AddComponent<InAppEventAni>();
        eventAni.humanAniImg = Img("humanAniImg", eventImg.transform);
        eventAni.Get40CoinObj = Img("Get40CoinObj", eventImg.transform).gameObject;
        eventAni.Get120CoinObj = Img("Get120CoinObj", eventImg.transform).gameObject;
        eventAni.Get350CoinObj = Img("Get350CoinObj", eventImg.transform).gameObject;
        eventAni.targetPos = eventImg.rectTransform;
        for (int i = 0; i < eventAni.humanAniSprSet.Length; i++)
        {
            eventAni.humanAniSprSet[i] = Blank("humanAniSpr" + i);
        }
        purchaser.inAppEventAniObj = eventImg.gameObject;
        return go;
    }

    /// <summary>
    /// The coin counter (four digits, shop button, +N effects) and the InAppShop panel, inactive.
    /// </summary>
    public static CoinView CoinView(Transform parent)
    {
        GameObject go = Place(Ui("coinView", parent), -700, 480, 300, 80);
        CoinView view = go.AddComponent<CoinView>();
        view.num = new Sprite[10];
        Image[] digits = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            digits[i] = Img(new[] { "num1000Img", "num100Img", "num10Img", "num1Img" }[i], go.transform);
            Place(digits[i].gameObject, -60 + 40 * i, 0, 40, 60);
        }
        view.num1000Img = digits[0];
        view.num100Img = digits[1];
        view.num10Img = digits[2];
        view.num1Img = digits[3];
        view.num1000Rect = digits[0].rectTransform;
        view.num100Rect = digits[1].rectTransform;
        view.num10Rect = digits[2].rectTransform;
        view.num1Rect = digits[3].rectTransform;
        view.coinPos = Place(Ui("coinPos", go.transform), -110, 0).GetComponent<RectTransform>();
        view.inAppShopOnBtn = Btn("inAppShopOnBtn", go.transform, null);
        Place(view.inAppShopOnBtn.gameObject, 110, 0, 60, 60);
        view.plus5Obj = PlusObj("plus5Obj", go.transform);
        view.plus40Obj = PlusObj("plus40Obj", go.transform);
        view.plus120Obj = PlusObj("plus120Obj", go.transform);
        view.plus350Obj = PlusObj("plus350Obj", go.transform);
        view.inAppShop = Shop(parent);
        Fill(view);
        return view;
    }

    static RectTransform Rt(Component c)
    {
        return c.GetComponent<RectTransform>();
    }

    static GameObject PlusObj(string name, Transform parent)
    {
        GameObject go = Ui(name, parent);
        Img("plusImg", go.transform);
        Img("numberImg", go.transform);
        go.SetActive(false);
        return go;
    }

    static GameObject Shop(Transform parent)
    {
        GameObject go = Place(Ui("inAppShop", parent), 0, 0, 1920, 1080);
        InAppShop shop = go.AddComponent<InAppShop>();
        shop.shopBgImg = Place(Img("shopBgImg", go.transform).gameObject, 0, 0, 800, 900).GetComponent<RectTransform>();
        Button coin40 = Btn("coin40Btn", shop.shopBgImg, shop.Coin40Get);
        Button coin120 = Btn("coin120Btn", shop.shopBgImg, shop.Coin120Get);
        Button coin350 = Btn("coin350Btn", shop.shopBgImg, shop.Coin350Get);
        Button adBtn = Btn("rewardAdBtn", shop.shopBgImg, shop.RewardAdOn);
        Place(Btn("shopCloseBtn", shop.shopBgImg, shop.ClosePanel).gameObject, 350, 400, 80, 80);
        Place(coin40.gameObject, 0, 250, 600, 150);
        Place(coin120.gameObject, 0, 80, 600, 150);
        Place(coin350.gameObject, 0, -90, 600, 150);
        Place(adBtn.gameObject, 0, -260, 600, 150);
        shop.myObj = new[] { Rt(coin40), Rt(coin120), Rt(coin350), Rt(adBtn) };

        TimeCount timer = adBtn.gameObject.AddComponent<TimeCount>();
        timer.btnImg = adBtn.GetComponent<Image>();
        timer.adCountTimer = Ui("adCountTimer", adBtn.transform);
        timer.minutes10Img = Img("minutes10Img", timer.adCountTimer.transform);
        timer.minites1Img = Img("minites1Img", timer.adCountTimer.transform);
        timer.seconds10Img = Img("seconds10Img", timer.adCountTimer.transform);
        timer.seconds1Img = Img("seconds1Img", timer.adCountTimer.transform);
        for (int i = 0; i < 4; i++)
        {
            Place(timer.adCountTimer.transform.GetChild(i).gameObject, -90 + 60 * i, 0, 40, 60);
        }
        timer.bgImg = Img("adBgImg", adBtn.transform);
        timer.bgImg.raycastTarget = false;
        Fill(timer);
        go.SetActive(false);
        return go;
    }
}
