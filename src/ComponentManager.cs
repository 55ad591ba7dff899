/*
 * Instantiates a prefab chosen from a dropdown, as a child of spawnPoint, at the main camera's x
 * and y and spawnPoint's z. Awake publishes the instance as a static.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Spawns prefab components
/// </summary>
public class ComponentManager : MonoBehaviour
{
    public static ComponentManager Instance { get; private set; }
    private int componentsDropdownValue;
    [SerializeField] private GameObject[] components;

    [SerializeField] private TMP_Dropdown dropdown;
    
    [SerializeField] private Transform spawnPoint;

    public void ChangeValue(int value)
    {
        componentsDropdownValue = value;
        // Spawns first, then resets the dropdown to entry 0, which maps to no prefab.
        SpawnComponent();
        dropdown.value = 0;
    }
    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Spawns the component
    /// </summary>
    public void SpawnComponent()
    {
        // Index n spawns components[n-1].
        if (componentsDropdownValue > 0)
        {
            Vector3 pos = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, spawnPoint.position.z);
            GameObject.Instantiate(components[componentsDropdownValue - 1], pos, Quaternion.identity, spawnPoint);
        }
    }
}
