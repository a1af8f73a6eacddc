// The engine's part for this game: its scenes and prefabs, built in code as the engine would load
// them (a stand-in for the scenes made in the engine's editor). Art is blank placeholders: sprites,
// tiles and materials that carry only a name.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// Every scene builder reads the static fields below. They are filled once in Start and reused on
/// each load, so every load of a scene refers to the same asset and prefab instances.
/// </summary>
public static class Scenes
{
    public static DataWizEntry[] mainEntries, extraEntries;
    /// <summary>
    /// These are the same effect instances that the entries, mails and scene objects point at. A
    /// check for one effect therefore matches across scenes by identity.
    /// </summary>
    public static AsleepEffect entryEffect, mailEffect;
    public static AwakeEffect seeingThings;
    static Email startEmail;
    static Email[] goodEmails, mediocreEmails, badEmails;
    /// <summary>
    /// Start makes these while no scene is loaded, so they never join Engine.objects. They get no
    /// Awake or Update and GameObject.Find never sees them; only Instantiate copies come alive.
    /// </summary>
    static GameObject player, tooth, emailRow, bit;

    /// <summary>A new engine run: assets and prefabs (made while no scene is loaded), the scene list, then the menu.</summary>
    public static void Start()
    {
        // Reset comes first because it sets the scene index back to -1, which keeps the objects
        // made below out of any scene. It also empties the scene list, so a second Start does not
        // add every scene twice.
        Engine.Reset();
        entryEffect = ScriptableObject.CreateInstance<AsleepEffect>();
        mailEffect = ScriptableObject.CreateInstance<AsleepEffect>();
        seeingThings = ScriptableObject.CreateInstance<AwakeEffect>();
        // Enough work and mail for ten days: a main entry a day, two extras of each difficulty.
        mainEntries = Enumerable.Range(0, 10).Select(i => Entry($"Invoice {1042 + 317 * i}", i)).ToArray();
        // i / 2 gives difficulties 0, 0, 1, 1 up to 9, 9. Only i == 1, "Receipt 84" at difficulty
        // 0, carries entryEffect.
        extraEntries = Enumerable.Range(0, 20).Select(i => Entry($"Receipt {55 + 29 * i}", i / 2, i == 1 ? entryEffect : null)).ToArray();
        startEmail = Mail("Welcome", "HR");
        // Each tier is twelve mails. Only the first good mail carries mailEffect; the mediocre and
        // bad tiers carry no effect.
        goodEmails = Tier("Good work", mailEffect);
        mediocreEmails = Tier("About your work");
        badEmails = Tier("Strike");

        player = Make("Player", sprite: "player", box: true);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<Player>();
        // The camera is a child of the player, so it moves with the player. The MainCamera tag is
        // what lets Camera.main find it.
        Make("MainCamera", player.transform).AddComponent<Camera>().gameObject.tag = "MainCamera";
        Make("RaycastForward", player.transform).AddComponent<RaycastForward>();
        tooth = Make("tooth", sprite: "tooth");
        // A clone copies the body's fields, so every tooth starts with this velocity and falls 3
        // units a second, 0.05 a frame.
        tooth.AddComponent<Rigidbody2D>().velocity = new Vector2(0, -3);
        emailRow = Make("EmailBtn", ui: true);
        emailRow.AddComponent<Button>();
        // Engine.Clone repoints a cloned script's fields at the clone's own objects. The three
        // texts are children of the row so that each copied row fills its own texts, not the
        // prefab's.
        emailRow.With<EmailBtn>(b => (b.senderText, b.dateText, b.subjectText) = (Text("Sender", emailRow.transform), Text("Date", emailRow.transform), Text("Subject", emailRow.transform)));
        bit = Make("bit", sprite: "star");
        bit.AddComponent<Rigidbody2D>();

        // A scene's place in this list is its build index: menu is 0, Room2 is 1, and so on to
        // ending at 8.
        Engine.scenes.AddRange(new (string, Action)[] { ("menu", Menu), ("Room2", Office), ("Room3", Scenery), ("Finale", Finale), ("Nexus", Nexus), ("Start", StartRoom), ("Bridge", Bridge), ("House", House), ("ending", Ending) });
        SceneManager.LoadScene(0);
        // One frame runs so the menu's scripts have been through Awake and Start before the first
        // command is read.
        Engine.Frame();
    }

