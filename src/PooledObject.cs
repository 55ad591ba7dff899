using UnityEngine;

// simple marker class
public class PooledObject : MonoBehaviour
{
    /// <summary>
    /// Reference to the pool this instance is tied to.
    /// </summary>
    public simpleobjectpool_lg pool;
}
