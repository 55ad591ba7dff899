using System.Collections.Generic;
using UnityEngine;

public class IntegratedCircuit : BaseComponent
{
    #region Private Field
    [SerializeField]
    private GameObject[] pins;

    [SerializeField]
    private ICGate[] gates;

    [SerializeField]
    private WirePort positivePort, groundedPort;

    private const int GROUNDED_PIN_INDEX = 6;
    private const int VCC_PIN_INDEX = 7;
    private const string WIRE_PORT_LAYER = "WirePort";
    #endregion


    #region Public Field
    public bool install, uninstall;
    public int pinPerGate;
    public ICGateType gateType;
    public ICGate[] Gates { get { return gates; } }

    public bool GroundConnectedProperly
    {
        // Requires an assigned port carrying Negative. A null port reads as not grounded.
        get { return groundedPort != null && groundedPort.CurrentValue == Value_Current.Negative; }
    }

    public bool VccConnectedProperly
    {
        // Requires an assigned port carrying Positive.
        get { return positivePort != null && positivePort.CurrentValue == Value_Current.Positive; }
    }

    public bool isPowered
    {
        // Powered only when both the ground and Vcc rules hold at once.
        get { return GroundConnectedProperly && VccConnectedProperly; }
    }
    #endregion

    #region Private Methods
    // Start is called before the first frame update
    private void Start()
    {
        // - 2 for GND & Vcc
        int gateNumber = (pins.Length - 2) / pinPerGate;
        // Replaces any gates assigned in the inspector.
        gates = new ICGate[gateNumber];

        for (int i = 0; i < gateNumber; i++)
        {
            gates[i] = ICGate.Create(pinPerGate, gateType);
        }

        // Registers with WireManager so the chip is tracked while alive. OnDestroy removes it
        // again.
        WireManager.Instance.IntegratedCircuits.Add(this);

    }

    private void OnDestroy()
    {
        // Ports are released before deregistering, so no wire port stays locked by a destroyed
        // chip.
        Uninstall();
        WireManager.Instance.IntegratedCircuits.Remove(this);
    }

    private void OnDrawGizmos()
    {
        if (pins != null && pins.Length > 0)
        {
            for (int i = 0; i < pins.Length; i++)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(pins[i].transform.position, 0.1f);
            }
        }
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Readable name of the gate type this IC holds
    /// </summary>
    /// <returns></returns>
    public string GetICName()
    {
        // Returned when gateType matches none of the cases.
        string name = "*name not initialized*";

        switch (gateType)
        {
            case ICGateType.AND:
                name = "AND gate";
                break;
            case ICGateType.NAND:
                name = "NAND gate";
                break;
            case ICGateType.NOR:
                name = "NOR gate";
                break;
            case ICGateType.NOT:
                name = "NOT gate";
                break;
            case ICGateType.OR:
                name = "OR gate";
                break;
        }

        return name;
    }

    /// <summary>
    /// This method should be called per frame update
    /// </summary>
    /// <returns></returns>
    public int[] BrokenPinsWithLED()
    {
        List<int> brokenPinIndices = new List<int>();
        for (int i = 0; i < gates.Length; i++)
        {
            // only check and count the output with LED attached
            if (gates[i].OutputPort.Parent.HasLEDAttached)
            {
                bool _isPortOpen = false;
                // Stops at the first attached LED that is not lit, so one dark LED marks the whole
                // output as broken.
                for (int j = 0; j < gates[i].OutputPort.Parent.LEDAttached.Count && !_isPortOpen; j++)
                {
                    // Legs are rechecked before IsTurnedOn is read, so the lit state reflects the
                    // current placement.
                    gates[i].OutputPort.Parent.LEDAttached[j].CheckLegs();
                    _isPortOpen = !gates[i].OutputPort.Parent.LEDAttached[j].IsTurnedOn;
                }

                
                if (_isPortOpen)
                {
                    // the color lead pin
                    int pinIndex = i * pinPerGate + gates[i].OutputIndex + 1;
                    // Numbers 7 to 13 are flipped onto 13 down to 7, the top row's pin numbers.
                    // Any other number is reported as computed.
                    switch (pinIndex)
                    {
                        case 7:
                            pinIndex = 13;
                            break;
                        case 8:
                            pinIndex = 12;
                            break;
                        case 9:
                            pinIndex = 11;
                            break;
                        case 10:
                            pinIndex = 10;
                            break;
                        case 11:
                            pinIndex = 9;
                            break;
                        case 12:
                            pinIndex = 8;
                            break;
                        case 13:
                            pinIndex = 7;
                            break;
                        default:
                            break;
                    }
                    brokenPinIndices.Add(pinIndex);
                }
            }
        }
        return brokenPinIndices.ToArray();
    }

