/*
 * A wire between two ports, index 0 the start and index 1 the end, with end meshes and a line kept
 * at Z_OFFSET depth. Ends are positioned freely while the wire is dragged; Connect records both
 * ports and registers the wire on each, and UpdateLineRenderer then shows the line that Start hid.
 */
using UnityEngine;

public class Wire : MonoBehaviour
{
    static Color[] colorLists = new Color[]
    {
        Color.red,
        Color.blue,
        Color.yellow,
        Color.green
    };

    private int colorIndex;

    WirePort[] wirePorts = new WirePort[2];
    [SerializeField] LineRenderer lineRenderer;
    [SerializeField] MeshRenderer[] ends;

    public void ChangeToNextColor()
    {
        colorIndex++;
        if (colorIndex >= colorLists.Length)
            colorIndex = 0;

        SetColor(colorLists[colorIndex]);
    }

    public WirePort GetWirePort(int index)
    {
        return wirePorts[index];
    }

    public int GetIndex(WirePort portValue)
    {
        int index;
        // Returns 0 for the start port, 1 for the end port, and -1 for any other port.
        if (wirePorts[0] == portValue)
        {
            index = 0; // negative
        }
        else if (wirePorts[1] == portValue)
        {
            index = 1; // positive
        }
        else
        {
            index = -1;
        }

        return index;
    }
    /// <summary>
    /// Returns the opposite wire port based on 'from' signal
    /// </summary>
    /// <param name="from"></param>
    /// <returns></returns>
    public WirePort GetOppositeWirePort(WirePort from)
    {
        // Any port other than wirePorts[0], including one not on this wire, yields wirePorts[0].
        return wirePorts[0] == from ? wirePorts[1] : wirePorts[0];
    }

    public void SetEndPosition(int index, Vector3 position)
    {
        position.z = WireManager.Z_OFFSET;
        ends[index].transform.position = position;
         
    }
    // Start is called before the first frame update
    void Start()
    {
        lineRenderer.enabled = false;
        SetColor(colorLists[colorIndex]);
    }

    public void Connect(WirePort start, WirePort end)
    {
        wirePorts[0] = start;
        wirePorts[1] = end;
        SetEndPosition(0, start.transform.position);
        SetEndPosition(1, end.transform.position);
        start.SetWire(this);
        end.SetWire(this);
    }

    public void Disconnect()
    {
        // Needs both ports set by Connect.
        wirePorts[0].Disconnect();
        wirePorts[1].Disconnect();
    }

    public void SetColor(Color color)
    {
        foreach (MeshRenderer mesh in ends)
        {
            mesh.material.color = color;
        }

        // The line uses the same color with its red channel halved, so it differs from the end
        // meshes.
        color.r *= 0.5f;
        lineRenderer.material.color = color;
    }

    public void UpdateLineRenderer()
    {
        Vector3[] newPositions = new Vector3[] {
            wirePorts[0].transform.position,
            wirePorts[1].transform.position,
        };

        // The line lies at the wire depth, where SetEndPosition also puts the end meshes.
        newPositions[0].z = WireManager.Z_OFFSET;
        newPositions[1].z = WireManager.Z_OFFSET;

        SetEndPosition(0, newPositions[0]);
        SetEndPosition(1, newPositions[1]);

        lineRenderer.SetPositions(newPositions);
        // The line becomes visible only here, after both ports are known.
        lineRenderer.enabled = true;
    }
}
