using UnityEngine;
[System.Serializable]
public class ICGate
{
    [SerializeField] private WirePort[] connection;
    /// <summary>
    /// Creates an ICGate 
    /// </summary>
    /// <param name="pins"></param>
    /// <param name="type"></param>
    private ICGate(int pins, ICGateType type)
    {
        //create connection array,len based on pins
        connection = new WirePort[pins];

        //get the type of the ic
        if (type == ICGateType.NOR)
        {
            // NOR uses pin 0 as output and other types use the last pin, e.g. 14 pins gives index
            // 13.
            OutputIndex = 0;
        }
        else
        {
            //set output pin as last pin
            OutputIndex = connection.Length - 1;
        }
    }

    public WirePort[] Connection => connection;
    public int ConnectionLength => connection.Length;
    public WirePort OutputPort => connection[OutputIndex];

    public int OutputIndex { get; private set; }
    /// <summary>
    /// Reads the output port, so that pin must be connected or this throws.
    /// </summary>
    public bool OutputHasConnection => !(OutputPort.CurrentValue == Value_Current.None);
    /// <summary>
    /// Connects a wire port to the ICGate
    /// </summary>
    /// <param name="index"></param>
    /// <param name="port"></param>
    public void Connect(int index, WirePort port)
    {
        // index must lie in 0 to pin count minus 1.
        connection[index] = port;
    }

    /// <summary>
    /// Called when the gate is uninstalled
    /// </summary>
    public void Disconnect()
    {
        //home all connections
        foreach (WirePort port in connection)
        {
            if (port != null)
                port.DisconnectIC();
        }
        //clear connection
        connection = new WirePort[connection.Length];
    }
    /// <summary>
    /// Only pin 0 is checked, so the gate counts as connected once its first pin is set.
    /// </summary>
    public bool IsConnected => connection[0] != null;

    /// <summary>
    /// Static func for creating ICGATE instances
    /// </summary>
    /// <param name="pinAmount"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static ICGate Create(int pinAmount, ICGateType type)
    {
        // The constructor is private, so instances come only from here.
        return new ICGate(pinAmount, type);
    }
    
}