    public override void Install()
    {
        base.Install();
        // Both power pins must sit over free wire ports before any signal pin is probed. Otherwise
        // nothing is connected.
        if (WirePortLocatedAt(GROUNDED_PIN_INDEX) && WirePortLocatedAt(VCC_PIN_INDEX))
        {
            int gateIndex = 0, pinIndex = 0;
            bool lacking = false;
            // for every pin there must be a port
            while (gateIndex < gates.Length && !lacking)
            {
                // start from left to right, n pin for an gate
                pinIndex = 0;
                do
                {
                    // get global index
                    int k = gateIndex * pinPerGate + pinIndex;

                    // The index is shifted once for each power port that is already assigned.
                    if (groundedPort != null)
                        k++;
                    if (positivePort != null)
                        k++;

                    Ray checkPortRay = new Ray(pins[k].transform.position, pins[k].transform.forward);
                    RaycastHit hit;
                    // A port another component holds counts as missing, so no two components share a
                    // hole.
                    if (Physics.Raycast(checkPortRay, out hit, 10f, 1 << LayerMask.NameToLayer(WIRE_PORT_LAYER)) && !hit.transform.GetComponent<WirePort>().Occupied)
                    {
                        // hit something with WirePort mask
                        WirePort wp = hit.transform.GetComponent<WirePort>();
                        // The port is locked for the IC as soon as a ray finds it, before it is
                        // known which pin owns it.
                        wp.ConnectIC();

                        // for either grounded or positive, don't connect the port in the gate class
                        // for potential wire stealing
                        if (k == GROUNDED_PIN_INDEX)
                        {
                            groundedPort = wp;

                            groundedPort.ConnectIC();
                        }
                        else if (k == VCC_PIN_INDEX)
                        {
                            positivePort = wp;

                            positivePort.ConnectIC();
                        }
                        else
                        {
                            // for regular pins
                            // IC class will lock the wire port for it so no further logic handling needed
                            gates[gateIndex].Connect(pinIndex, wp);

                            // move on to next pin
                            pinIndex++;
                        }
                    }
                    else
                    {
                        // one lacks connect
                        lacking = true;
                    }


                    // if all pins are connected to the wire port of corressponding gate/grounded/positive
                    // move to the next gate for next index
                    if (pinIndex >= pinPerGate)
                    {
                        gateIndex++;
                    }
                    // while not all pins are connected and one of the IC pins are not connected to a wire port
                } while (pinIndex < pinPerGate && !lacking);

            }

            // A partial install is never kept. Every port taken so far is released through
            // Uninstall.
            if (lacking || positivePort == null || groundedPort == null)
            {
                Debug.Log("WTF");
                // something wrong, uninstall all pin connections
                Uninstall();
            }
            else
            {
                // align the IC to the center of port group
                Vector3 centerPosition = (positivePort.transform.position + groundedPort.transform.position) * 0.5f;
                // Only x and y follow the ports, so the chip keeps its own depth.
                centerPosition.z = transform.position.z;

                transform.position = centerPosition;

                // Set only after every pin and both power ports were found.
                installed = true;
            }
        }
    }

    public override void Uninstall()
    {

        // Releases the power ports first and then clears the references. A later isPowered check
        // then reads false until a new install.
        if (groundedPort != null)
        {
            groundedPort.DisconnectIC();
        }
        if (positivePort != null)
        {
            positivePort.DisconnectIC();
        }
        groundedPort = null;
        positivePort = null;
        // Assumes Start has already filled gates. Before that, gates holds only the serialized
        // array.
        foreach (var g in gates)
        {
            g.Disconnect();
        }

        installed = false;
    }

    /// <summary>
    /// Check whether a free WirePort is at the location wanted
    /// </summary>
    /// <param name="pinIndex"></param>
    /// <returns></returns>
    public bool WirePortLocatedAt(int pinIndex)
    {
        Ray checkPortRay = new Ray(pins[pinIndex].transform.position, pins[pinIndex].transform.forward);
        RaycastHit hit;
        WirePort wp = null;

        // Uses a 5-unit reach, while Install probes with 10. A port found here may still be missed
        // there, or the reverse.
        if (Physics.Raycast(checkPortRay, out hit, 5f, 1 << LayerMask.NameToLayer(WIRE_PORT_LAYER)))
        {
            // hit something with WirePort mask
            wp = hit.transform.GetComponent<WirePort>();
            // An occupied port counts as absent, so the chip cannot take a hole another component
            // holds.
            if (wp.Occupied)
                // blocked by other component
                wp = null;

        }

        return wp != null;
    }

