// The start does Unity's part: it builds the scene that the scripts look up (what the editor's scene
// and prefabs would hold), runs the frame loop, turns typed lines into the player's touches and keys,
// and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Cinemachine;
using Mirror;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Set once in Build and read back by Do and Screen; every field points into the one scene that
/// Application holds.
/// </summary>
public class Game
{
    /// <summary>
    /// Seconds per simulated frame: Do turns "wait S" into Math.Round(S / FrameTime) frames, so
    /// "wait 1" runs 30 frames and "wait 0.5" runs 15.
    /// </summary>
    public const float FrameTime = 1f / 30;
    /// <summary>
    /// Pickup boxes go on this layer and the interactor's mask is 1 &lt;&lt; 8 = 256, so only boxes
    /// placed on layer 8 fall inside that mask.
    /// </summary>
    const int LootLayer = 8;
    /// <summary>
    /// Screen points where typed drags start: "move 100 0" presses at (300, 300) and drags to (400,
    /// 300); "look" does the same from (1500, 500).
    /// </summary>
    static readonly Vector2 moveTouch = new Vector2(300, 300), lookTouch = new Vector2(1500, 500);

    public PlayerController player;
    public ControlCanvas canvas;
    public NetworkManager network;
    public CinemachineFreeLook normalCam, aimCam;
    public crosshair crosshair;
    public Transform lootRows;
    public LineRenderer shotLine;
    public GunData m416, scar, m16;
    /// <summary>
    /// The three objects that Do drives; events takes the touch action for the next frame.
    /// </summary>
    joystick moveStick;
    EventSystem events;
    cameraJoystick lookStick;
    /// <summary>
    /// Key to button, filled by Tappable and by hand for the loot toggler. Do's default case looks
    /// up the first word here, so an unknown word throws KeyNotFoundException inside the frame's
    /// Update, where Application.Call logs it as an error line on the screen.
    /// </summary>
    readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();

    /// <summary>
    /// Any mode other than exactly "server" builds a client.
    /// </summary>
    public Game(string mode, string address)
    {
        // The scene, coroutines, log, input and time are static, so they are wiped first.
        // NetworkServer.connections is static too and is cleared here, so a second Game in one
        // process starts with none.
        Application.Clear();
        NetworkServer.connections.Clear();
        Build(mode == "server", address);
        // One frame runs every script's Start before the first Screen is printed.
        Application.RunFrame(FrameTime);
    }