    static void Menu()
    {
        var menu = Make("MainMenu").AddComponent<MainMenu>();
        menu.continueBtn = Button("Continue", null, menu.Continue);
        Button("Begin", null, menu.Begin);
        // The panel starts inactive. Yes and No, as its children, are hidden with it, so "click
        // Yes" finds nothing until the panel is shown.
        var panel = menu.areYouSurePanel = Make("AreYouSure", ui: true, on: false);
        Button("Yes", panel.transform, menu.StartOver);
        Button("No", panel.transform, () => panel.SetActive(false));
    }

    static void Office()
    {
        // The manager gets ToList copies. Changes made during a run leave the static arrays alone,
        // and the next load of this scene starts from the same content.
        Make("GameManager").With<GameManager>(m =>
        {
            m.player = player.GetComponent<Player>();
            (m.mainDataEntries, m.extraDataEntries) = (mainEntries.ToList(), extraEntries.ToList());
            (m.awakeEffects, m.asleepEffects) = (new(), new());
            m.startEmail = startEmail;
            (m.goodEmails, m.mediocreEmails, m.badEmails) = (goodEmails.ToList(), mediocreEmails.ToList(), badEmails.ToList());
        });
        Room(RoomName.Room2);
        Door(RoomName.House, 0, -4, isDefault: true);
        var computer = Make("Computer", null, 3, 0, "computer", box: true).AddComponent<OfficeComputer>();
        // The screen starts inactive. Everything under it is hidden from GameObject.Find and gets
        // its Awake only when the screen is activated.
        var screen = Make("ComputerUI", ui: true, on: false);
        computer.computerUI = screen.AddComponent<Canvas>();
        var wiz = Make("DataWiz", screen.transform, ui: true).AddComponent<DataWiz>();
        var entry = Make("EntryScreen", wiz.transform, ui: true);
        // The cast holds because ui: true gives the object a RectTransform.
        wiz.dataEntryScreen = (RectTransform)entry.transform;
        wiz.imageBox = Make("Image", entry.transform, ui: true).AddComponent<Image>();
        wiz.inputField = Make("Input", entry.transform, ui: true).AddComponent<TMP_InputField>();
        Button("Submit", entry.transform, wiz.SubmitExtraction);
        wiz.finishedScreen = (RectTransform)Make("FinishedScreen", wiz.transform, ui: true, on: false).transform;
        var client = Make("EmailClient", screen.transform, ui: true).AddComponent<EmailClient>();
        Button("Mail", screen.transform, () => client.gameObject.SetActive(true));
        client.emailButtonContainer = (RectTransform)Make("Inbox", client.transform, ui: true).transform;
        // The field takes the prefab row's EmailBtn component, not its GameObject.
        client.emailButtonPrefab = emailRow.GetComponent<EmailBtn>();
        client.emailBody = Text("Body", client.transform);
        Button("LogOut", screen.transform, computer.LogOut);
        var sunset = Make("Sunset").AddComponent<Sunset>();
        // The volume's ColorGrading settings are what look prints as filter and temperature.
        sunset.volume = Volume(sunset.gameObject);
        // The final bed starts inactive. The checker is handed the computer to hide and this bed
        // to show.
        var finalBed = Bed(BedType.Final, -3, 0, "FinalBed", on: false);
        Make("OfficeBedChecker").With<OfficeBedChecker>(c => (c.thingsToHide, c.thingsToShow) = (new[] { computer.gameObject }, new[] { finalBed.gameObject }));
        // Both the AudioSource and the Phone script are added to the one Phone object.
        Make("Phone", null, 0, 3, "phone").AddComponent<AudioSource>().gameObject.AddComponent<Phone>();
    }

