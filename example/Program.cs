// The example does the engine's part: it builds scene 1 (the menu) and scene 2 (the gameplay) as their
// scene files would hold them, runs the frames and the physics contacts, and takes typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ConsoliGSS;
using SWS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Pairs of objects whose triggers currently overlap, in the order they were entered. Step
    /// sends OnTriggerStay both ways for each pair on every unpaused frame. A pair leaves the list
    /// on an "exit" command, or as soon as either object is inactive in the hierarchy, and in that
    /// case no OnTriggerExit is sent.
    /// </summary>
    static readonly List<(GameObject a, GameObject b)> contacts = new List<(GameObject, GameObject)>();
    /// <summary>
    /// Instance members only, public or private, so Click can call private handlers and Set can
    /// write private fields; static members are not found.
    /// </summary>
    const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Main()
    {
        Start();
        // Each line from standard input is one command; the loop ends when ReadLine returns null
        // at the end of input.
        for (string line; (line = Console.ReadLine()) != null;) Run(line);
    }

    // From nothing (or with the data saved so far, as a new launch): scene 1 loaded and started.
    public static void Start(bool keepSaved = false)
    {
        // Reset kills every root object, those kept with DontDestroyOnLoad included. It also
        // empties the pending destroys, coroutines and Start queue, and sets the time scale back
        // to 1.
        Engine.Reset();
        // Clearing the saved data makes each start a first launch. With keepSaved the PlayerPrefs
        // survive, so the menu sees unlocked levels and coins as after a restart.
        if (!keepSaved) PlayerPrefs.DeleteAll();
        contacts.Clear();
        SceneManager.builders[1] = Menu;
        SceneManager.builders[2] = Gameplay;
        // Engine.Frame builds a pending scene only at its end. So the first Step builds scene 1,
        // running Awake and OnEnable as its roots are activated. The second Step runs the Start of
        // its scripts and then their first Update and LateUpdate.
        SceneManager.LoadScene(1);
        Step();
        Step();
    }

    public static void Run(string line)
    {
        // Words are split on spaces with empty entries dropped, so extra spaces are harmless and a
        // blank line does nothing.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // A missing word throws IndexOutOfRangeException and a bad number throws FormatException.
        // Those, and every ArgumentException raised below, are printed as "command: message" and
        // the program goes on. An exception thrown inside a handler called by reflection arrives
        // wrapped, so its inner exception is printed instead.
        try
        {
            switch (w[0])
            {
                // Usage: click ClassName methodName [argument]. One frame follows, so a Destroy or
                // scene load that the handler asked for takes effect before the next command.
                case "click": Click(w[1], w[2], w.Length > 3 ? w[3] : null); Step(); break;
                // The name must match a KeyCode member exactly. The key counts as pressed for one
                // frame only, because Frame clears the set of keys at its end.
                case "key": Engine.PressKey(Enum.Parse<KeyCode>(w[1])); Step(); break;
                // Seconds become 0.02-second frames, rounded: "wait 1" runs 50 frames and "wait
                // 0.3" runs 15. Game time advances by the frame length times the time scale, so
                // while the scale is 0 the frames run but the clock stands still.
                case "wait": for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / 0.02f); i > 0; i--) Step(); break;
                // Usage: enter A B. Both objects get OnTriggerEnter with the other's collider, and
                // the pair is recorded for OnTriggerStay.
                case "enter": Touch(Find(w[1]), Find(w[2]), "OnTriggerEnter"); break;
                case "exit": Touch(Find(w[1]), Find(w[2]), "OnTriggerExit"); break;
                // The message is skipped only when the object has a MeshRenderer that is disabled.
                // With no MeshRenderer the null-conditional gives null, which is not false, so the
                // message is sent. No value is passed.
                case "send": if (Find(w[1]).GetComponent<MeshRenderer>()?.enabled != false) Find(w[1]).SendMessage(w[2]); break;
                // Find prefers an active object of that name, so when an active and an inactive
                // object share a name, activate reaches the active one.
                case "activate": Find(w[1]).SetActive(true); break;
                case "deactivate": Find(w[1]).SetActive(false); break;
                // Usage: set Object ComponentClass member value. The rest of the line is rejoined
                // with single spaces, so a text value may hold spaces.
                case "set": Set(Find(w[1]), w[2], w[3], string.Join(" ", w.Skip(4))); break;
                case "look": Look(); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (TargetInvocationException e) { Console.WriteLine("Exception: " + e.InnerException); }
        catch (Exception e) { Console.WriteLine(w[0] + ": " + e.Message); }
    }

    // One frame: the physics first (a contact ends once either side is gone), then the engine's frame.
    static void Step()
    {
        // activeInHierarchy is false for destroyed objects too, so a pair ends when either side is
        // destroyed, deactivated or under an inactive parent.
        contacts.RemoveAll(c => !c.a.activeInHierarchy || !c.b.activeInHierarchy);
        // While paused, no OnTriggerStay is sent, but the pairs are kept and the engine frame
        // still runs.
        if (Time.timeScale > 0)
            foreach (var (a, b) in contacts)
            {
                a.SendMessage("OnTriggerStay", ColliderOf(b));
                b.SendMessage("OnTriggerStay", ColliderOf(a));
            }
        Engine.Frame(0.02f);
    }

    static void Touch(GameObject a, GameObject b, string message)
    {
        // Both orders are removed, so entering A B twice leaves one pair, and entering A B then
        // exiting B A leaves none. An exit of a pair that was never entered still sends
        // OnTriggerExit to both objects.
        contacts.RemoveAll(c => c == (a, b) || c == (b, a));
        if (message == "OnTriggerEnter") contacts.Add((a, b));
        a.SendMessage(message, ColliderOf(b));
        b.SendMessage(message, ColliderOf(a));
    }

    /// <summary>
    /// An object without a Collider gets one added on its first contact and keeps it.
    /// </summary>
    static Collider ColliderOf(GameObject o) => o.GetComponent<Collider>() ?? o.AddComponent<Collider>();

    /// <summary>
    /// OrderBy on !activeInHierarchy puts active objects (false) first and is stable, so among
    /// equals the earliest created object wins.
    /// </summary>
    static GameObject Find(string name) =>
        Engine.objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault()
        ?? throw new ArgumentException("no object named " + name);

    static object Parse(string text, Type type)
    {
        // Everything but Vector3 goes through Convert.ChangeType with the invariant culture: for
        // example, "0.5" becomes 0.5f for a float field and "true" becomes a bool.
        if (type != typeof(Vector3)) return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        // A Vector3 is written "x,y,z", for example "0,20,500"; fewer than three parts throws
        // IndexOutOfRangeException.
        var v = text.Split(',').Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
        return new Vector3(v[0], v[1], v[2]);
    }

    // A button's On Click, or a slider's On Value Changed, on the live component of that class.
    static void Click(string className, string methodName, string arg)
    {
        // The class is looked up in the assembly that holds the game's scripts, by its full name,
        // namespace included.
        var type = typeof(Menus_Script_Handler).Assembly.GetType(className) ?? throw new ArgumentException("no class " + className);
        // The first component of that class or a subclass on an active object, in object creation
        // order.
        var target = UnityEngine.Object.FindObjectOfType(type) ?? throw new ArgumentException("no live " + className);
        var method = type.GetMethod(methodName, members) ?? throw new ArgumentException("no method " + methodName);
        var parameters = method.GetParameters();
        // A handler with no parameters gets none; otherwise only the first parameter is filled,
        // from the argument. For example, "click SoundManager_Script set_AudioListinerVolume 0.5"
        // passes 0.5f.
        method.Invoke(target, parameters.Length == 0 ? null : new[] { Parse(arg, parameters[0].ParameterType) });
    }

    // The inspector: a field or property of a component.
    static void Set(GameObject o, string componentName, string memberName, string value)
    {
        // Transform is not in the components list, so it is put in front; that is what makes "set
        // Plane Transform position 0,20,500" work. The class name is matched without its
        // namespace, and the first match wins.
        var c = o.components.Prepend(o.transform).FirstOrDefault(c => c.GetType().Name == componentName) ?? throw new ArgumentException("no component " + componentName);
        // A field is preferred over a property of the same name; Transform.position is a field.
        var field = c.GetType().GetField(memberName, members);
        var property = c.GetType().GetProperty(memberName, members);
        if (field != null) field.SetValue(c, Parse(value, field.FieldType));
        else if (property != null) property.SetValue(c, Parse(value, property.PropertyType));
        else throw new ArgumentException("no member " + memberName);
    }

    static void Look()
    {
        // Only active roots are listed, and Show lists only active children, so an inactive object
        // hides its whole subtree.
        foreach (var o in Engine.objects.Where(o => o.transform.parent is null && o.activeSelf)) Show(o, "");
        Console.WriteLine("saved: " + string.Join(", ", PlayerPrefs.saved.Select(p => p.Key + "=" + p.Value)));
    }

    static void Show(GameObject o, string indent)
    {
        // Each object takes one line. The line holds its name, indented two spaces per depth, then
        // a note for each component that gives one, then its position unless it is at the origin.
        var parts = new List<string> { indent + o.name };
        // A component may give null or an empty string, as an Animator with no true bool does;
        // such notes are dropped when the line is joined. A MeshRenderer is noted only when
        // hidden, and an AudioSource only while playing.
        foreach (var c in o.components)
            parts.Add(c switch
            {
                Text t => t.enabled ? $"\"{t.text}\"" : "(text hidden)",
                Button b => b.interactable ? "(button)" : "(button, not interactable)",
                Image i => $"(image{(i.enabled ? "" : " hidden")}, filled {i.fillAmount:0.000})",
                Slider s => $"(slider {s.value})",
                MeshRenderer m => m.enabled && !m.forceRenderingOff ? null : "(mesh hidden)",
                Animator a => string.Join(" ", a.bools.Where(b => b.Value).Select(b => "(" + b.Key + ")")),
                AudioSource a => a.isPlaying ? $"(playing {a.clip.name}, volume {a.volume})" : null,
                Boat b => b.enabled ? "(boat physics on)" : "(boat physics off)",
                splineMove s => s.enabled ? "(moving on its path)" : null,
                SimpleCameraLookAt l => l.target ? "(camera looking at " + l.target.gameObject.name + ")" : "(camera)",
                _ => null
            });
        var p = o.transform.position;
        if (p.sqrMagnitude > 0) parts.Add("at " + p);
        Console.WriteLine(string.Join(" ", parts.Where(s => !string.IsNullOrEmpty(s))));
        for (int i = 0; i < o.transform.childCount; i++)
            if (o.transform.GetChild(i).gameObject.activeSelf) Show(o.transform.GetChild(i).gameObject, indent + "  ");
    }

    /// <summary>
    /// The object is created active with no components, then parented, placed, and only then set to
    /// the requested state. Components added later get Awake and OnEnable at once if the object is
    /// active in the hierarchy at that point.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, bool active = true, string tag = "Untagged", Vector3 at = default)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.SetParent(parent?.transform);
        o.transform.position = at;
        o.SetActive(active);
        return o;
    }

    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();
    static GameObject Button(string name, GameObject parent, bool active = true) => Add<Button>(name, parent, active).gameObject;

    // Scene 1: every object starts inactive under its root, so Awake finds its fields set.
    static void Menu()
    {
        // The sound manager, store and canvas roots stay inactive until the end, so each script's
        // Awake runs only after every field below is filled.
        var soundObject = Obj("SoundManager", null, false);
        var sound = soundObject.AddComponent<SoundManager_Script>();
        sound.mmSound = new AudioClip("menu music");
        sound.clickSound = new AudioClip("click");
        sound.musicSource = soundObject.AddComponent<AudioSource>();
        sound.effectsSource = soundObject.AddComponent<AudioSource>();

        var storeObject = Obj("MyStore", null, false);
        var store = storeObject.AddComponent<MyStoreHandler>();
        var inApp = storeObject.AddComponent<PELDERIXInAppPurchases>();
        inApp.SKUS = new[] { "remove_ads", "unlock_all_levels", "coins_5000", "coins_10000", "coins_15000", "unlock_all_planes", "unlock_everything" }
            .Select(id => new SKU { ID = id }).ToArray();
        store.gssInApp = inApp;
        store.costOfProduct = new[] { 500, 1000, 1500, 2000, 3000 };
        // Rewards are indexed by level number 0 to 10, and level i pays 100 + 50 × i: level 3 pays
        // 250 and level 10 pays 600.
        store.totalRewardsPerLevel = Enumerable.Range(0, 11).Select(level => 100 + 50 * level).ToArray();
        store.inAppSheet = Obj("inAppSheet", storeObject, false);

        var canvas = Obj("Canvas", null, false);
        var menu = canvas.AddComponent<Menus_Script_Handler>();
        menu.pelderixInApp = inApp;
        menu.inAppSheet = store.inAppSheet;
        var main = menu.main_menu_screen = Obj("main_menu_screen", canvas);
        menu.PlayButton = Button("PlayButton", main);
        menu.removeAds = store.RemoveAdsButton = Button("removeAds", main);
        menu.aboutUsButton = Button("aboutUsButton", main);
        menu.totalCoinsEarned_text = Add<Text>("totalCoinsEarned_text", main);

        var levels = menu.level_selection = Obj("level_selection", canvas, false);
        // Level_1 to Level_10 fill indexes 0 to 9, and all of them start not interactable.
        menu.level = Enumerable.Range(1, 10).Select(i => Button("Level_" + i, levels)).ToArray();
        foreach (var level in menu.level) level.GetComponent<Button>().interactable = false;
        menu.unlockAllButton = store.unlockAllButton = Button("unlockAllButton", levels);
        menu.rewardedAdsButton = Button("rewardedAdsButton", levels);

        var planes = menu.planeSelection = Obj("planeSelection", canvas, false);
        menu.planeSelection_Coins = Add<Text>("planeSelection_Coins", planes);
        // Six plane models, Plane_0 to Plane_5, all hidden. Then five buttons, PlaneButton_1 to
        // PlaneButton_5, each with a Lock child of the same number.
        menu.allPlanes = Enumerable.Range(0, 6).Select(i => Obj("Plane_" + i, planes, false)).ToArray();
        menu.planeLocked = Enumerable.Range(1, 5).Select(i => Button("PlaneButton_" + i, planes)).ToArray();
        for (int i = 0; i < 5; i++) Obj("Lock_" + (i + 1), menu.planeLocked[i]);
        menu.unlockPlaneButton = Button("unlockPlaneButton", planes);
        menu.startPlaying_Level = Button("startPlaying_Level", planes, false);
        // The cost text sits under an inactive planeCost object, so it shows only once that object
        // is activated.
        menu.planeLockedToBeUnlocked = Add<Text>("planeLockedToBeUnlocked", Obj("planeCost", planes, false));

        menu.notEnoughCoins = Obj("notEnoughCoins", canvas, false);
        Add<Text>("confirmTitle", menu.notEnoughCoins).text = "Plane";
        Add<Text>("confirmMessage", menu.notEnoughCoins);
        menu.store = Obj("store", canvas, false);

        var settings = menu.settings_Dialoug = Obj("settings_Dialoug", canvas, false);
        menu.lowCheck = Obj("lowCheck", settings, false);
        menu.mediumCheck = Obj("mediumCheck", settings, false);
        // Of the three quality marks, only highCheck starts active.
        menu.highCheck = Obj("highCheck", settings);
        menu.volumeSilder_ref = Add<Slider>("volumeSilder", settings);
        menu.musicSilder_ref = Add<Slider>("musicSilder", settings);

        var about = menu.aboutUs_Dialoug = Obj("aboutUs_Dialoug", canvas, false);
        menu.aboutUs_Text_UI = Add<Text>("aboutUs_Text_UI", about);
        menu.aboutUs_text = "Fly through the goals, land the planes and park the bus.";
        menu.aboutUsDialoug_InteractiveButtons = new[] { Button("aboutUs_Facebook", about), Button("aboutUs_Twitter", about) };
        menu.showSocialMediaButtons = true;
        menu.fb_Link = "https://facebook.example/game";
        menu.youTube_Link = "https://youtube.example/game";
        menu.twitterLink = "https://twitter.example/game";
        menu.gPlus_Link = "https://plus.example/game";

        menu.loadingScreenObject = Obj("loadingScreenObject", canvas, false);
        menu.consoliPrefab = Obj("consoliPrefab", canvas, false);
        var ads = menu.consoliPrefab.AddComponent<ConsoliAds>();
        ads.rateUsURL = "https://store.example/rate/game";
        ads.moreFunURL = "https://store.example/developer";

        // The roots are activated in this order, so Awake runs first for the sound manager, then
        // for the store, then for the canvas and its active children.
        soundObject.SetActive(true);
        storeObject.SetActive(true);
        canvas.SetActive(true);
    }

    // Scene 2: the gameplay handler with a settings entry for every level number (pick on 7, drop on 8,
    // pick-and-drop on 9), the plane with its goals and props, and the bus with its parking spots.
    static void Gameplay()
    {
        // Everything hangs under one root that is activated only at the end, so no Awake runs
        // before its fields are set.
        var root = Obj("Gameplay", null, false);
        var gameplay = root.AddComponent<Gameplay_Script_Handler>();
        gameplay.gamePlayButtons = new[] { Button("planeControls", root), Button("pauseButton", root) };
        gameplay.levelComplete_Dialoug = Obj("levelComplete_Dialoug", root, false);
        gameplay.levelFail_Dialoug = Obj("levelFail_Dialoug", root, false);
        var positions = Obj("parkingPositions", root, false);
        // There are eleven entries, so lbconfig[level] works for levels 0 to 10. Level i gets its
        // spots at x = 10·i, z = 50 and z = 150; level 3, for example, gets (30, 0, 50) and (30,
        // 0, 150).
        gameplay.lbconfig = Enumerable.Range(0, 11).Select(i => new LevelBasedConfig
        {
            parkingpos1 = Obj("Level_" + i + "_Parking_1", positions, at: new Vector3(10 * i, 0, 50)),
            parkingpos2 = Obj("Level_" + i + "_Parking_2", positions, at: new Vector3(10 * i, 0, 150)),
            pick = i == 7, drop = i == 8, pickAndDrop = i == 9
        }).ToArray();

        var ui = Obj("ParkingUI", root).AddComponent<ParkingUIHandler>();
        ui.objectiveText = Add<Text>("objectiveText", ui.gameObject);
        ui.objectiveText.text = "Park the bus in the parking spot";
        ui.notificationText = Add<Text>("notificationText", ui.gameObject);
        ui.notificationText.enabled = false;
        ui.parkingfillerImage = Add<Image>("parkingfillerImage", Obj("parkingPanel", ui.gameObject));
        ui.parkingfillerImage.enabled = false;
        ui.vehicleControls = Button("vehicleControls", ui.gameObject);

        // The plane is tagged Player.
        var plane = gameplay.player = Obj("Plane", root, tag: "Player");
        plane.AddComponent<Rigidbody>();
        plane.AddComponent<LevelComplete_EventHandler>();
        // Both goals stand at the same point, (0, 20, 500), tagged LevelComplete_Call. Each has a
        // MeshRenderer, a mesh child and an inactive camera child.
        foreach (var name in new[] { "Goal_Ring", "Landing_Goal" })
        {
            var goal = Obj(name, root, tag: "LevelComplete_Call", at: new Vector3(0, 20, 500));
            goal.AddComponent<MeshRenderer>();
            Add<SimpleCameraLookAt>(name + "_Camera", goal, false);
            Add<MeshRenderer>(name + "_Mesh", goal);
        }
        var props = Obj("PropsZone", root).AddComponent<PropsHandler>();
        props.DummyPlanes = Obj("DummyPlanes", props.gameObject, false);
        props.npcplane = Obj("npcplane", props.gameObject, at: new Vector3(0, 50, 100));
        var npcMove = props.npcplane.AddComponent<splineMove>();
        npcMove.enabled = false;
        // The NPC plane's mover starts disabled; its path runs from (0, 50, 300) to (300, 50,
        // 300).
        npcMove.pathContainer = Path("npcPath", root, new Vector3(0, 50, 300), new Vector3(300, 50, 300));
        Obj("TriggerForPlane", root, tag: "TriggerForPlane");
        Obj("RccCamera", root, tag: "RccCamera").AddComponent<RCC_Camera>();

        var passengers = Obj("Passengers", root, tag: "Passenger");
        for (int i = 1; i <= 3; i++)
        {
            // The passengers stand at (-5, 0, 51), (-5, 0, 52) and (-5, 0, 53), each with a
            // disabled mover.
            var passenger = Obj("Passenger_" + i, passengers, at: new Vector3(-5, 0, 50 + i));
            passenger.AddComponent<Animator>();
            passenger.AddComponent<splineMove>().enabled = false;
        }
        Obj("PassengerHandler", root).AddComponent<Passengerhandler>().Gsh = gameplay;
        var waypoints = Obj("Waypoints", root);
        waypoints.AddComponent<WaypointManager>();
        Path("PassengerPath", waypoints, new Vector3(-2, 0, 50), new Vector3(0, 0, 50));

        var bus = gameplay.playerbus = Obj("playerbus", root);
        bus.AddComponent<Rigidbody>();
        bus.AddComponent<Animator>();
        Obj("BusCamera", bus, false);
        Obj("SeatedPassengers", bus, false);
        var parking = bus.AddComponent<ParkingHandler>();
        // The saved level is read while the scene is built, and a level outside 0 to 10 throws
        // IndexOutOfRangeException here.
        var level = gameplay.lbconfig[PlayerPrefs.GetInt("Selected_level")];
        parking.IsSimple = true;
        // Passenger mode is on for levels 7, 8 and 9 only.
        parking.ispassenger = level.pick || level.drop || level.pickAndDrop;
        // Both triggers start inactive, tagged FrontTrigger and BackTrigger.
        parking.Fronttrigger = Obj("Fronttrigger", bus, false, "FrontTrigger");
        parking.Fronttrigger.AddComponent<CheckingTrigger>();
        parking.BackTrigger = Obj("BackTrigger", bus, false, "BackTrigger");
        parking.BackTrigger.AddComponent<CheckingTrigger>();
        var prefabs = Obj("Prefabs", root, false);
        // Each spot is a prefab root under the inactive Prefabs object, with the tagged spot as
        // its child.
        parking.Parking1 = Spot(1, prefabs);
        parking.Parking2 = Spot(2, prefabs);

        Add<OnDamagedPlaneEnabled>("DamagedPlane", root, false);
        var water = Obj("WaterZone", root);
        water.AddComponent<PlaneTrigger>();
        water.AddComponent<Boat>().enabled = false;
        var building = Obj("Building", root);
        building.AddComponent<MeshRenderer>();
        building.AddComponent<ObjectvisibleInvisible>();
        // Activating the root runs Awake and OnEnable on every script now active under it. The
        // root's own scripts go first, then the children depth-first in the order they were
        // created.
        root.SetActive(true);
    }

    static PathManager Path(string name, GameObject parent, params Vector3[] points)
    {
        var path = Obj(name, parent);
        // The waypoints are the path's children, named name_Point_1, name_Point_2 and so on, in
        // the given order. PathManager is added after them.
        for (int i = 0; i < points.Length; i++) Obj(name + "_Point_" + (i + 1), path, at: points[i]);
        return path.AddComponent<PathManager>();
    }

    // A parking prefab: a root whose child is the spot.
    static GameObject Spot(int number, GameObject prefabs)
    {
        var prefab = Obj("Parking" + number, prefabs);
        var spot = Obj("ParkingSpot_" + number, prefab, tag: "ParkingSpot");
        spot.AddComponent<ParkingTrigger>();
        spot.AddComponent<bl_MiniMapItem>();
        return prefab;
    }
}
