/*
 * An LED whose two legs snap onto wire ports; its light is on only while the legs sit on negative
 * and positive current. Install works in two stages, each casting a ray from wireOrigin toward a
 * leg end: the negative leg first, then the positive leg once the negative is connected. Reset and
 * Uninstall disconnect both ports and return the legs to rest. Update polls CheckLegs every frame.
 */
using UnityEngine;

public class LEDLight : BaseComponent
{
    /// <summary>
    /// Depth by which the model is raised, applied as a negative local z in Start.
    /// </summary>
    private const float liftValue = 0.5f;
    static Color[] colorLists = new Color[]
    {
        Color.red,
        Color.blue,
        Color.yellow,
        Color.green
    };

    private int colorIndex;

    [SerializeField] private MeshRenderer[] attachedRenderers;
    [SerializeField] private GameObject lightComponent;
    [SerializeField] private Transform model;
    [SerializeField] private float distanceToPositive = 0.35f;
    [SerializeField] private LineRenderer lineRenderer;
    [SerializeField] private GameObject[] wire = new GameObject[2];
    [SerializeField] private GameObject wireOrigin;
    /// <summary>
    /// Index 0 is the negative leg's port and index 1 the positive leg's; null means not connected.
    /// </summary>
    [SerializeField] private WirePort[] portsConnected = new WirePort[2];
    private bool turnOn = false;

    public void ChangeToNextColor()
    {
        // Cycles through the four colors and wraps, e.g. index 3 goes back to 0.
        colorIndex++;
        if (colorIndex >= colorLists.Length)
            colorIndex = 0;

        SetColor(colorLists[colorIndex]);
    }

    /// <summary>
    /// Check If negative size is already occupied with LED Light
    /// </summary>
    public bool negativeConnected
    {
        get
        {
            return portsConnected[0] != null;
        }
    }

    /// <summary>
    /// Check If positive side is already occupied with LED Light
    /// </summary>
    public bool positiveConnected
    {
        get
        {
            return portsConnected[1] != null;
        }
    }

    public bool IsTurnedOn
    {
        get
        {
            return turnOn;
        }
    }

    private void Start()
    {
        lightComponent.SetActive(turnOn);
        SetColor(colorLists[colorIndex]);
        // Reset puts both legs at their rest positions and redraws the leg line before the model
        // is lifted.
        Reset();

        // Set model to be lifted the value of liftValue (constant)
        model.localPosition = new Vector3(0, 0, -liftValue);

    }

    void SetColor(Color color)
    {
        // Set New Color to light mesh and light component
        foreach (MeshRenderer mesh in attachedRenderers)
        {
            mesh.material.color = color;
        }
        // Assumes the first child of lightComponent carries a Light.
        lightComponent.transform.GetChild(0).GetComponent<Light>().color = color;
    }
    public override void Install()
    {
        #region INSTALL_NEGATIVE
        if (!negativeConnected)
        {
            // Shoot ray from wire origin towards wire's negative end
            RaycastHit info;
            Ray ray = new Ray(wireOrigin.transform.position, wire[0].transform.position - wireOrigin.transform.position);
            int layerMask = 1 << LayerMask.NameToLayer("WirePort");
            // The ray only reaches 10 units.
            if (Physics.Raycast(ray, out info, 10, layerMask))
            {
                WirePort port = info.transform.GetComponent<WirePort>();

                // Connect and compensate for position
                if (!port.Occupied && !port.IsBattery)
                {
                    portsConnected[0] = port;
                    port.ConnectLED(this, false);
                    // Shifts the LED so that the hit point lands on the port center in x and y,
                    // e.g. port (2,3) and hit (2.1,2.9) give a shift of (-0.1,0.1).
                    Vector3 offset = port.transform.position - info.point;
                    offset.z = 0;
                    transform.position += offset;
                }

                UpdateLineRenderer();
                installed = true;
            }
        }
        #endregion INSTALL_NEGATIVE

        #region INSTALL_POSITIVE
        // Runs in the same call right after a successful negative connection, so one Install can
        // connect both legs.
        if (!positiveConnected && negativeConnected)
        {
            // Shoot ray from wire origin towards wire's Positive end
            RaycastHit info;
            Ray ray = new Ray(wireOrigin.transform.position, wire[1].transform.position - wireOrigin.transform.position);
            Debug.DrawRay(ray.origin, ray.direction * 10, Color.red, 1);
            int layerMask = 1 << LayerMask.NameToLayer("WirePort");
            if (Physics.Raycast(ray, out info, 10, layerMask))
            {
                WirePort port = info.transform.GetComponent<WirePort>();
                // The leg end moves to the hit point even if the port is then refused.
                wire[1].transform.position = info.point;


                // Connect and compensate for position
                if (!port.Occupied)
                {
                    portsConnected[1] = port;
                    port.ConnectLED(this, true);

                    Vector3 offset = transform.position - wire[0].transform.position;
                    // Places the body at distanceToPositive along the line from the negative end
                    // to the positive end, keeping its earlier offset, e.g. ends at x=0 and x=1
                    // give 0.35 plus that offset.
                    transform.position = (Vector3.Lerp(wire[0].transform.position, wire[1].transform.position, distanceToPositive)) + offset;

                    wire[0].transform.position = (portsConnected[0].transform.position);
                    wire[1].transform.position = (portsConnected[1].transform.position);
                }


                UpdateLineRenderer();
            }
        }
        #endregion INSTALL_POSITIVE
    }
    public void SetPositivePosition(Vector3 pos)
    {
        wire[1].transform.position = pos;
        UpdateLineRenderer();
    }
    public void Reset()
    {
        foreach (WirePort port in portsConnected)
        {
            if (port != null)
            {
                port.DisconnectLED(this);
            }
        }

        portsConnected[0] = null;
        portsConnected[1] = null;
        // Rest pose: the negative end one unit down in local y, the positive end at the local
        // origin.
        wire[0].transform.localPosition = new Vector3(0, -1, 0);
        wire[1].transform.localPosition = new Vector3(0, 0, 0);
        UpdateLineRenderer();
    }

    public void UpdateLineRenderer()
    {
        // Three-point line: negative end, then the wire origin, then the positive end.
        Vector3[] newPositions = new Vector3[] {
            wire[0].transform.position,
            wireOrigin.transform.position,
            wire[1].transform.position
        };

        lineRenderer.SetPositions(newPositions);
    }
    public override void Uninstall()
    {
        Reset();
        installed = false;
    }

    public void CheckLegs()
    {
        // Lit only when installed, with both legs connected, the negative port carrying Negative
        // current and the positive port carrying Positive current.
        if (installed && positiveConnected && negativeConnected
            && portsConnected[0].CurrentValue == Value_Current.Negative && portsConnected[1].CurrentValue == Value_Current.Positive)
        {
            turnOn = true;
        }
        else
        {
            turnOn = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        CheckLegs(); // Check legs for current flow
        lightComponent.SetActive(turnOn); // display light
    }
}