    static void Scenery()
    {
        Room(RoomName.Room3, dream: true);
        Door(RoomName.Nexus, 0, 0, isDefault: true);
        Make("Car", null, -20, 10, "car").AddComponent<Car>();
        Make("ChangeOrder", null, 0, 5, "tree").AddComponent<ChangeOrder>();
        var grid = Make("FaceGrid", null, 40, 0);
        grid.AddComponent<Tilemap>();
        grid.With<FaceGrid>(f => f.tileOptions = new[] { Asset<Tile>("face"), Asset<Tile>("smile") });
        Make("FallingTeeth").With<FallingTeeth>(f => f.toothPrefab = tooth);
        Make("FollowEye", null, 5, 5, "eye").AddComponent<FollowEye>();
        Make("RandomBackground").With<RandomBackground>(r => (r.objectToSpawn, r.quantity, r.boundingBox) = (bit.transform, 3, new Rect(-10, -10, 20, 20)));
        // An empty sprite name gives a SpriteRenderer with no sprite. Look prints this as
        // "sprite=" with nothing after it.
        Make("RandomImage", null, -5, 5, "").With<RandomImage>(r => r.options = new[] { Art("painting"), Art("portrait"), Art("landscape") });
        Make("ScrollingBackground", null, 0, 0, "sky").AddComponent<ScrollingBackground>();
        // Each teleporter's dest is set to the other one, with startInOtherTeleporter on both.
        var a = Make("TeleporterA", null, 10, 0, "portal", box: true).AddComponent<Teleporter>();
        var b = Make("TeleporterB", null, 10, 20, "portal", box: true).AddComponent<Teleporter>();
        (a.dest, a.startInOtherTeleporter, b.dest, b.startInOtherTeleporter) = (b.transform, true, a.transform, true);
        var shadow = Make("ShadowMonster", null, 0, 0, "shadow");
        // Color.clear has alpha 0, so look shows the monster's sprite with alpha=0.
        shadow.GetComponent<SpriteRenderer>().color = Color.clear;
        shadow.AddComponent<AudioSource>();
        shadow.AddComponent<ShadowMonster>();
        // Select's index numbers the points, so Waypoint0 is at (-8, -6) and Waypoint3 at (-8, 6).
        var waypoints = new[] { (-8, -6), (4, -4), (8, 6), (-8, 6) }.Select((p, i) => Make("Waypoint" + i, null, p.Item1, p.Item2).transform).ToArray();
        Make("ShortcutMask", null, 0, 0, "mask").With<ShortcutMask>(m => m.waypoints = waypoints);
        Make("Spin", null, -5, -5, "pinwheel").AddComponent<Spin>();
        // There are three buttons at x 3, 5 and 7, each with its own new pair of sprites. All
        // share the name CodeBtn, so GameObject.Find reaches only the first.
        var buttons = new[] { 3, 5, 7 }.Select(x => Make("CodeBtn", null, x, -3, "", box: true).With<CodeBtn>(c => c.sprites = new[] { Art("off"), Art("on") })).ToArray();
        var secretDoor = Make("SecretDoor", null, 5, -6, "secretDoor", on: false);
        Make("SecretCode").With<SecretCode>(s =>
        {
            (s.codeBtns, s.code) = (buttons, new[] { CodeState.One, CodeState.One, CodeState.Zero });
            // The builder sets a fresh event. Its only listener activates the inactive secret door
            // captured above.
            s.onSolved = new UnityEvent();
            s.onSolved.AddListener(() => secretDoor.SetActive(true));
        });
        var shown = Make("Revealed", null, -3, 2, "revealed", on: false);
        Make("TriggerEvent", null, -3, 0, "plate", box: true).With<TriggerEvent>(t =>
        {
            t.onTriggerEvent = new UnityEvent();
            t.onTriggerEvent.AddListener(() => shown.SetActive(true));
        });
        Make("TriggerAwakeEffect", null, -6, 0, "glint", box: true).With<TriggerAwakeEffect>(t => t.effect = seeingThings);
        // This is the same entryEffect instance that "Receipt 84" carries.
        Make("ShowIfAsleepEffect", null, 0, 3, "teeth").With<ShowIfAsleepEffect>(s => s.effect = entryEffect);
        Bed(BedType.East3, 0, -8);
    }

