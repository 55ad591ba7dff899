/*
 * Holds the shared electrical value, wires and LEDs for a set of child WirePorts, which read and
 * write currentValue through it. On Start it becomes the parent of every child port and registers
 * with WireManager.Instance, so WireManager must have run Awake first.
 */
using System.Collections.Generic;
using UnityEngine;

public class WirePortGroup : MonoBehaviour {

    /// <summary>
    /// Battery groups keep their value when WireManager resets all values.
    /// </summary>
    [SerializeField]
    private bool batteryGroup;

    public Value_Current currentValue;

    private List<LEDLight> ledAttached = new List<LEDLight>();

    public bool IsBattery {
        get { return batteryGroup; }
    }
    public List<LEDLight> LEDAttached {
        get { return ledAttached; }
    }
    public bool HasLEDAttached {
        get { return ledAttached.Count > 0; }
    }
    public void AttachLED(LEDLight led) {
        ledAttached.Add(led);
    }
    public void RemoveLED(LEDLight led) {
        ledAttached.Remove(led);
    }

    private List<Wire> connectedWires = new List<Wire>();

    public List<Wire> ConnectedWires {
        get { return connectedWires; }
    }
    /// <summary>
    /// Duplicates are skipped, so each wire appears at most once and RunElectricity follows it once
    /// per group.
    /// </summary>
    public void ConnectWire(Wire wire) {

        if (!connectedWires.Contains(wire)) {

            connectedWires.Add(wire);
        }
    }
    public void RemoveWire(Wire wire) {
        connectedWires.Remove(wire);
    }



    void Start() {

        SetParents();
        WireManager.Instance.AddWirePortGroup(this);
    }

    private void SetParents() {

        // Includes ports on this object as well as on nested children.
        WirePort[] wirePorts = GetComponentsInChildren<WirePort>();

        foreach(WirePort wirePort in wirePorts) {

            wirePort.SetParent(this);
        }
    }
}