    /// <summary>
    /// The GameObject constructor adds the components; the parent is set before localPosition, so
    /// the position is relative to that parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 localPosition, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent);
        go.transform.localPosition = localPosition;
        return go;
    }

    static GameObject Ui(string name, Transform parent, params Type[] components)
    {
        // Appending RectTransform makes the GameObject constructor build a RectTransform instead
        // of a plain Transform; the (RectTransform) casts in Build rely on this.
        return Make(name, parent, Vector3.zero, components.Append(typeof(RectTransform)).ToArray());
    }

    /// <summary>
    /// A root box whose localScale is its size, because the physics treats every collider as
    /// position plus or minus localScale / 2; the layer defaults to 0.
    /// </summary>
    static GameObject Box(string name, Vector3 position, Vector3 size, int layer = 0)
    {
        var go = Make(name, null, position, typeof(BoxCollider), typeof(MeshRenderer));
        go.transform.localScale = size;
        go.layer = layer;
        return go;
    }

    /// <summary>
    /// Children are added in the order icon, name, count, and Rows reads them by index 0, 1 and 2,
    /// so this order must be kept.
    /// </summary>
    static GameObject Row(string name, Transform parent)
    {
        var row = Ui(name, parent);
        Ui("icon", row.transform, typeof(Image));
        Ui("name", row.transform, typeof(Text));
        Ui("count", row.transform, typeof(Text));
        return row;
    }

    /// <summary>
    /// Assets are only named objects; their names are all that shows in the log and on the screen.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };
    static Sprite Icon(string name) => new Sprite { name = name };

    Button Button(string name, Transform parent, UnityAction onTap)
    {
        return Tappable(Ui(name, parent, typeof(Image)), name, onTap);
    }

    /// <summary>
    /// Registers under key and overwrites any earlier button with the same key. On an object that
    /// already has a Button this adds a second one, and GetComponent&lt;Button&gt; on it returns
    /// the first.
    /// </summary>
    Button Tappable(GameObject go, string key, UnityAction onTap)
    {
        var button = go.AddComponent<Button>();
        button.onClick.AddListener(onTap);
        return buttons[key] = button;
    }

    void Build(bool server, string address)
    {
        // serverOpt gets the mode, a version text and the address typed on the command line.
        network = Make("NetworkManager", null, Vector3.zero).AddComponent<NetworkManager>();
        var opt = Make("serverOpt", null, Vector3.zero).AddComponent<serverOpt>();
        opt.isServer = server;
        opt.versionInfo = "1.0";
        opt.serverIp = address;

        // The tag lets Camera.main find this camera, which the FreeLook cameras and Screen use.
        Make("Main Camera", null, new Vector3(0, 1.6f, -3), typeof(Camera)).tag = "MainCamera";
        normalCam = Make("playerNormalCamera", null, Vector3.zero).AddComponent<CinemachineFreeLook>();
        aimCam = Make("playerAimCamera", null, Vector3.zero).AddComponent<CinemachineFreeLook>();
        // The aim camera starts off, so only the normal camera places the main camera at first.
        aimCam.enabled = false;

        // the control canvas
        var c = Ui("ControlCanvas", null).transform;
        canvas = c.gameObject.AddComponent<ControlCanvas>();
        canvas.debugTxt = Ui("debugText", c, typeof(Text)).GetComponent<Text>();
        canvas.lootPanelToggler = Ui("lootToggler", c, typeof(Image), typeof(Button));
        // This button comes from Ui's type list rather than Tappable, so it is registered by hand;
        // no listener is added to it here.
        buttons["loottoggle"] = canvas.lootPanelToggler.GetComponent<Button>();
        canvas.lootPanel = (RectTransform)Ui("lootPanel", c).transform;
        lootRows = Ui("rows", canvas.lootPanel).transform;
        // Six loot rows, each with a Button that has no listener added here; "loot N" taps child N
        // - 1.
        for (int i = 0; i < 6; i++) Row("row" + i, lootRows).AddComponent<Button>();
        Button("jump", c, canvas.jump);
        Button("aim", c, canvas.onAimBtnClicked);
        Button("crouch", c, canvas.crouch);
        var shoot = Button("shoot", c, canvas.onShootBtnClicked).gameObject;
        // The shoot object carries two Buttons, "shoot" for onShootBtnClicked and "shootup" for
        // onShootBtnUp, so a press and a release are two typed lines.
        Tappable(shoot, "shootup", canvas.onShootBtnUp);
        // Shoot must stay first: Screen reports gun controls from gunControls[0].
        canvas.gunControls = new[] { shoot, Button("reload", c, canvas.reload).gameObject };
        canvas.weaponSlot1Selected = Ui("slot1Selected", c, typeof(Image));
        canvas.weaponSlot2Selected = Ui("slot2Selected", c, typeof(Image));
        canvas.weapon1Img = Ui("slot 1", c, typeof(Image)).GetComponent<Image>();
        canvas.weapon2Img = Ui("slot 2", c, typeof(Image)).GetComponent<Image>();
        // Each slot image gets a Text child, which Slot reads with GetComponentInChildren<Text>.
        Ui("text", canvas.weapon1Img.transform, typeof(Text));
        Ui("text", canvas.weapon2Img.transform, typeof(Text));
        // "slot 1" and "slot 2" in Do reach these keys and call changeSlot with 1 or 2.
        Tappable(canvas.weapon1Img.gameObject, "slot 1", () => canvas.changeSlot(1));
        Tappable(canvas.weapon2Img.gameObject, "slot 2", () => canvas.changeSlot(2));
        var inv = Ui("inventoryPanel", c);
        canvas.inventory = inv.AddComponent<Inventory>();
        canvas.inventory.inventory = inv;
        canvas.inventory.itemsParent = (RectTransform)Ui("items", inv.transform).transform;
        // Three inventory rows built like the loot rows and printed by Rows.
        canvas.inventory.items = Enumerable.Range(0, 3).Select(i => Row("item" + i, canvas.inventory.itemsParent)).ToArray();
        Button("inventory", c, canvas.inventory.toggle);

        moveStick = Ui("joystick", c).AddComponent<joystick>();
        moveStick.joystickObj = Ui("joystickBase", moveStick.transform);
        // The stick base is at screen point (250, 250) and is 200 by 200.
        moveStick.joystickObj.transform.position = new Vector3(250, 250);
        moveStick.joystickObj.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
        Ui("knob", moveStick.joystickObj.transform);
        lookStick = Ui("cameraJoystick", c).AddComponent<cameraJoystick>();
        // The look stick turns only the normal camera.
        lookStick.cineCam = normalCam;

        crosshair = Ui("crosshair", c).AddComponent<crosshair>();
        crosshair.up = (RectTransform)Ui("up", crosshair.transform, typeof(Image)).transform;
        crosshair.down = (RectTransform)Ui("down", crosshair.transform, typeof(Image)).transform;
        crosshair.left = (RectTransform)Ui("left", crosshair.transform, typeof(Image)).transform;
        crosshair.right = (RectTransform)Ui("right", crosshair.transform, typeof(Image)).transform;
        crosshair.center = Ui("center", crosshair.transform, typeof(Image)).GetComponent<Image>();

        // prefabs: kept under an inactive holder, as assets are out of the scene
        var prefabs = Make("prefabs", null, Vector3.zero);
        // The bullet-hole template is active itself but not in the hierarchy under this holder, so
        // its timer never runs and FindObjectsOfType skips it; a copy made by Instantiate has no
        // parent and is live.
        prefabs.SetActive(false);
        var decal = Make("bulletHole", prefabs.transform, Vector3.zero, typeof(MeshRenderer));
        var decalTimer = decal.AddComponent<EventTimer>();
        decalTimer._event = new UnityEvent();
        // Instantiate remaps this lambda's captured decalTimer to the copy's timer, so each bullet
        // hole removes itself 5 seconds on and the template stays.
        decalTimer._event.AddListener(() => decalTimer.selfDestroy(5));

        // the local player
        var p = Make("Player", null, Vector3.zero);
        player = p.AddComponent<PlayerController>();
        // A client's player is local; a server's is not.
        player.isLocalPlayer = !server;
        player.controller = p.AddComponent<CharacterController>();
        p.AddComponent<CinemachineImpulseSource>();
        player.normalCamFollow = Make("normalCamFollow", p.transform, new Vector3(0, 1.6f, 0)).transform;
        player.aimCamFollow = Make("aimCamFollow", p.transform, new Vector3(0.5f, 1.6f, 0)).transform;
        player.rootMotionCamFollow = Make("rootMotionCamFollow", p.transform, new Vector3(0, 2, 0.5f)).transform;
        player.crouchCamOffset = new Vector3(0, -0.5f, 0);
        var model = Make("model", p.transform, Vector3.zero, typeof(MeshRenderer), typeof(AudioSource), typeof(Animator));
        player.anim = model.GetComponent<Animator>();
        var controller = Controller();
        // Both wrap the same controller, so they share its states and differ only in name, which
        // Screen prints.
        player.emptyHand = new AnimatorOverrideController(controller) { name = "emptyHand" };
        player.rifle = new AnimatorOverrideController(controller) { name = "rifle" };
        // Setting the controller enters each layer's first state, Idle on layer 0 and Empty on
        // layer 1.
        player.anim.runtimeAnimatorController = player.emptyHand;
        player.hips = Make("hips", model.transform, new Vector3(0, 1, 0)).transform;
        player.footsteps = new[] { Clip("footstep1"), Clip("footstep2") };
        // The player and the audio manager hold the same array of two clips.
        model.AddComponent<characterAudioManager>().footSteps = player.footsteps;
        var hand = Make("rightHand", model.transform, new Vector3(0.2f, 1.3f, 0.4f)).transform;
        var props = model.AddComponent<playerAnimPropsManager>();
        props.player = player;
        props.magOut = Clip("magOut");
        props.magIn = Clip("magIn");
        props.fakeMagInHand = Make("fakeMag", hand, Vector3.zero);
        Make("mesh", props.fakeMagInHand.transform, Vector3.zero, typeof(MeshRenderer)).transform.localScale = new Vector3(0.05f, 0.15f, 0.05f);
        // The fake magazine starts hidden; Screen reports it as "mag in hand".
        props.fakeMagInHand.SetActive(false);
        player.weaponSlot1Position = Make("backSlot1", model.transform, new Vector3(-0.2f, 1.3f, -0.2f)).transform;
        player.weaponSlot2Position = Make("backSlot2", model.transform, new Vector3(0.2f, 1.3f, -0.2f)).transform;

        var line = Make("shotLine", p.transform, Vector3.zero, typeof(LineRenderer));
        shotLine = line.GetComponent<LineRenderer>();
        var lineTimer = line.AddComponent<EventTimer>();
        // The line's timer is 0.1 seconds; its event calls resetLine on the shot line.
        lineTimer.timer = 0.1f;
        lineTimer._event = new UnityEvent();
        lineTimer._event.AddListener(() => lineTimer.resetLine(shotLine));

        // One ammo item is shared by all three guns and both ammo piles.
        var ammo = new PickupItem { name = "5.56mm", imgToShow = Icon("ammo556"), pickupSFX = Clip("ammoPickup") };
        m416 = Gun("M416", 0.1f, ammo);
        scar = Gun("SCAR-L", 0.12f, ammo);
        m16 = Gun("M16A4", 0.1f, ammo);
        // ToArray runs the Select at once, so all three guns exist under the hand before any
        // frame; each starts with 5 of its 30 rounds.
        player.weapons = new[] { m416, scar, m16 }.Select(g =>
        {
            var w = Make(g.Name, hand, Vector3.zero, typeof(MeshRenderer), typeof(AudioSource)).AddComponent<weapon>();
            w.gunData = g;
            w.roundsInMag = 5;
            w.audioSource = w.GetComponent<AudioSource>();
            w.decal = decal;
            w.muzzleFlash = Make("muzzleFlash", w.transform, new Vector3(0, 0.1f, 0.8f));
            w.firingPosition = Make("firingPosition", w.transform, new Vector3(0, 0.1f, 0.8f)).transform;
            w.mag = Make("mag", w.transform, new Vector3(0, -0.1f, 0.3f), typeof(MeshRenderer));
            // The copy on the back is hidden until Screen finds it active.
            w.weaponInBack = Make(g.Name + " on the back", model.transform, Vector3.zero, typeof(MeshRenderer)).transform;
            w.weaponInBack.gameObject.SetActive(false);
            w.OnFire = new UnityEvent();
            // Listeners run in the order added: each lambda captures its own g, so the line first
            // stretches to that gun's range along z, and then the 0.1 second timer restarts.
            w.OnFire.AddListener(() => shotLine.SetPosition(1, new Vector3(0, 0, g.shootingRange)));
            w.OnFire.AddListener(lineTimer.resetTimer);
            return w;
        }).ToArray();

        var interactor = Make("interactor", p.transform, Vector3.zero).AddComponent<playerInteractorer>();
        interactor.player = player;
        interactor.mask = 1 << LootLayer;

        // the world: loot near the player, a wall and a target
        Box("SCAR-L", new Vector3(0.6f, 0.1f, -0.6f), new Vector3(0.8f, 0.2f, 0.3f), LootLayer).AddComponent<weaponPickup>().gun = scar;
        Box("M416", new Vector3(-0.6f, 0.1f, -0.6f), new Vector3(0.8f, 0.2f, 0.3f), LootLayer).AddComponent<weaponPickup>().gun = m416;
        Box("M16A4", new Vector3(0, 0.1f, -3.5f), new Vector3(0.8f, 0.2f, 0.3f), LootLayer).AddComponent<weaponPickup>().gun = m16;
        // Two ammo piles with 30 and 20 rounds, 0.8 m either side of the start.
        foreach (var (x, count) in new[] { (0.8f, 30), (-0.8f, 20) })
        {
            var pile = Box("ammo", new Vector3(x, 0.15f, 0.3f), new Vector3(0.3f, 0.3f, 0.3f), LootLayer).AddComponent<pickupObject>();
            pile.item = ammo;
            pile.count = count;
        }
        // Only the wall is tagged "Wall"; the target 12 m ahead keeps the default tag.
        Box("wall", new Vector3(-2, 1, 0), new Vector3(0.5f, 3, 3)).tag = "Wall";
        Box("target", new Vector3(0, 1.5f, 12), new Vector3(2, 3, 0.5f));
        // The scene is walked in creation order, so this Update, and the typed touch, runs after
        // the Update of every object made before it.
        events = Make("EventSystem", null, Vector3.zero).AddComponent<EventSystem>();
    }

    /// <summary>
    /// Name and name are the same text; every gun holds 30 rounds, and its icons are named after it
    /// with "Flat" and "Icon" added.
    /// </summary>
    static GunData Gun(string name, float fireRate, PickupItem ammoType)
    {
        return new GunData
        {
            name = name, Name = name, flatIcon = Icon(name + "Flat"), UIimg = Icon(name + "Icon"), roundsPerMag = 30,
            fireRate = fireRate, ammoType = ammoType, fireSFX = Clip(name + "Fire"), pickupSFX = Clip("gunPickup"), animType = AnimationType.Rifle
        };
    }

    // the stand-in of the player's animator controller asset
    static RuntimeAnimatorController Controller()
    {
        // Each layer's first state is its default: Idle on layer 0, Empty on layer 1.
        var c = new RuntimeAnimatorController { name = "player" };
        void State(string name, int layer, float length, string whileBool = null, params (float, string)[] events)
        {
            c.states.Add(new AnimatorState { name = name, layer = layer, length = length, whileBool = whileBool, events = events.ToList() });
        }
        State("Idle", 0, 2);
        // Walk loops while "moving": at 0.8 s long, its events at 0.25 and 0.75 fire 0.2 s and 0.6
        // s into each loop, a footstep every 0.4 s.
        State("Walk", 0, 0.8f, "moving", (0.25f, "playFootStep"), (0.75f, "playFootStep"));
        State("WallClimb", 0, 1.5f);
        State("fallToLand", 0, 0.5f);
        State("Empty", 1, 1);
        // Reloading lasts 2 s while "reloading" is on, with its events 0.4 s, 0.8 s and 1.4 s in,
        // about frames 12, 24 and 42 at 30 frames a second.
        State("Reloading", 1, 2, "reloading", (0.2f, "takeMagToHand"), (0.4f, "dropMagInHand"), (0.7f, "reloadMag"));
        State("shoot", 1, 0.5f, "aiming");
        State("Pickup", 1, 0.5f);
        // Pickup and DrawGun have no bool, so they play once and return to Empty; DrawGun calls
        // changeWeapon 0.5 s in.
        State("DrawGun", 1, 1, null, (0.5f, "changeWeapon"));
        // Last() is DrawGun, the last state added, so the audio behaviour runs on entering it.
        c.states.Last().behaviours.Add(new audio { clip = Clip("drawGun") });
        return c;
    }

    static void Tap(Button button, string name)
    {
        // activeInHierarchy also counts hidden parents, so a row in a closed loot panel is not
        // tapped and the whole typed line is logged instead.
        if (button.gameObject.activeInHierarchy) button.onClick.Invoke();
        else Debug.Log("(" + name + " is not on the screen)");
    }

    // Unity's EventSystem, made last: hands the typed touch or key to the scripts in the frame's Update
    class EventSystem : MonoBehaviour
    {
        /// <summary>
        /// Set by Do and cleared once run, so a typed action happens in exactly one frame.
        /// </summary>
        public Action touch;

        void Update()
        {
            touch?.Invoke();
            touch = null;
        }
    }

    // one typed line: a touch or key in the next frame, or the frames of a wait; returns the screen
    public string Do(string line)
    {
        // A blank line has no first word; Program skips such lines before calling.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The invariant culture reads "1.5" with a point whatever the machine's locale.
        float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        int frames = 1;
        // A wait whose number fails to parse falls through to the touch action, where "wait" is
        // looked up in buttons.
        if (w[0] == "wait" && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
            frames = (int)Math.Round(seconds / FrameTime);
        else events.touch = () =>
        {
            switch (w[0])
            {
                case "move":
                    moveStick.onDown(new PointerEventData { position = moveTouch });
                    // Press and drag land in the same frame: "move 0 100" drags from (300, 300) to
                    // (300, 400).
                    moveStick.onDrag(new PointerEventData { position = moveTouch + new Vector2(F(1), F(2)) });
                    break;
                case "release":
                    // The release is at the start point whatever the last drag was.
                    moveStick.onUp(new PointerEventData { position = moveTouch });
                    break;
                case "look":
                    lookStick.onDown(new PointerEventData { position = lookTouch });
                    lookStick.onDrag(new PointerEventData { position = lookTouch + new Vector2(F(1), F(2)) });
                    break;
                case "key":
                    var key = Enum.Parse<KeyCode>(w[1]);
                    // The key stays held over later frames until a "key NAME" line with any word
                    // other than "down".
                    if (w[2] == "down") Input.keys.Add(key);
                    else Input.keys.Remove(key);
                    break;
                case "axis":
                    // The axis keeps this value until another "axis" line changes it.
                    Input.axes[w[1]] = F(2);
                    break;
                case "slot":
                    Tap(buttons["slot " + w[1]], line);
                    break;
                case "loot":
                    // "loot N" is 1-based: "loot 1" taps row0.
                    Tap(lootRows.GetChild(int.Parse(w[1]) - 1).GetComponent<Button>(), line);
                    break;
                default:
                    Tap(buttons[w[0]], line);
                    break;
            }
        };
        // The touch runs in the first of these frames; a wait has no touch.
        for (int i = 0; i < frames; i++) Application.RunFrame(FrameTime);
        return Screen();
    }

    static string OnOff(bool on) => on ? "on" : "off";

    static string Rows(Transform rows)
    {
        var s = new StringBuilder();
        for (int i = 0; i < rows.childCount; i++)
        {
            var r = rows.GetChild(i);
            // Hidden rows are skipped but keep their number, so the list matches "loot N": with
            // row0 hidden the first line printed is "2.".
            if (r.gameObject.activeSelf)
                s.Append($"\n  {i + 1}. [{r.GetChild(0).GetComponent<Image>().sprite?.name}] {r.GetChild(1).GetComponent<Text>().text} {r.GetChild(2).GetComponent<Text>().text}");
        }
        return s.ToString();
    }

    static string Slot(Image img, GameObject selected)
    {
        // Any colour with green 0 prints as red, magenta included.
        var colour = img.color.g == 0 ? "red" : "white";
        return $"[{img.sprite?.name}] \"{img.GetComponentInChildren<Text>().text}\" {colour} alpha {img.color.a:F2}{(selected.activeSelf ? " selected" : "")}";
    }

    static string Cam(CinemachineFreeLook cam)
    {
        return $"{cam.name} {OnOff(cam.enabled)} X {cam.m_XAxis.Value:F1} Y {cam.m_YAxis.Value:F2} follows {cam.Follow?.name}";
    }

    string Anim(int layer)
    {
        var info = player.anim.GetCurrentAnimatorStateInfo(layer);
        // Maps the current state info back to the controller's state of that layer by name.
        var state = player.anim.runtimeAnimatorController.states.First(s => s.layer == layer && info.IsName(s.name));
        return $"{state.name} {info.normalizedTime:F2}";
    }

    public bool Private(string field)
    {
        // Reads a non-public bool field of PlayerController by name; a name that is not there
        // throws.
        return (bool)typeof(PlayerController).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player);
    }

    public string Screen()
    {
        var t = player.transform;
        // Only renderers active in the hierarchy are found, so the template under the prefab
        // holder is not counted.
        var renderers = Object.FindObjectsOfType<MeshRenderer>();
        var s = new StringBuilder();
        s.AppendLine($"player \"{player.p_name}\" at {t.position} heading {t.eulerAngles.y:F0}, {(player.controller.isGrounded ? "on the ground" : "in the air")}, controller {OnOff(player.controller.enabled)}, local {OnOff(player.isLocalPlayer)}, interactor {OnOff(player.GetComponentInChildren<playerInteractorer>().enabled)}");
        s.AppendLine($"  aiming {OnOff(player.aiming)}, crouched {OnOff(Private("crouched"))}, shooting {OnOff(player.shooting)}, reloading {OnOff(player.reloading)}, slot {player.curSlotNumber} (1: {player.slot1?.gunData.Name ?? "-"}, 2: {player.slot2?.gunData.Name ?? "-"})");
        s.AppendLine($"  animator {player.anim.runtimeAnimatorController.name}: {Anim(0)} | {Anim(1)}, weight {player.anim.GetLayerWeight(1):F2}");
        s.AppendLine($"camera: {Cam(normalCam)} | {Cam(aimCam)} | main at {Camera.main.transform.position} yaw {Camera.main.transform.eulerAngles.y:F0}");
        s.AppendLine($"network: {network.networkAddress}, {NetworkServer.connections.Count} connection(s), frame rate {Application.targetFrameRate}, renderers on {renderers.Count(r => r.enabled)} of {renderers.Length}");
        s.AppendLine($"hud: \"{canvas.debugTxt.text}\" | slot 1 {Slot(canvas.weapon1Img, canvas.weaponSlot1Selected)} | slot 2 {Slot(canvas.weapon2Img, canvas.weaponSlot2Selected)} | gun controls {OnOff(canvas.gunControls[0].activeSelf)}");
        s.AppendLine($"crosshair: arms alpha {crosshair.up.GetComponent<Image>().color.a:F2}, centre alpha {crosshair.center.color.a:F2}, spread {crosshair.curSpace:F1}, {(crosshair.center.color.g == 0 ? "red" : "white")}");
        s.AppendLine($"loot panel {OnOff(canvas.lootPanel.gameObject.activeSelf)}, toggler {OnOff(canvas.lootPanelToggler.activeSelf)}{(canvas.lootPanel.gameObject.activeSelf ? Rows(lootRows) : "")}");
        s.AppendLine($"inventory {OnOff(canvas.inventory.gameObject.activeSelf)}{Rows(canvas.inventory.itemsParent)}");
        foreach (var w in player.weapons)
            s.AppendLine($"gun {w.gunData.Name}: {(w.gameObject.activeSelf ? "in hand" : w.weaponInBack.gameObject.activeSelf ? "on the back at " + w.weaponInBack.localPosition : "away")}, rounds {w.roundsInMag}/{w.gunData.roundsPerMag}, mag {OnOff(w.mag.activeSelf)}, flash {OnOff(w.muzzleFlash.activeInHierarchy)}");
        // Bullet holes are found by the name Instantiate gives a copy; each one's facing is its
        // rotation applied to up.
        var decals = Object.FindObjectsOfType<Transform>().Where(d => d.name == "bulletHole(Clone)").Select(d => $" at {d.position} facing {d.rotation * Vector3.up}");
        s.AppendLine($"world: mag in hand {OnOff(Object.FindObjectsOfType<playerAnimPropsManager>()[0].fakeMagInHand.activeSelf)}, dropped mags {Object.FindObjectsOfType<Rigidbody>().Length}, shot line {shotLine.GetPosition(1).z:F0}, decals{string.Concat(decals)}");
        foreach (var l in Debug.log) s.AppendLine("log: " + l);
        // The log is emptied after printing, so each screen shows only the lines since the one
        // before.
        Debug.log.Clear();
        return s.ToString();
    }
}