    /// <summary>
    /// Get the output of the gate according to the IC's gate type
    /// </summary>
    /// <param name="gateIndex"></param>
    /// <returns></returns>
    public Value_Current GET_LOGIC_RESULT(int gateIndex)
    {
        // Stays None for any gate type not listed.
        Value_Current result = Value_Current.None;

        switch (gateType)
        {
            case ICGateType.AND:
                result = GET_AND_LOGIC(gateIndex);
                break;

            case ICGateType.OR:
                result = GET_OR_LOGIC(gateIndex);
                break;

            case ICGateType.NOT:
                result = GET_NOT_LOGIC(gateIndex);
                break;
            case ICGateType.NOR:
                result = GET_NOR_LOGIC(gateIndex);
                break;
            case ICGateType.NAND:
                result = GET_NAND_LOGIC(gateIndex);
                break;

        }

        return result;
    }

    private Value_Current GET_AND_LOGIC(int gateIndex)
    {
        Value_Current v = Value_Current.None;

        // 2 pins input only, expecting ALL are positive to trigger the positive effect
        if (gates[gateIndex].Connection.Length > 1)
        {
            // Both inputs must be Positive for a Positive result.
            if (gates[gateIndex].Connection[0].CurrentValue == gates[gateIndex].Connection[1].CurrentValue && gates[gateIndex].Connection[0].CurrentValue == Value_Current.Positive)
            {
                // expect ALL to be positive, and result also to be positive
                v = Value_Current.Positive;
            }
            else if (gates[gateIndex].Connection[0].CurrentValue == Value_Current.Negative && gates[gateIndex].Connection[1].CurrentValue != Value_Current.None
                || gates[gateIndex].Connection[0].CurrentValue != Value_Current.None && gates[gateIndex].Connection[1].CurrentValue == Value_Current.Negative)
            {
                // expect IF ANY to be negative, and result also to be negative
                v = Value_Current.Negative;
            }
        }

        return v;
    }

    private Value_Current GET_OR_LOGIC(int gateIndex)
    {
        Value_Current v = Value_Current.None;

        // 2 pins input only, expecting ANY to be positive to trigger the positive effect
        if (gates[gateIndex].Connection.Length > 1)
        {
            // Positive needs one Positive input and the other input driven, so any None input
            // gives None.
            if (gates[gateIndex].Connection[0].CurrentValue == Value_Current.Positive && gates[gateIndex].Connection[1].CurrentValue != Value_Current.None
                || gates[gateIndex].Connection[1].CurrentValue == Value_Current.Positive && gates[gateIndex].Connection[0].CurrentValue != Value_Current.None)
            {
                // expect ANY to be positive, and result also to be positive
                v = Value_Current.Positive;
            }
            else if (gates[gateIndex].Connection[0].CurrentValue == Value_Current.Negative && gates[gateIndex].Connection[1].CurrentValue != Value_Current.None
                || gates[gateIndex].Connection[1].CurrentValue == Value_Current.Negative && gates[gateIndex].Connection[0].CurrentValue != Value_Current.None)
            {
                // expect IF ALL negative, and result also to be negative
                v = Value_Current.Negative;
            }
        }

        return v;
    }

    private Value_Current GET_NOT_LOGIC(int gateIndex)
    {
        // Only Connection[0] is read. A floating input gives None.
        if (gates[gateIndex].Connection[0].CurrentValue == Value_Current.Negative)
        {
            return Value_Current.Positive;
        }
        else if (gates[gateIndex].Connection[0].CurrentValue == Value_Current.Positive)
        {
            return Value_Current.Negative;
        }

        return Value_Current.None;
    }

    private Value_Current GET_NOR_LOGIC(int gateIndex)
    {
        Value_Current v = Value_Current.None;

        // 2 pins input only, expecting ANY to be positive to trigger the negative effect
        if (gates[gateIndex].Connection.Length > 1)
        {
            // Reads Connection[1] and Connection[2], so at least three connections are indexed
            // here.
            if (gates[gateIndex].Connection[1].CurrentValue == Value_Current.Positive && gates[gateIndex].Connection[2].CurrentValue != Value_Current.None
                || gates[gateIndex].Connection[2].CurrentValue == Value_Current.Positive && gates[gateIndex].Connection[1].CurrentValue != Value_Current.None)
            {
                // expect ANY to be positive, and result to be negative
                v = Value_Current.Negative;
            }
            else if (gates[gateIndex].Connection[1].CurrentValue == Value_Current.Negative && gates[gateIndex].Connection[2].CurrentValue != Value_Current.None
                || gates[gateIndex].Connection[2].CurrentValue == Value_Current.Negative && gates[gateIndex].Connection[1].CurrentValue != Value_Current.None)
            {
                // expect IF ALL negative, and result to be positive
                v = Value_Current.Positive;
            }
        }

        return v;
    }

    private Value_Current GET_NAND_LOGIC(int gateIndex)
    {
        // Inverts the AND result. None passes through unchanged.
        if (GET_AND_LOGIC(gateIndex) == Value_Current.Positive)
        {
            return Value_Current.Negative;
        }

        if (GET_AND_LOGIC(gateIndex) == Value_Current.Negative)
        {
            return Value_Current.Positive;
        }

        return Value_Current.None;
    }
    #endregion

}
