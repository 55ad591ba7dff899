/*
 * Handles the board's per-frame input: each Update reads the mouse or first touch into a shared
 * screen position and double-click timer, then runs either the wire routine or the component
 * routine, chosen by the current mode. In wire mode a press is tested first against UI graphics,
 * then the Component layer, then the WirePort layer. Pressing a free port spawns a Wire and
 * switches to PLACE_WIRE, where its end follows the pointer until release and
 * ValidateWirePlacement then connects or destroys it. Pressing a movable component switches to
 * component mode, where it is dragged until release and ValidateComponentPlacement installs it or
 * drops it in the trash. While the back dialog is open, none of this runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    // Variables
    private enum INPUT_TYPE { Mouse, Touch }
    /// <summary>
    /// Sub-state of wire mode: INTERACT_OBJECT waits for a new press, and PLACE_WIRE drags a wire
    /// that has just been spawned.
    /// </summary>
    private enum COMMAND_DYNAMIC { INTERACT_OBJECT, PLACE_WIRE }
    /// <summary>
    /// Phase shared by wire and component dragging: START follows the pointer each frame, and END
    /// runs validation once on the frame after release.
    /// </summary>
    private enum COMPONENT_PLACEMENT_PHASE { START, END }
    private INPUT_TYPE inputType;
    [SerializeField] private GameObject backDialogBox;
    [SerializeField] private Button openBackDialogBox;
    [SerializeField] private Button closeBackDialogBox;
    [SerializeField] private Button confirmQuitButton;
    [SerializeField] private bool mouseOnly;
    /// <summary>
    /// Picks the update routine each frame; finishing a component placement always sets it back to
    /// WIRE_MODE.
    /// </summary>
    [SerializeField] private MODES_DYNAMIC currentCommands;
    [SerializeField] private COMMAND_DYNAMIC cmdDynamic;
    [SerializeField] private COMPONENT_PLACEMENT_PHASE placementPhase;
    /// <summary>
    /// Port the wire being drawn starts from; set when a free port is pressed and cleared by
    /// ValidateWirePlacement.
    /// </summary>
    private WirePort selectedWirePort;
    private float selectedWireDuration = 0.0f;

    private Wire selectedWire;
    [SerializeField] private WireManager wireManager;
    /// <summary>
    /// Two-point line shown from the start port to the pointer while a wire is drawn; hidden again
    /// after validation.
    /// </summary>
    [SerializeField] private LineRenderer wireTracer;
    [SerializeField] private GraphicRaycaster gRay;
    [SerializeField] private EventSystem eSystem;
    /// <summary>
    /// Component being dragged; set by InteractObject and cleared once placement is validated or
    /// the press needs no drag.
    /// </summary>
    [SerializeField] private BaseComponent selectedComponent;


    /// <summary>
    /// Screen position of the held mouse or first touch; it keeps its last value on frames with
    /// neither, so validation after release uses the final drag point.
    /// </summary>
    private Vector3 inputPosition;

    private float previousClickTime = 0.0f;
    /// <summary>
    /// Seconds between the two most recent presses, compared with doubleClickDelta to spot double
    /// clicks.
    /// </summary>
    public float clickDelta = 0.0f;
    /// <summary>
    /// Presses closer than this count as a double click, e.g. presses at 5.00 s and 5.15 s give
    /// clickDelta 0.15, which is below 0.2.
    /// </summary>
    const float doubleClickDelta = 0.2f;

    // Start is called before the first frame update
    private void Start()
    {
        // Starts in wire mode waiting for a press, with mouse input assumed until a touch is seen.
        cmdDynamic = COMMAND_DYNAMIC.INTERACT_OBJECT;
        placementPhase = COMPONENT_PLACEMENT_PHASE.START;
        inputType = INPUT_TYPE.Mouse;
        selectedWirePort = null;
        selectedWireDuration = 0.0f;
        selectedWire = null;
        currentCommands = MODES_DYNAMIC.WIRE_MODE;
        // An open dialog also halts input handling, because Update checks it before doing anything
        // else.
        openBackDialogBox.onClick.AddListener(() =>
        {
            backDialogBox.SetActive(true);
        });

        confirmQuitButton.onClick.AddListener(() =>
        {
            SceneManager.LoadScene("main menu");
        });

        closeBackDialogBox.onClick.AddListener(() =>
        {
            backDialogBox.SetActive(false);
        });
    }
    // Update is called once per frame
    private void Update()
    {
        // Check if Button back Pressed
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is read before the dialog guard, so it can close the dialog as well as open
            // it.
            backDialogBox.SetActive(!backDialogBox.activeSelf);
        }
        // Do not run any lines below if dialog box is openned
        if (!backDialogBox.activeSelf)
        {
            // Must run before the mode routine so that inputPosition and clickDelta are current
            // for this frame.
            DynamicInputType(); // Check what input type to be used

            switch (currentCommands)
            {
                case MODES_DYNAMIC.WIRE_MODE:
                    WIRE_MODE_UPDATE();
                    break;

                case MODES_DYNAMIC.COMPONENT_MODE:
                    COMPONENT_MODE_UPDATE();
                    break;

                // Zoom mode runs the same placement routine as component mode.
                case MODES_DYNAMIC.ZOOM_MODE:
                    COMPONENT_MODE_UPDATE();
                    break;

                default:
                    break;
            }

        }
    }

    #region INPUTS
    private void DynamicInputType()
    {
        // A held mouse button wins over touches; GetKey is true on every frame it is held, so the
        // position follows a drag.
        if (Input.GetKey(KeyCode.Mouse0))
        {
            inputType = INPUT_TYPE.Mouse;
            inputPosition = Input.mousePosition;

            if (Input.GetKeyDown(KeyCode.Mouse0))
            {
                // Only on the press frame: time since the previous press, then that press becomes
                // the new reference.
                clickDelta = Time.realtimeSinceStartup - previousClickTime;
                previousClickTime = Time.realtimeSinceStartup;
            }
        }
        else if (Input.touchCount > 0)
        {
            inputType = INPUT_TYPE.Touch;
            // Only the first touch is read; any others are ignored.
            inputPosition = Input.touches[0].position;

            if (Input.touches[0].phase == TouchPhase.Began)
            {
                clickDelta = Time.realtimeSinceStartup - previousClickTime;
                previousClickTime = Time.realtimeSinceStartup;
            }
        }
    }
    #endregion INPUTS
    #region UPDATES_FUNCTIONS
    private void WIRE_MODE_UPDATE()
    {

        switch (cmdDynamic)
        {
            case COMMAND_DYNAMIC.INTERACT_OBJECT:
                // Reacts to a new press only; holding the button does nothing in this state.
                if (IsClick())
                    InteractObject();

                break;

            case COMMAND_DYNAMIC.PLACE_WIRE:
                switch (placementPhase)
                {
                    case COMPONENT_PLACEMENT_PHASE.START:
                        // The wire end follows the pointer until release, and validation then runs
                        // on the next frame.
                        MoveActiveWire();
                        if (InputEnded())
                        {
                            placementPhase = COMPONENT_PLACEMENT_PHASE.END;
                        }
                        break;

                    case COMPONENT_PLACEMENT_PHASE.END:
                        // Validation runs exactly once before the state returns to waiting for a
                        // press.
                        ValidateWirePlacement();
                        cmdDynamic = COMMAND_DYNAMIC.INTERACT_OBJECT;
                        break;

                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }

    private void COMPONENT_MODE_UPDATE()
    {
        switch (placementPhase)
        {
            case COMPONENT_PLACEMENT_PHASE.START:
                // Relies on selectedComponent having been set by InteractObject before this mode
                // was entered.
                MoveActiveComponent();
                if (InputEnded())
                {
                    placementPhase = COMPONENT_PLACEMENT_PHASE.END;
                }
                break;

            case COMPONENT_PLACEMENT_PHASE.END:
                ValidateComponentPlacement();
                cmdDynamic = COMMAND_DYNAMIC.INTERACT_OBJECT;
                // After placement, control returns to wire mode waiting for the next press.
                currentCommands = MODES_DYNAMIC.WIRE_MODE;

                break;

            default:
                break;
        }
    }
    #endregion UPDATES_FUNCTIONS

    #region BOOLEANS
    /// <summary>
    /// Tells if it's a Click
    /// </summary>
    /// <returns></returns>
    private bool IsClick()
    {
        if (inputType == INPUT_TYPE.Mouse)
        {
            // True only in the frame the left button goes down.
            return Input.GetKeyDown(KeyCode.Mouse0);
        }
        else
        {
            return Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began;
        }
    }

    /// <summary>
    /// Tells if button has been released
    /// </summary>
    /// <returns></returns>
    private bool InputEnded()
    {
        if (inputType == INPUT_TYPE.Mouse)
        {
            // True only in the frame the left button is released.
            return Input.GetKeyUp(KeyCode.Mouse0);
        }
        else
        {
            // No touch left counts as released, as when the finger was lifted while the back dialog
            // was open.
            return Input.touchCount == 0 || Input.touches[0].phase == TouchPhase.Ended || Input.touches[0].phase == TouchPhase.Canceled;
        }
    }

    /// <summary>
    /// Tells whether something in UI has been clicked
    /// </summary>
    /// <returns></returns>
    private bool UIInteracted()
    {
        // Graphic raycast at Input.mousePosition; any hit means the press belongs to the UI and
        // the board ignores it.
        PointerEventData pointer = new PointerEventData(eSystem);
        pointer.position = Input.mousePosition;

        List<RaycastResult> graphicsHit = new List<RaycastResult>();
        gRay.Raycast(pointer, graphicsHit);
        if (graphicsHit.Count > 0)
        {
            return true;
        }
        return false;
    }
    #endregion BOOLEANS
    #region USER_INTERACTION
    /// <summary>
    /// If a port is clicked, attempt to draw out wires
    /// </summary>
    private void InteractObject()
    {
        // Presses over UI elements are not passed to the board.
        if (!UIInteracted())
        {
            RaycastHit info;
            Ray ray = Camera.main.ScreenPointToRay(inputPosition);

            bool checkLineWire = true;
            // Check if Component
            int layerMaskComponent = 1 << LayerMask.NameToLayer("Component");
            if (Physics.Raycast(ray, out info, Mathf.Infinity, layerMaskComponent))
            {
                // Assumes every collider on the Component layer carries a BaseComponent.
                selectedComponent = info.transform.gameObject.GetComponent<BaseComponent>();
                // if component is movable
                if (selectedComponent.IsMovable)
                {
                    bool install = false;
                    bool uninstall = false;
                    // For an installed LED, a double click lifts it out, a single click on an LED
                    // connected at both ends only cycles its color, and a single click on a partly
                    // connected LED drags it without uninstalling, so its positive leg can be
                    // moved.
                    if (selectedComponent.Installed && selectedComponent.tag == "LED")
                    {
                        LEDLight light = (LEDLight)selectedComponent;
                        if (clickDelta < doubleClickDelta)
                        { // Double click to remove LED light
                            install = true;
                            uninstall = true;
                        }
                        else
                        {

                            // Do not allow movement if leds are attached on both endpoint
                            if (light.positiveConnected && light.negativeConnected)
                            {
                                light.ChangeToNextColor();
                            }
                            else
                            {
                                install = true;
                            }
                        }
                    }
                    else
                    {
                        // Any other movable component, or an LED not yet installed, is picked up
                        // and uninstalled.
                        install = true;
                        uninstall = true;
                    }

                    // Removing component from board
                    if (install)
                    {
                        // From the next frame Update routes to component placement, which starts
                        // in the follow-the-pointer phase.
                        currentCommands = MODES_DYNAMIC.COMPONENT_MODE;
                        placementPhase = COMPONENT_PLACEMENT_PHASE.START;
                        if (uninstall)
                            selectedComponent.Uninstall();
                    }
                    else
                    {
                        // A color change needs no drag, so the selection is dropped.
                        selectedComponent = null;
                    }
                    // Once a movable component is handled, the wire port check below is skipped.
                    checkLineWire = false;
                }
                else // re-simulate if something has been touched on the baord
                {
                    // Pressing a non-movable Battery re-runs the simulation with true; other
                    // non-movable components only clear the selection and fall through to the port
                    // check.
                    if (selectedComponent.tag == "Battery")
                    {
                        WireManager.Instance.SimulateElectricity(true);
                    }
                    selectedComponent = null;
                }

            }
            if (checkLineWire)
            {
                int layerMaskWirePort = 1 << LayerMask.NameToLayer("WirePort");
                // Same ray, now tested only against ports.
                if (Physics.Raycast(ray, out info, Mathf.Infinity, layerMaskWirePort))
                {
                    WirePort port = info.transform.GetComponent<WirePort>();
                    // Check if a port has no wire on-top of it
                    if (!port.Occupied)
                    {
                        selectedWirePort = port;
                        wireTracer.enabled = true;
                        wireTracer.SetPositions(new Vector3[2]); // initialize two points for the line renderer
                        // Both tracer points sit at the hit port and hit point, shifted in z by
                        // WireManager.Z_OFFSET.
                        wireTracer.SetPosition(0, info.transform.position + new Vector3(0, 0, WireManager.Z_OFFSET));
                        wireTracer.SetPosition(1, info.point + new Vector3(0, 0, WireManager.Z_OFFSET));
                        // The next frame takes the PLACE_WIRE branch, where the wire end follows
                        // the pointer.
                        cmdDynamic = COMMAND_DYNAMIC.PLACE_WIRE;
                        placementPhase = COMPONENT_PLACEMENT_PHASE.START;

                        // Instantiate wire for tracing
                        selectedWire = Instantiate(wireManager.prefab_WIRE, wireManager.transform).GetComponent<Wire>();
                        // The new wire's start end is placed on the port; its line stays hidden
                        // until UpdateLineRenderer runs after a successful connection.
                        selectedWire.SetEndPosition(0, selectedWirePort.transform.position);
                    }
                    else
                    {
                        // If port has a wire on-top of it, double click to remove said wire.
                        // Do actions if user has doule clicked
                        if (clickDelta < doubleClickDelta)
                        {
                            Wire wire = port.Wire;
                            if (wire != null)
                            {
                                wire.Disconnect();
                                Destroy(wire.gameObject);
                                wireManager.SimulateElectricity(false);
                            }
                        }
                        else
                        {
                            // change color of the wire
                            if (port.Wire != null)
                                port.Wire.ChangeToNextColor();
                        }
                    }
                }
            }
        }
    }

    private void MoveActiveWire()
    {
        RaycastHit info;
        Ray ray = Camera.main.ScreenPointToRay(inputPosition);

        // Only hits on the Touchpad layer move the end, so a pointer off the pad leaves it where
        // it was.
        int layerMask = 1 << LayerMask.NameToLayer("Touchpad");
        if (Physics.Raycast(ray, out info, Mathf.Infinity, layerMask))
        {
            Vector3 newPos = info.point;
            // Depth is set to Z_OFFSET here, not added to the hit depth.
            newPos.z = WireManager.Z_OFFSET;

            wireTracer.SetPosition(1, newPos);
            selectedWire.SetEndPosition(1, newPos);
        }
    }
    private void MoveActiveComponent()
    {
        RaycastHit info;
        Ray ray = Camera.main.ScreenPointToRay(inputPosition);

        int layerMask = 1 << LayerMask.NameToLayer("Touchpad");
        if (Physics.Raycast(ray, out info, Mathf.Infinity, layerMask))
        {
            // If selected component is LED Light
            if (selectedComponent.tag == "LED")
            {
                LEDLight led = (LEDLight)selectedComponent;
                if (led.Installed)
                {
                    led.SetPositivePosition(info.point);
                }
                else
                {
                    selectedComponent.transform.position = info.point;
                    led.UpdateLineRenderer();
                }
            }
            else
            {
                // Other components move to the hit point, and the tracer's second point follows
                // them.
                wireTracer.SetPosition(1, info.point);
                selectedComponent.transform.position = info.point;
            }
        }
    }

    // Check for valid placement of wires
    private void ValidateWirePlacement()
    {
        RaycastHit info;
        Ray ray = Camera.main.ScreenPointToRay(inputPosition);


        // The release point is tested against ports only.
        int layerMask = 1 << LayerMask.NameToLayer("WirePort");
        bool destroy = false;
        if (Physics.Raycast(ray, out info, Mathf.Infinity, layerMask))
        {
            WirePort port = info.transform.GetComponent<WirePort>();
            // Check if destination port is occupied or not, and that it is not the starting port
            if (!port.Occupied && port != selectedWirePort)
            {
                // Connect both ports, despawn wire tracer
                // Spawn prefab wires
                selectedWire.Connect(selectedWirePort, port);
                selectedWire.UpdateLineRenderer();
                wireManager.SimulateElectricity(false);
            }
            else
            {
                destroy = true;
            }
        }
        else
        {
            destroy = true;
        }

        // destroy the wire gameObject
        if (destroy)
        {
            Destroy(selectedWire.gameObject);
        }

        // The selection and tracer are always cleared, so the next press starts fresh.
        selectedWire = null;
        selectedWirePort = null;
        wireTracer.enabled = false;
    }

    private void ValidateComponentPlacement()
    {
        // Do a raycast to UI element touchpad to processed whether it installed or not
        bool removeComponent = false;

        #region UI_RAYCASTING
        // Graphic raycast at Input.mousePosition; a graphic tagged Trash deletes the component.
        PointerEventData pointer = new PointerEventData(eSystem);
        pointer.position = Input.mousePosition;

        List<RaycastResult> graphicsHit = new List<RaycastResult>();
        gRay.Raycast(pointer, graphicsHit);

        foreach (RaycastResult gra in graphicsHit)
        {
            if (gra.gameObject.tag == "Trash")
            {
                removeComponent = true;
                break;
            }
        }
        #endregion UI_RAYCASTING

        // Otherwise, raycast touchpad, place component and make its state to be "installed"
        RaycastHit info;
        Ray ray = Camera.main.ScreenPointToRay(inputPosition);

        int layerMask = 1 << LayerMask.NameToLayer("Touchpad");

        // Trash wins over the touchpad; if neither is hit, Install is not called and the component
        // stays where it was dropped.
        if (removeComponent)
        {
            Destroy(selectedComponent.gameObject);
        }
        else if (Physics.Raycast(ray, out info, Mathf.Infinity, layerMask))
        {
            selectedComponent.Install();
        }

        // The simulation re-runs after every placement, then the selection is cleared.
        wireManager.SimulateElectricity(false);
        selectedComponent = null;
    }
    #endregion USER_INTERACTION


}