    static void Finale()
    {
        Room(RoomName.Finale, dream: true);
        Door(RoomName.Nexus, 0, 0, isDefault: true, visible: false);
        Bed(BedType.EndGame, 3, 0);
    }

    static void Nexus()
    {
        Room(RoomName.Nexus, dream: true);
        Make("Nexus").With<Nexus>(n =>
        {
            // The space door is the one always open, so a first dream has a door to arrive at.
            n.spaceDoor = Door(RoomName.Room3, 0, 0, isDefault: true, name: "SpaceDoor").gameObject;
            // These four doors start inactive and are handed to the Nexus script, which holds
            // them.
            n.candyDoor = Door(RoomName.Room3, -4, 4, on: false, name: "CandyDoor").gameObject;
            n.officeDoor = Door(RoomName.Room2, -2, 4, on: false, name: "OfficeDoor").gameObject;
            n.bridgeDoor = Door(RoomName.Bridge, 2, 4, on: false, name: "BridgeDoor").gameObject;
            n.eyeDoor = Door(RoomName.Room3, 4, 4, on: false, name: "EyeDoor").gameObject;
        });
        Bed(BedType.East, -3, -3);
        // The W3 bed is marked as an inception bed leading to Bridge.
        var inception = Bed(BedType.W3, 3, -3);
        (inception.inceptionBed, inception.inceptionRoom) = (true, RoomName.Bridge);
    }

    static void StartRoom()
    {
        Room(RoomName.Start);
        Door(RoomName.House, 0, 0);
    }

    static void Bridge()
    {
        Room(RoomName.Bridge, dream: true, perspective: true);
        Door(RoomName.Nexus, 0, 0, isDefault: true);
        // This 3D box is centred on the origin and spans -30 to 30 in x and y and -0.5 to 0.5 in
        // z. Physics.Raycast tests only BoxCollider components, so this deck is what forward rays
        // can hit.
        Make("Deck", null, 0, 0).AddComponent<BoxCollider>().size = new Vector3(60, 60, 1);
        var bed = Make("Bed", null, 3, 0, box: true);
        // The material setter stores the asset as the shared material, so look shows material=bed
        // until something reads material and gets a per-renderer copy.
        bed.AddComponent<MeshRenderer>().material = Asset<Material>("bed");
        // This bed gets grayMat, a material, instead of the grayBed sprite that the Bed helper
        // gives.
        bed.With<Bed>(b => (b.bedType, b.grayMat) = (BedType.HouseE, Asset<Material>("grayMat")));
    }

    static void House()
    {
        Room(RoomName.House);
        Door(RoomName.Room2, 0, -4, isDefault: true);
        var bed = Bed(BedType.Start, 3, 0);
        // Both children sit relative to the bed and start inactive.
        bed.cantSleepMessage = Make("CantSleep", bed.transform, 0, 1, "cantSleep", on: false);
        bed.sleepSprite = Make("Sleeping", bed.transform, 0, 0, "sleeping", on: false);
        var house = Make("House").AddComponent<House>();
        house.volume = Volume(house.gameObject);
        house.doorBlocker = Make("DoorBlocker", null, 0, -2.8f, "blocker", box: true, on: false).AddComponent<NightDoorBlocker>();
        // The message is a child of the blocker and is itself inactive, so it stays hidden even
        // when the blocker is shown.
        house.doorBlocker.message = Make("NightMessage", house.doorBlocker.transform, 0, 1, "nightMessage", on: false);
        var informer = Make("DayInformer").AddComponent<DayInformer>();
        // The banner starts inactive, and its DayText child is hidden with it.
        informer.dayHolder = Make("Banner", informer.transform, ui: true, on: false);
        informer.text = Text("DayText", informer.dayHolder.transform);
        var seen = Make("Hallucination", null, -3, 0, "hallucination", box: true);
        seen.AddComponent<Animator>();
        seen.With<Hallucination>(h => h.effect = seeingThings);
    }

    static void Ending() => Text("Ending", null).text = "The End";

