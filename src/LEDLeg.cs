/*
 * One LED leg that remembers the wire port under it. CheckPort and ShootRay both cast a ray from
 * the origin transform through the leg's own position, aimed at the WirePort and Touchpad layers
 * respectively.
 */
using UnityEngine;

public class LEDLeg : MonoBehaviour
{
    public bool isPositive;
    public WirePort attachedPort
    {
        get
        {
            return touchedPort;
        }
    }
    public LEDLight parent;
    [SerializeField]private WirePort touchedPort;
    [SerializeField] private Transform origin;
    public bool AttachableToWirePort
    {
        get
        {
            // True only when a port was found and is still free.
            return touchedPort != null && !touchedPort.Occupied;
        }
    }

    public Vector3 GetPortPosition
    {
        get
        {
            // Requires touchedPort to be set.
            return touchedPort.transform.position;
        }
    }
    public void Connect()
    {

    }

    public void Disconnect()
    {
        if (touchedPort != null)
        {
            touchedPort = null;
        }
    }

    public void CheckPort()
    {
        RaycastHit info;

        Ray ray = new Ray(origin.position, transform.position - origin.position);
        int layerMask = 1 << LayerMask.NameToLayer("WirePort");
        if (Physics.Raycast(ray, out info, Mathf.Infinity, layerMask))
        {
            WirePort port = info.transform.GetComponent<WirePort>();
            // Occupied and battery ports are not taken, and the previous touchedPort is kept in
            // that case.
            if (!port.Occupied && !port.IsBattery)
            {
                touchedPort = port;
            }
        }
        else
        {
            // A miss clears the remembered port.
            touchedPort = null;
        }
    }

    /// <summary>
    /// Shoot Ray from component's origin towards component's leg position
    /// </summary>
    /// <returns></returns>
    public RaycastHit ShootRay()
    {
        RaycastHit info;

        Ray ray = new Ray(origin.position, transform.position - origin.position);
        int layerMask = 1 << LayerMask.NameToLayer("Touchpad");
        if (Physics.Raycast(ray, out info, Mathf.Infinity, layerMask))
        {

        }

        return info;
    }
}
