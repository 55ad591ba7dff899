/*
 * Battery part whose two wire ports carry the positive and negative values into the wiring. Start
 * sets each port's group and value, registers the ports with WireManager and records itself as
 * ActiveBattery. OnDestroy deregisters the battery.
 */
using UnityEngine;

public class Battery : BaseComponent
{
    public static Battery ActiveBattery { get; private set; }
    [SerializeField] private WirePort[] ports; //0 Positive, 1 Negative
    [SerializeField] private MeshRenderer curRend;

    /// <summary>
    /// Destroys any wire attached to either port before disconnecting both ports.
    /// </summary>
    public void Disconnect()
    {
        Wire positive = ports[0].Wire, negative= ports[1].Wire;
        if (positive != null) Destroy(positive.gameObject);
        if (negative != null) Destroy(negative.gameObject);
        ports[0].Disconnect();
        ports[1].Disconnect();
    }

    public bool PositiveHasWire => ports[0].WirePlaced;
    public bool NegativeHasWire => ports[1].WirePlaced;

    public WirePort PositivePort => ports[0];

    public WirePort NegativePort => ports[1];

    // Start is called before the first frame update
    void Start()
    {
        //init battery
        ports[0].SetParent(ports[0].transform.parent.GetComponent<WirePortGroup>());
        ports[1].SetParent(ports[1].transform.parent.GetComponent<WirePortGroup>());

        ports[0].CurrentValue = Value_Current.Positive;
        ports[1].CurrentValue = Value_Current.Negative;

        WireManager.Instance.InitializeBattery(ports);

        LightUp(false);

        ActiveBattery = this;
    }

    private void OnDestroy()
    {
        WireManager.Instance.DeInitBattery();
    }

    /// <summary>
    /// Shows the lit state by tinting the material white, otherwise gray; Start calls it with the
    /// unlit state.
    /// </summary>
    public void LightUp(bool lit = false)

    {
        if(lit)
        {
            curRend.material.color = Color.white;
        }
        else
        {
            curRend.material.color = Color.gray;
        }
    }

   
}