    /// <summary>
    /// sprite null adds no renderer, while "" adds one with no sprite. ui gives a RectTransform,
    /// box adds a BoxCollider2D, and on: false deactivates the object after everything is added.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string sprite = null, bool box = false, bool on = true, bool ui = false)
    {
        var g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // worldPositionStays is false and localPosition is set next, so x and y are always
        // relative to the parent.
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y);
        if (sprite != null)
            g.AddComponent<SpriteRenderer>().sprite = sprite == "" ? null : Art(sprite);
        if (box)
            g.AddComponent<BoxCollider2D>();
        if (!on)
            g.SetActive(false);
        return g;
    }

    /// <summary>
    /// The component's fields are set before anything else runs. During a scene build Awake waits
    /// until the builder ends, and prefabs get no Awake, so scripts always see their fields filled.
    /// </summary>
    static T With<T>(this GameObject g, Action<T> set) where T : Component, new()
    {
        var c = g.AddComponent<T>();
        set(c);
        return c;
    }

    static Sprite Art(string name) => Asset<Sprite>(name);

    /// <summary>
    /// The placeholder carries only a name.
    /// </summary>
    static T Asset<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    static DataWizEntry Entry(string text, int difficulty, AsleepEffect effect = null)
    {
        // hasEffect is true exactly when an effect is given.
        var e = ScriptableObject.CreateInstance<DataWizEntry>();
        // The scanned image shows the text to type, so the placeholder carries it as its name.
        (e.text, e.difficulty, e.sourceImage, e.hasEffect, e.effect) = (text, difficulty, Art(text), effect != null, effect);
        return e;
    }

    static Email Mail(string subject, string from, AsleepEffect effect = null)
    {
        // The body is the subject with a full stop, for example "Strike #3.".
        var m = ScriptableObject.CreateInstance<Email>();
        (m.subject, m.from, m.body, m.hasEffect, m.effect) = (subject, from, subject + ".", effect != null, effect);
        return m;
    }

    /// <summary>
    /// Tier("Strike") gives "Strike #1" to "Strike #12", all from Boss. Only #1 takes firstEffect,
    /// and with none given, no mail has one.
    /// </summary>
    static Email[] Tier(string subject, AsleepEffect firstEffect = null) =>
        Enumerable.Range(1, 12).Select(n => Mail($"{subject} #{n}", "Boss", n == 1 ? firstEffect : null)).ToArray();

    static GameObject Button(string name, Transform parent, UnityAction onClick)
    {
        var g = Make(name, parent, ui: true);
        g.AddComponent<Button>().onClick.AddListener(onClick);
        return g;
    }

    static TextMeshProUGUI Text(string name, Transform parent) => Make(name, parent, ui: true).AddComponent<TextMeshProUGUI>();

    static void Room(RoomName name, bool dream = false, bool perspective = false) =>
        Make("Room").With<Room>(r => (r.roomName, r.dreamSpace, r.perspective) = (name, dream, perspective));

    /// <summary>
    /// With no name, the door is called "Door to " plus the room, such as "Door to House". on:
    /// false makes it inactive.
    /// </summary>
    static Door Door(RoomName to, float x, float y, bool isDefault = false, bool visible = true, bool on = true, string name = null) =>
        Make(name ?? "Door to " + to, null, x, y, "door", box: true, on: on).With<Door>(d => (d.adjacentRoom, d.defaultDoor, d.visible) = (to, isDefault, visible));

    static Bed Bed(BedType type, float x, float y, string name = "Bed", bool on = true) =>
        Make(name, null, x, y, "bed", box: true, on: on).With<Bed>(b => (b.bedType, b.grayBed) = (type, Art("grayBed")));

    /// <summary>
    /// Each call makes a new profile, so Sunset and House never share grading values.
    /// </summary>
    static PostProcessVolume Volume(GameObject g)
    {
        var volume = g.AddComponent<PostProcessVolume>();
        volume.profile = ScriptableObject.CreateInstance<PostProcessProfile>();
        volume.profile.AddSettings<ColorGrading>();
        return volume;
    }
}
