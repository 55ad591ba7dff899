// The "Simulator" scene and its prefab assets, built in code in a layout that meets the scripts'
// raycasts: a camera at 60 pixels a unit, the board of ports, the battery, the managers, the UI along
// the top edge with Trash in the bottom-right corner, and the parts the dropdown spawns.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class SimulatorScene
{
    public static readonly List<WirePort> Ports = new List<WirePort>();
    public static readonly List<WirePortGroup> Groups = new List<WirePortGroup>();
    public static TMP_Dropdown Dropdown;
    public static Transform SpawnPoint;
    public static GameObject ArrowLeft, ArrowRight, ArrowUp, ArrowDown, ResetDialog, BackDialog, NotificationBox;
    public static Button ZoomIn, ZoomOut, Submit, CloseNotification, OpenReset, ResetButton, CloseReset, OpenBack, CloseBack, ConfirmBack;
    public static Text NotificationText;

    /// <summary>The dropdown lists the chips in ICGateType order after its empty first option, then the LED.</summary>
    public const int LedOption = 6;

    /// <summary>World points, with the camera at rest: the battery's body and the Trash image.</summary>
    public static readonly Vector3 BatteryPoint = new Vector3(-6, 0), TrashPoint = new Vector3(5.5f, -4.5f);

    public static void Build()
    {
        // Clearing first keeps ports from an earlier build out of Port's lookups after a rebuild.
        Ports.Clear();
        Groups.Clear();
        int component = LayerMask.NameToLayer("Component");

        GameObject eye = Host.Make("Main Camera", null, new Vector3(0, 0, -10));
        eye.tag = "MainCamera";
        Camera camera = eye.AddComponent<Camera>();
        // Size 5 makes the 600-pixel height 10 units, or 60 pixels a unit; the 800-pixel width
        // then spans x from about -6.67 to 6.67.
        camera.orthographicSize = 5;
        camera.pixelWidth = 800;
        camera.pixelHeight = 600;

        // The board: a touchpad whose top face is z = 0, a group of three ports above and below the
        // middle in each column, and a rail along the top and the bottom.
        GameObject board = Host.Make("Board", null, Vector3.zero, LayerMask.NameToLayer("Touchpad"));
        // A centre at z 0.5 with depth 1 puts the board's face toward the camera at z = 0.
        Box(board, new Vector3(0, 0, 0.5f), new Vector3(16, 10, 1));
        for (int x = -4; x <= 4; x++)
        {
            // Chip pins stand over y = 0.5 and -0.5, the inner port of each group, so a centred
            // chip has every pin in its own column group.
            Group("Top " + x, board.transform, new Vector3(x, 0.5f), new Vector3(x, 1.5f), new Vector3(x, 2.5f));
            Group("Bottom " + x, board.transform, new Vector3(x, -0.5f), new Vector3(x, -1.5f), new Vector3(x, -2.5f));
        }
        // Range(-4, 9) yields x = -4 to 4, giving nine ports on each rail.
        Group("Top rail", board.transform, Enumerable.Range(-4, 9).Select(x => new Vector3(x, 3.5f)).ToArray());
        Group("Bottom rail", board.transform, Enumerable.Range(-4, 9).Select(x => new Vector3(x, -3.5f)).ToArray());

        GameObject battery = Host.Make("Battery", null, BatteryPoint, component);
        battery.tag = "Battery";
        // Spanning z -1 to 0, the battery's collider stands in front of the board's face.
        Box(battery, new Vector3(0, 0, -0.5f), new Vector3(1, 2, 1));
        Group("Battery +", battery.transform, new Vector3(-6, 2)).Set("batteryGroup", true);
        Group("Battery -", battery.transform, new Vector3(-6, -2)).Set("batteryGroup", true);
        // Port looks ports up by position in the Ports list, so it works only after Group has made
        // them.
        WirePort plus = Port(-6, 2).Set("portType", WirePort_Type.BATTERY_POSITIVE);
        WirePort minus = Port(-6, -2).Set("portType", WirePort_Type.BATTERY_NEGATIVE);
        battery.AddComponent<Battery>().Set("isStationary", true).Set("ports", new[] { plus, minus })
            .Set("curRend", battery.AddComponent<MeshRenderer>());

        GameObject canvas = Host.Make("Canvas");
        GraphicRaycaster raycaster = canvas.AddComponent<GraphicRaycaster>();
        ArrowLeft = Arrow("Left", canvas, 0);
        ArrowRight = Arrow("Right", canvas, 40);
        ArrowUp = Arrow("Up", canvas, 80);
        ArrowDown = Arrow("Down", canvas, 120);
        ZoomIn = Host.MakeButton("Zoom in", canvas.transform, new Rect(160, 560, 40, 40));
        ZoomOut = Host.MakeButton("Zoom out", canvas.transform, new Rect(200, 560, 40, 40));
        Submit = Host.MakeButton("Submit", canvas.transform, new Rect(260, 560, 80, 40));
        OpenReset = Host.MakeButton("Reset", canvas.transform, new Rect(340, 560, 80, 40));
        OpenBack = Host.MakeButton("Back", canvas.transform, new Rect(420, 560, 80, 40));
        GameObject dropdown = Host.Make("Parts", canvas.transform);
        dropdown.AddComponent<Image>().screenRect = new Rect(520, 560, 280, 40);
        Dropdown = dropdown.AddComponent<TMP_Dropdown>();
        GameObject trash = Host.Make("Trash", canvas.transform);
        trash.tag = "Trash";
        trash.AddComponent<Image>().screenRect = new Rect(690, 0, 110, 90);

        // Both button slots lie inside the panel rect (200, 150, 400, 300) that every dialog uses.
        Rect left = new Rect(220, 170, 100, 40), right = new Rect(480, 170, 100, 40);
        NotificationBox = Panel("Notification", canvas);
        CloseNotification = Host.MakeButton("Close", NotificationBox.transform, left);
        NotificationText = Host.Make("Message", NotificationBox.transform).AddComponent<Text>();
        NotificationText.screenRect = new Rect(200, 250, 400, 200);
        ResetDialog = Panel("Reset dialog", canvas);
        CloseReset = Host.MakeButton("Close", ResetDialog.transform, left);
        ResetButton = Host.MakeButton("Reset", ResetDialog.transform, right);
        BackDialog = Panel("Back dialog", canvas);
        CloseBack = Host.MakeButton("Close", BackDialog.transform, left);
        ConfirmBack = Host.MakeButton("Confirm", BackDialog.transform, right);
        NotificationBox.SetActive(false);
        BackDialog.SetActive(false);

        WireManager wires = Host.Make("WireManager").AddComponent<WireManager>().Set("submitButton", Submit)
            .Set("notificationBox", NotificationBox).Set("closeNotificationBox", CloseNotification)
            .Set("notificationText", NotificationText).Set("prefab_WIRE", WirePrefab());
        LineRenderer tracer = Host.Make("Wire tracer").AddComponent<LineRenderer>();
        tracer.enabled = false;
        Host.Make("GameManager").AddComponent<GameManager>().Set("wireManager", wires).Set("wireTracer", tracer)
            .Set("gRay", raycaster).Set("eSystem", Host.Make("EventSystem").AddComponent<EventSystem>())
            .Set("backDialogBox", BackDialog).Set("openBackDialogBox", OpenBack)
            .Set("closeBackDialogBox", CloseBack).Set("confirmQuitButton", ConfirmBack);

        SpawnPoint = Host.Make("Spawn point").transform;
        // This order must match the dropdown's options after the empty first one.
        GameObject[] parts = { Chip(ICGateType.AND), Chip(ICGateType.OR), Chip(ICGateType.NOT), Chip(ICGateType.NOR), Chip(ICGateType.NAND), Led() };
        ComponentManager manager = Host.Make("ComponentManager").AddComponent<ComponentManager>()
            .Set("components", parts).Set("dropdown", Dropdown).Set("spawnPoint", SpawnPoint);
        Dropdown.onValueChanged.AddListener(manager.ChangeValue);

        // The zoom range starts at 5, the orthographic size set above.
        CameraController controller = Host.Make("CameraController").AddComponent<CameraController>()
            .Set("TARGET", camera).Set("ct", eye.transform).Set("zoomSpeed", 2f).Set("min_zoom", 5f).Set("max_zoom", 8f)
            .Set("movementSpeed", 3f).Set("leftBorder", -5f).Set("rightBorder", 5f).Set("topBorder", 5f).Set("bottomBorder", -5f)
            .Set("BmoveLeft", ArrowLeft.GetComponent<CameraHelper>()).Set("BmoveRight", ArrowRight.GetComponent<CameraHelper>())
            .Set("BmoveUp", ArrowUp.GetComponent<CameraHelper>()).Set("BmoveDown", ArrowDown.GetComponent<CameraHelper>());
        ZoomIn.onClick.AddListener(controller.ZoomIn);
        ZoomOut.onClick.AddListener(controller.ZoomOut);

        Host.Make("ResetSimulator").AddComponent<ResetSimulator>().Set("dialogBox", ResetDialog)
            .Set("openDialogBoxButton", OpenReset).Set("reset", ResetButton).Set("closeDialogBoxButton", CloseReset);
    }

    public static WirePort Port(float x, float y)
    {
        // Matches within 0.01 in x and y and ignores z; First throws when no port is there.
        return Ports.First(port => Math.Abs(port.transform.position.x - x) < 0.01f && Math.Abs(port.transform.position.y - y) < 0.01f);
    }

    /// <summary>Picks a part in the dropdown and drags it from where it spawned to a board point.</summary>
    public static T Place<T>(int option, Vector3 at) where T : BaseComponent
    {
        Host.Pick(Dropdown, option);
        // Takes SpawnPoint's last child as the part the pick just spawned.
        T part = SpawnPoint.GetChild(SpawnPoint.childCount - 1).GetComponent<T>();
        Host.Drag(part.transform.position, at);
        return part;
    }

    /// <summary>A chip centred at column 0, its Vcc and GND wired from the battery through the rails.</summary>
    public static IntegratedCircuit PoweredChip(ICGateType type)
    {
        // The +1 skips the dropdown's empty first option.
        IntegratedCircuit chip = Place<IntegratedCircuit>((int)type + 1, Vector3.zero);
        // Battery + at (-6, 2) is wired to the top rail, and battery - at (-6, -2) to the bottom
        // rail.
        Host.Drag(new Vector3(-6, 2), new Vector3(-4, 3.5f));
        Host.Drag(new Vector3(-6, -2), new Vector3(-4, -3.5f));
        // Pin 14 (Vcc) sits over column -3 on top and pin 7 (GND) over column 3 below, so each
        // wire runs from a rail into that pin's group.
        Host.Drag(new Vector3(-3, 3.5f), new Vector3(-3, 2.5f));
        Host.Drag(new Vector3(3, -3.5f), new Vector3(3, -1.5f));
        return chip;
    }

    /// <summary>
    /// The working circuit: an AND chip with both inputs of its first gate (pins 1 and 2) on the top
    /// rail, and an LED from its output (pin 3) to the bottom rail.
    /// </summary>
    public static LEDLight WorkingCircuit()
    {
        PoweredChip(ICGateType.AND);
        // Pins 1 and 2 stand over columns -3 and -2, so these wires take the top rail to both
        // inputs.
        Host.Drag(new Vector3(-2, 3.5f), new Vector3(-3, -1.5f));
        Host.Drag(new Vector3(-1, 3.5f), new Vector3(-2, -1.5f));
        // (-1, -2.5) is in pin 3's column group, below the output.
        return Place<LEDLight>(LedOption, new Vector3(-1, -2.5f));
    }

    static WirePortGroup Group(string name, Transform parent, params Vector3[] at)
    {
        GameObject group = Host.Make(name, parent);
        foreach (Vector3 position in at)
        {
            GameObject port = Host.Make("WirePort", group.transform, position, LayerMask.NameToLayer("WirePort"));
            // Ports are 0.4 wide on a 1-unit grid, so neighbouring ports never overlap.
            Box(port, Vector3.zero, new Vector3(0.4f, 0.4f, 0.2f));
            Ports.Add(port.AddComponent<WirePort>());
        }
        Groups.Add(group.AddComponent<WirePortGroup>());
        return Groups[Groups.Count - 1];
    }

    static void Box(GameObject go, Vector3 center, Vector3 size)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
    }

    static GameObject Arrow(string name, GameObject canvas, float x)
    {
        GameObject arrow = Host.Make(name, canvas.transform);
        arrow.AddComponent<Image>().screenRect = new Rect(x, 560, 40, 40);
        arrow.AddComponent<CameraHelper>();
        return arrow;
    }

    /// <summary>A panel over the middle of the screen.</summary>
    static GameObject Panel(string name, GameObject canvas)
    {
        GameObject panel = Host.Make(name, canvas.transform);
        panel.AddComponent<Image>().screenRect = new Rect(200, 150, 400, 300);
        return panel;
    }

    static GameObject Asset(string name, string layer = "Default")
    {
        GameObject root = Host.Make(name, null, Vector3.zero, LayerMask.NameToLayer(layer));
        Engine.MarkAsset(root);
        return root;
    }

    static GameObject Chip(ICGateType type)
    {
        GameObject chip = Asset(type + " chip", "Component");
        // At 7 units wide (x -3.5 to 3.5) it covers all seven pin columns; z -0.8 to -0.2 keeps it
        // in front of the ports, which span z -0.1 to 0.1.
        Box(chip, new Vector3(0, 0, -0.5f), new Vector3(7, 1, 0.6f));
        // pins[0..6] are pins 1 to 7, left to right along the bottom; pins[7..13] are pins 14 down to 8,
        // left to right along the top. Each looks down (+z) onto the port beneath it.
        GameObject[] pins = new GameObject[14];
        // Pin 1 is at x -3 and pin 7 at x 3, both at y -0.5.
        for (int i = 0; i < 7; i++) pins[i] = Host.Make("Pin " + (i + 1), chip.transform, new Vector3(i - 3, -0.5f, -0.5f));
        // Each name is 21 - i, so pins[7] is pin 14 at x -3 and pins[13] is pin 8 at x 3.
        for (int i = 7; i < 14; i++) pins[i] = Host.Make("Pin " + (21 - i), chip.transform, new Vector3(i - 10, 0.5f, -0.5f));
        IntegratedCircuit ic = chip.AddComponent<IntegratedCircuit>().Set("pins", pins);
        ic.gateType = type;
        // A NOT gate has one input and one output, so 2 pins; the other gates have two inputs and
        // an output.
        ic.pinPerGate = type == ICGateType.NOT ? 2 : 3;
        return chip;
    }

    static GameObject Led()
    {
        GameObject led = Asset("LED", "Component");
        led.tag = "LED";
        Box(led, new Vector3(0, 0, -0.75f), new Vector3(0.4f, 0.4f, 1.5f));
        GameObject origin = Host.Make("Wire origin", led.transform, new Vector3(0, 0, -1));
        GameObject negative = Host.Make("Negative leg", led.transform);
        GameObject positive = Host.Make("Positive leg", led.transform);
        GameObject model = Host.Make("Model", led.transform);
        GameObject light = Host.Make("Light", led.transform);
        Host.Make("Glow", light.transform).AddComponent<Light>();
        LineRenderer legs = led.AddComponent<LineRenderer>();
        legs.positionCount = 3;
        led.AddComponent<LEDLight>().Set("attachedRenderers", new[] { model.AddComponent<MeshRenderer>() })
            .Set("lightComponent", light).Set("model", model.transform).Set("lineRenderer", legs)
            .Set("wire", new[] { negative, positive }).Set("wireOrigin", origin);
        return led;
    }

    static GameObject WirePrefab()
    {
        GameObject wire = Asset("Wire");
        MeshRenderer[] ends = { Host.Make("End 0", wire.transform).AddComponent<MeshRenderer>(), Host.Make("End 1", wire.transform).AddComponent<MeshRenderer>() };
        wire.AddComponent<Wire>().Set("lineRenderer", wire.AddComponent<LineRenderer>()).Set("ends", ends);
        return wire;
    }
}
