/*
 * Simulates current flowing through the wired board and checks integrated-circuit connections
 * before submission. Each registered group is wrapped in a WirePortGroupChecker that carries a
 * visited flag. A simulation first resets the non-battery groups and clears every flag, then
 * floods values depth-first from both battery groups, then lets each powered IC drive its gate
 * outputs and floods again from those outputs. When two different non-None values meet, a shared
 * flag halts propagation and every non-battery group is set to Negative_Positive. The static
 * Instance, set in Awake, lets groups register themselves from their own Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WireManager : MonoBehaviour {

    [SerializeField]
    private Button submitButton;

    [SerializeField]
    private GameObject notificationBox;

    [SerializeField]
    private Button closeNotificationBox;
    [SerializeField]
    private Text notificationText;

    public GameObject prefab_WIRE;
    /// <summary>
    /// Set by RunElectricity or CheckIC when two different non-None values meet; while it is true,
    /// RunElectricity returns at once, and SimulateElectricity clears it after marking the
    /// conflict.
    /// </summary>
    private bool neutralizeElectricity;

    [SerializeField]
    private WirePort positiveStart;
    [SerializeField]
    private WirePort negativeStart;

    [SerializeField]
    private List<IntegratedCircuit> integratedCircuits = new List<IntegratedCircuit>();


    public static float Z_OFFSET {
        get { return -0.2f; }
    }
    public static WireManager Instance { get; private set; }

    void Awake() {
        // A later instance replaces an earlier one; WirePortGroup.Start relies on this being set
        // before it registers.
        Instance = this;
    }
    private void Start() {

        closeNotificationBox.onClick.AddListener(CloseErrorNotification);

        submitButton.onClick.AddListener(SubmitConnection);

        // The simulation stays off until the battery is pressed.
        SimulateMode = false;
    }
    
    public List<IntegratedCircuit> IntegratedCircuits {
        get { return integratedCircuits; }
    }


    #region Wire_Port_Group
    /// <summary>
    /// One checker per group: AddWirePortGroup skips groups already present, so registering a group
    /// again still leaves one entry.
    /// </summary>
    private List<WirePortGroupChecker> wirePortGroups = new List<WirePortGroupChecker>();

    public void AddWirePortGroup(WirePortGroup group) {

        if (!ContainsGroup(group)) {

            wirePortGroups.Add(new WirePortGroupChecker(group));
        }
    }
    public void RemoveWirePortGroup(WirePortGroup group) {

        bool operationComplete = false;

        for (int i = 0; i < wirePortGroups.Count && !operationComplete; i++) {

            if(wirePortGroups[i].group == group) {

                operationComplete = true;
                // Removes the first checker for the group, which GetChecker looks up again.
                wirePortGroups.Remove(GetChecker(group));
            }
        }
    }
    public bool ContainsGroup(WirePortGroup group) {

        bool doesContain = false;

        for (int i = 0; i < wirePortGroups.Count && !doesContain; i++) {

            if (wirePortGroups[i].group == group) {
                doesContain = true;
            }
        }

        return doesContain;
    }
    /// <summary>
    /// Returns null when the group was never registered.
    /// </summary>
    public WirePortGroupChecker GetChecker(WirePortGroup group) {

        WirePortGroupChecker foundGroup = null;

        for (int i = 0; i < wirePortGroups.Count && foundGroup == null; i++) {

            if(wirePortGroups[i].group == group) {

                foundGroup = wirePortGroups[i];
            }
        }

        return foundGroup;
    }

    /// <summary>
    /// Marks the group as visited for the current flood; a group that was never registered is
    /// ignored.
    /// </summary>
    public void CheckGroup(WirePortGroup group) {

        bool operationComplete = false;

        for(int i = 0; i < wirePortGroups.Count && !operationComplete; i++) {

            if(wirePortGroups[i].group == group) {

                wirePortGroups[i].hasBeenChecked = true;
            }
        }
    }
    /// <summary>
    /// Returns false for unregistered groups, so RunElectricity treats them as not yet visited.
    /// </summary>
    public bool IsGroupChecked(WirePortGroup group) {

        bool isChecked = false;

        for (int i = 0; i < wirePortGroups.Count && !isChecked; i++) {

            if(wirePortGroups[i].group == group && wirePortGroups[i].hasBeenChecked) {

                isChecked = true;
            }
        }

        return isChecked;
    }
    #endregion

    /// <summary>
    /// Expects index 0 to hold the positive port and index 1 the negative port.
    /// </summary>
    public void InitializeBattery(WirePort[] batteryPorts) {

        positiveStart = batteryPorts[0];
        negativeStart = batteryPorts[1];
    }
    public void DeInitBattery() {

        positiveStart = null;
        negativeStart = null;
    }

    public bool SimulateMode { get; private set; }

    /// <summary>
    /// Pressing the battery toggles SimulateMode and its light; other callers only rerun the
    /// simulation in the current mode, so wiring changes can refresh the result.
    /// </summary>
    public void SimulateElectricity(bool isBattery = false) {

        //If specifically calling via pressing Battery
        if (isBattery) {

            SimulateMode = !SimulateMode;

            Battery.ActiveBattery.LightUp(SimulateMode);

        }

        //Reset all wires (make sure items do not conflict with electricity sims)
        ResetAllValues(Value_Current.None);

        //If True, Run sim
        if (SimulateMode) {


            // With no battery ports set there is nothing to propagate from, and the groups stay at
            // None after the reset above.
            if (positiveStart == null && negativeStart == null) {

                return;
            }

            //both sides
            RunElectricity(positiveStart.Parent);
            RunElectricity(negativeStart.Parent);

            if (neutralizeElectricity) {
                // On a conflict every non-battery group shows Negative_Positive, and the flag is
                // cleared so the next run starts fresh.
                ResetAllValues(Value_Current.Negative_Positive);
                neutralizeElectricity = false;
            }
            else {

                if(integratedCircuits.Count > 0) {

                    // Only powered ICs drive outputs; after an IC conflict no later gate
                    // propagates, because CheckIC's loop and RunElectricity both test the flag.
                    foreach(IntegratedCircuit ic in integratedCircuits) {

                        if (ic.isPowered) {

                            CheckIC(ic);
                        }
                    }

                    if (neutralizeElectricity) {
                        ResetAllValues(Value_Current.Negative_Positive);
                        neutralizeElectricity = false;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Reports only the first problem found: an unpowered IC takes precedence, otherwise the first
    /// IC with broken LED pins. For pins [3, 5] on the second IC, the message lists "3, 5" after
    /// the placement text for 2. Nothing is shown when every IC passes.
    /// </summary>
    public void SubmitConnection() {


        bool hasInvalidIC = false;

        bool icNotConnected = false;
        bool canContinue = false;

        string notificationMsg = "*message not initialized*";

        // The index i is passed 1-based to NumberUtility.ToPlacement.
        for (int i = 0; i < integratedCircuits.Count && !hasInvalidIC; i++) {

            if (!integratedCircuits[i].isPowered) {

                notificationMsg = NumberUtility.ToPlacement(i + 1) + " Integrated Circuit is not powered on.";
                hasInvalidIC = true;
            }
        }

        if (!hasInvalidIC) {

            // canContinue ends the loop at the first IC that has broken pins.
            for (int i = 0; i < integratedCircuits.Count && !canContinue; i++) {

                int[] brokenPins = integratedCircuits[i].BrokenPinsWithLED();

                Debug.Log(brokenPins.Length);

                if (brokenPins.Length > 0) {

                    canContinue = true;
                    string pins = string.Empty;

                    for (int j = 0; j < brokenPins.Length; j++) {

                        if (pins != string.Empty) {

                            pins += ", ";
                        }

                        pins += brokenPins[j];
                    }

                    notificationMsg = NumberUtility.ToPlacement(i + 1) + " Integrated Circuit has invalid or missing connection on pins: " + pins + ".";
                }
            }
        }


        if(hasInvalidIC || canContinue) {

            // Missing UI references are skipped instead of throwing.
            if (notificationBox != null) {

                notificationBox.SetActive(true);

                if(notificationText != null) {

                    notificationText.text = notificationMsg;
                }
            }
        }
    }
    public void CloseErrorNotification() {

        if (notificationBox != null) {

            notificationBox.SetActive(false);
        }
    }

    public void DisableElectricity() {

        ResetAllValues(Value_Current.None);
        SimulateMode = false;
    }
    /// <summary>
    /// Battery groups keep their own value; every visited flag is cleared so a new flood can reach
    /// all groups again.
    /// </summary>
    public void ResetAllValues(Value_Current value) {

        foreach (WirePortGroupChecker group in wirePortGroups) {

            //for each, check if has battery, if not, change value
            if (!group.group.IsBattery) {
                group.group.currentValue = value;
            }
            group.hasBeenChecked = false;
        }
    }

    /// <summary>
    /// For each gate, an output that already carries a value other than the gate's logic result is
    /// a conflict; otherwise the result is written to the output group and flooded from there.
    /// Example: an output group already Positive from the battery while the gate yields Negative
    /// sets the flag.
    /// </summary>
    public void CheckIC(IntegratedCircuit ic) {

        for (int i = 0; i < ic.Gates.Length && !neutralizeElectricity; i++) {

            if(ic.Gates[i].OutputPort.CurrentValue != Value_Current.None && ic.Gates[i].OutputPort.CurrentValue != ic.GET_LOGIC_RESULT(i)) {

                neutralizeElectricity = true;
            }
            else {
                ic.Gates[i].OutputPort.Parent.currentValue = ic.GET_LOGIC_RESULT(i);

                RunElectricity(ic.Gates[i].OutputPort.Parent);
            }
        }
    }

    /// <summary>
    /// Depth-first flood: each unvisited neighbour reached through a wire takes start's value and
    /// is explored in turn, so every group connected to start ends with start's value unless a
    /// conflict halts the walk.
    /// </summary>
    private void RunElectricity(WirePortGroup start) {

        if (neutralizeElectricity) {

            return;
        }
        CheckGroup(start);

        // The loop runs over a copy of the wire list made by ToArray.
        Wire[] wires = start.ConnectedWires.ToArray();

        foreach(Wire wire in wires) {

            WirePortGroup nextGroup = null;

            // Picks the end of the wire that is not in start; a wire with both ends in start gives
            // no neighbour.
            if(wire.GetWirePort(0).Parent != start) {

                nextGroup = wire.GetWirePort(0).Parent;

            }
            else if(wire.GetWirePort(1).Parent != start) {

                nextGroup = wire.GetWirePort(1).Parent;
            }

            if (nextGroup != null && !IsGroupChecked(nextGroup)) {

                // Both halves test the same condition: the two values differ and neither is None.
                if ((nextGroup.currentValue != start.currentValue && nextGroup.currentValue != Value_Current.None && start.currentValue != Value_Current.None) ||
                    (start.currentValue != nextGroup.currentValue && start.currentValue != Value_Current.None && nextGroup.currentValue != Value_Current.None)) {

                    neutralizeElectricity = true;
                }
                else {

                    // If start is None, this also overwrites the neighbour with None.
                    nextGroup.currentValue = start.currentValue;

                    RunElectricity(nextGroup);
                }
            }
        }
    }
}
