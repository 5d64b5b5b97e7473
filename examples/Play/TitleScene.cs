// The title scene ("Main") as the editor would lay it out, built in code with blank art: the host's part of Unity.
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class TitleScene
{
    /// <summary>
    /// Creates the title screen's objects and wires Mainmanager's fields and button listeners to
    /// them. The host calls it from the Main scene loader and later reveals the logo and buttons
    /// itself. The Mainmanager object stays inactive until the end, so its Awake runs with every
    /// field already assigned.
    /// </summary>
    public static Mainmanager Build(bool display = false)
    {
        new GameObject("EventSystem", typeof(EventSystem));
        // Created only when no instance exists yet, so a later build does not make a second one.
        // The host reads StartManager.Instance.stage and charmanager.Instance.charcount when it
        // builds Ingame.
        if (StartManager.Instance == null) new GameObject("StartManager", typeof(StartManager));
        if (charmanager.Instance == null) new GameObject("charmanager", typeof(charmanager));
        Transform canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster)).transform;
        // The MainCamera tag is what Camera.main looks up.
        var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };

        // The sound manager carries its own AudioSource, and the BGM source hangs under it as a
        // child.
        var sound = new GameObject("SoundManager", typeof(AudioSource)).AddComponent<SoundManager>();
        sound.bgmSource = new GameObject("BGM", typeof(AudioSource)).GetComponent<AudioSource>();
        sound.bgmSource.transform.SetParent(sound.transform);

        // The pause menu is built first so that its Awake sets the locale before the title reads it.
        GameObject escObj = Obj("EscManager", canvas, false);
        var esc = escObj.AddComponent<EscManager>();
        // The language label sits directly on the canvas and starts empty.
        esc.localtext = Txt("Language", canvas, "");
        esc.Escui = Obj("Escui", canvas, false);
        esc.setting = Obj("Setting", canvas, false);
        esc.joural = Obj("Journal", canvas, false);
        // WindowCheck is left active under the inactive Setting panel, so it shows whenever
        // Setting is opened.
        esc.wincheck = Obj("WindowCheck", esc.setting.transform);
        esc.skipbtn = Obj("EscSkip", canvas, false);
        // Settings calls no EscManager method; it only opens the Setting panel, as Options does on
        // the title.
        Btn("Settings", esc.Escui.transform, () => esc.setting.SetActive(true));
        Btn("Window", esc.setting.transform, esc.windowmode);
        Btn("LanguagePlus", esc.setting.transform, esc.localChange_Plus);
        Btn("LanguageMinus", esc.setting.transform, esc.localChange_Minus);
        Btn("Exit", esc.Escui.transform, esc.BtnExit);
        // All of esc's fields are set before this, so its Awake finds them in place.
        escObj.SetActive(true);

        // Inactive until Build is done; every field below must be set before it is switched on.
        var main = Obj("Mainmanager", canvas, false).AddComponent<Mainmanager>();
        main.display = display;
        main.EscManager_ = esc;
        main.sound = sound;
        main.cursorTexture = new Texture2D();
        main.lunaui = new Sprite();
        main.solarui = new Sprite();

        // Black starts active and covers the screen. The host's delayed call hides it and shows
        // logo, buttons and music, but only if Black is still active.
        main.Black = Img("Black", canvas).gameObject;
        main.logo = Img("Logo", canvas).gameObject;
        main.logo.SetActive(false);
        main.btn = Obj("Buttons", canvas, false);
        main.bgm = new GameObject("TitleBGM", typeof(AudioSource));
        main.bgm.GetComponent<AudioSource>().clip = new AudioClip();
        var ambience = new GameObject("TitleAmbience", typeof(AudioSource));
        ambience.GetComponent<AudioSource>().clip = new AudioClip();
        // Parented under TitleBGM, so deactivating bgm also silences the ambience.
        ambience.transform.SetParent(main.bgm.transform);
        Btn("Start", main.btn.transform, main.startbtn);
        Btn("StoryReplay", main.btn.transform, main.storyReplay);
        // BossRush only opens the stage picker; the stage itself is chosen with its Stage buttons.
        Btn("BossRush", main.btn.transform, () => main.weaponselectui.SetActive(true));
        Btn("Options", main.btn.transform, () => esc.setting.SetActive(true));
        Btn("Quit", main.btn.transform, esc.BtnExit);
        // EventMode stays hidden; Mainmanager keeps it in eventbtn to show it.
        main.eventbtn = Btn("EventMode", main.btn.transform, main.eventmodOn).gameObject;
        main.eventbtn.SetActive(false);
        main.tutostartobj = Obj("TutorialPrompt", canvas, false);
        main.powerupui = Obj("PowerUp", canvas, false);
        main.modselectui = Obj("ModeSelect", canvas, false);

        // the opening story: five panels, each an image and a text, clicked through
        main.storyui = Story("Story", canvas, main.story);
        main.skipbtn = Btn("StorySkip", canvas, main.skipstory).gameObject;
        main.skipbtn.SetActive(false);
        main.white = Img("White", canvas, Color.clear);
        main.white.gameObject.SetActive(false);
        // The replay copy advances with storyReplay, the same method the StoryReplay title button
        // calls.
        main.storyui_R = Story("StoryR", canvas, main.storyReplay);
        main.skipbtn_R = Btn("StorySkipR", canvas, main.skipstory_R).gameObject;
        main.skipbtn_R.SetActive(false);
        main.white_R = Img("WhiteR", canvas, Color.clear);
        main.white_R.gameObject.SetActive(false);

        // character select: two cards and the button that goes on
        main.charui = Obj("CharSelect", canvas, false);
        main.selectbtn = Btn("CharNext", main.charui.transform, main.weaponuion);
        // CharNext starts locked and is handed to both cards as nextbtn.
        main.selectbtn.interactable = false;
        thisSelectChar luna = Card("Luna", main.charui.transform, true, main.selectbtn);
        thisSelectChar solar = Card("Solar", main.charui.transform, false, main.selectbtn);
        luna.otherchar = solar;
        solar.otherchar = luna;
        // the pick first, then the card's lock, which may take the go button back
        luna.GetComponent<Button>().onClick.AddListener(() => main.selectChar(0));
        solar.GetComponent<Button>().onClick.AddListener(() => main.selectChar(1));
        luna.GetComponent<Button>().onClick.AddListener(luna.btn);
        solar.GetComponent<Button>().onClick.AddListener(solar.btn);
        main.lunagrey = Obj("LunaGrey", main.charui.transform, false);
        main.solargrey = Obj("SolarGrey", main.charui.transform, false);
        main.lunaeff = Obj("LunaEff", main.charui.transform, false);
        main.solareff = Obj("SolarEff", main.charui.transform, false);

        // boss rush: ten stage buttons (child 3 marks the chosen one) and the go button
        main.weaponselectui = Obj("BossRushSelect", canvas, false);
        main.weaponbtn = Obj("Stages", main.weaponselectui.transform);
        for (int i = 0; i < 10; i++)
        {
            // A per-iteration copy, so each lambda captures its own index 0 to 9; capturing i
            // itself would hand every button 10.
            int stage = i;
            Button b = Btn("Stage" + i, main.weaponbtn.transform, () => main.bossrush(stage));
            b.interactable = false;
            // The three art images are children 0 to 2, so the Marker added next is child 3.
            for (int c = 0; c < 3; c++) Img("Art" + c, b.transform);
            Img("Marker", b.transform).gameObject.SetActive(false);
        }
        main.rushselectgo = Btn("RushGo", main.weaponselectui.transform, main.ingameGo);
        // RushGo starts locked, like CharNext.
        main.rushselectgo.interactable = false;
        Btn("RushCancel", main.weaponselectui.transform, main.bossrushnot);

        main.gameObject.SetActive(true);
        return main;
    }

    /// <summary>
    /// Builds one character card: a holder, a listener-less Button carrying thisSelectChar, and the
    /// images it uses. Build adds the click listeners afterwards. luna tells the card which
    /// character it stands for.
    /// </summary>
    static thisSelectChar Card(string name, Transform parent, bool luna, Button next)
    {
        GameObject holder = Obj(name + "Holder", parent);
        var card = Btn(name, holder.transform, null).gameObject.AddComponent<thisSelectChar>();
        card.thisluna = luna;
        card.Thisparent = holder;
        card.nextbtn = next;
        card.Back = Img("Back", card.transform);
        card.Back.material = new Material();
        card.Char = Img("Char", card.transform);
        card.NameUI = Img("Name", card.transform);
        Txt("NameText", card.NameUI.transform, name);
        card.backeff = Img("BackEff", card.transform);
        card.fronteff = Img("FrontEff", card.transform);
        card.door = Img("Door", card.transform);
        card.charselect = Img("Select", card.transform);
        Txt("SelectText", card.charselect.transform, "");
        card.charshadow = Img("Shadow", card.transform);
        // Two skill slots, each an image with a Frame and an Icon child.
        card.skillicon = new Image[2];
        for (int i = 0; i < 2; i++)
        {
            card.skillicon[i] = Img("Skill" + i, card.transform);
            Img("Frame", card.skillicon[i].transform);
            Img("Icon", card.skillicon[i].transform);
        }
        return card;
    }

    /// <summary>
    /// Returns an inactive, transparent image whose own Button calls next on every click. Its five
    /// panels start inactive, with transparent texts "story0" to "story4".
    /// </summary>
    static GameObject Story(string name, Transform parent, UnityAction next)
    {
        Image story = Img(name, parent, Color.clear);
        story.gameObject.AddComponent<Button>().onClick.AddListener(next);
        for (int i = 0; i < 5; i++)
        {
            GameObject panel = Obj("Panel" + i, story.transform, false);
            Img("Art", panel.transform, Color.clear);
            Txt("Text", panel.transform, "story" + i).color = Color.clear;
        }
        story.gameObject.SetActive(false);
        return story.gameObject;
    }

    /// <summary>
    /// Every other helper builds on this. The object is created with a RectTransform and its active
    /// state set before parenting. SetParent with false keeps its local values instead of
    /// preserving its world position.
    /// </summary>
    public static GameObject Obj(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(active);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Images default to opaque white; pass Color.clear for invisible layers.
    /// </summary>
    public static Image Img(string name, Transform parent) => Img(name, parent, Color.white);
    public static Image Img(string name, Transform parent, Color color)
    {
        var image = Obj(name, parent).AddComponent<Image>();
        image.color = color;
        return image;
    }

    public static TextMeshProUGUI Txt(string name, Transform parent, string text)
    {
        var t = Obj(name, parent).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// A null onClick leaves the button without a listener, as Card does before Build adds its own.
    /// </summary>
    public static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        var b = Obj(name, parent).AddComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }
}
