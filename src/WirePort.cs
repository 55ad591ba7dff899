/*
 * Represents one connection point on the board. It records its wire and whether an LED, IC or
 * battery terminal occupies it, while its electrical value lives in the parent WirePortGroup, so
 * all ports of a group share one value. The parent must be set by the group before values or wires
 * are used.
 */
using UnityEngine;

public class WirePort : MonoBehaviour {

    private WirePortGroup parent;

    /// <summary>
    /// Reads and writes the parent group's value, so it fails if the parent is not yet set.
    /// </summary>
    public Value_Current CurrentValue {
        get { return parent.currentValue; }
        set { parent.currentValue = value; }
    }

    private Wire connectedWire;

    [SerializeField]
    private WirePort_Type portType;

    #region Properties and Components
    public WirePortGroup Parent { get { return parent; } }
    public void SetParent(WirePortGroup value) { parent = value; }

    public Wire Wire {
        get { return connectedWire; }
    }
    /// <summary>
    /// Also registers the wire with the group so RunElectricity can follow it.
    /// </summary>
    public void SetWire(Wire wire) {
        connectedWire = wire;

        parent.ConnectWire(wire);
    }
    /// <summary>
    /// Removes the wire from the group before clearing the reference.
    /// </summary>
    public void Disconnect() {
        parent.RemoveWire(connectedWire);
        connectedWire = null;
    }

    /// <summary>
    /// Records the LED's polarity on this port and adds the LED to the group's list.
    /// </summary>
    public void ConnectLED(LEDLight led, bool isPositive) {

        portType = isPositive ? WirePort_Type.LED_CONNECTED_POSITIVE : WirePort_Type.LED_CONNECTED_NEGATIVE;
        parent.AttachLED(led);
    }
    public void DisconnectLED(LEDLight led) {
        portType = WirePort_Type.NORMAL;
        parent.RemoveLED(led);
    }



    public void ConnectIC() {
        portType = WirePort_Type.IC_CONNECTED;
    }
    public void DisconnectIC() {
        portType = WirePort_Type.NORMAL;
    }

    public bool LEDNegative {
        get { return portType == WirePort_Type.LED_CONNECTED_NEGATIVE; }
    }
    public bool LEDPositive {
        get { return portType == WirePort_Type.LED_CONNECTED_POSITIVE; }
    }
    public bool LEDPlaced {
        get { return LEDNegative || LEDPositive; }
    }

    /// <summary>
    /// Battery types come only from the serialized field; no method here sets them.
    /// </summary>
    public bool IsBatteryPositive {
        get { return portType == WirePort_Type.BATTERY_POSITIVE; }
    }
    public bool IsBatteryNegative {
        get { return portType == WirePort_Type.BATTERY_NEGATIVE; }
    }
    public bool IsBattery {
        get { return IsBatteryPositive || IsBatteryNegative; }
    }

    public bool IsICConnected {
        get { return portType == WirePort_Type.IC_CONNECTED; }
    }

    public bool WirePlaced {
        get { return connectedWire != null; }
    }


    /// <summary>
    /// A port that holds a wire, an LED or an IC counts as taken.
    /// </summary>
    public bool Occupied {
        get { return WirePlaced || LEDPlaced || IsICConnected; }
    }

    #endregion

    /// <summary>
    /// Editor-only view of the group's value: blue for Negative, red for Positive, black otherwise.
    /// </summary>
    private void OnDrawGizmos() {

        if(parent != null) {

            if(CurrentValue == Value_Current.Negative) {

                Gizmos.color = Color.blue;
            }
            else if(CurrentValue == Value_Current.Positive) {

                Gizmos.color = Color.red;
            }
            else {
                Gizmos.color = Color.black;
            }

            Gizmos.DrawSphere(transform.position, 0.1f);
        }
    }



    private void Update() {
        
        // The wire on a battery port is redrawn every frame.
        if(IsBattery && WirePlaced) {

            connectedWire.UpdateLineRenderer();
        }
    }
}
public enum WirePort_Type {

    NORMAL,
    BATTERY_POSITIVE,
    BATTERY_NEGATIVE,
    LED_CONNECTED_POSITIVE,
    LED_CONNECTED_NEGATIVE,
    IC_CONNECTED

}
/// <summary>
/// Negative_Positive marks groups after a conflict.
/// </summary>
public enum Value_Current {  
    None, //0
    Negative, //1
    Positive, //2
    Negative_Positive //3
}
public enum ICGateType {
    AND,
    OR,
    NOT,
    NOR,
    NAND
}
public enum MODES_DYNAMIC {
    WIRE_MODE,
    COMPONENT_MODE,
    ZOOM_MODE
}
