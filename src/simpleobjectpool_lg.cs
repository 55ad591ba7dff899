/*
 * Reuses GameObjects made from one prefab, keeping inactive ones on a stack under the pool's
 * transform.
 */
using System.Collections;
using System.Collections.Generic; 
using UnityEngine;

public class simpleobjectpool_lg : MonoBehaviour
{
    public GameObject prefab;

    private Stack<GameObject> inactiveInstances = new Stack<GameObject>();

    public GameObject GetObject()
    {
        GameObject spawnedGameObject;

        if(inactiveInstances.Count >0)
        {
            spawnedGameObject = inactiveInstances.Pop();
        }
        else
        {
            spawnedGameObject = GameObject.Instantiate(prefab);

            // The PooledObject tag records the owning pool, so ReturnObject can reject objects
            // that came from elsewhere.
            PooledObject pooledObject = spawnedGameObject.AddComponent<PooledObject>();
            pooledObject.pool = this;
        }

        // Handed out unparented and active, so the caller sets its parent.
        spawnedGameObject.transform.SetParent(null);
        spawnedGameObject.SetActive(true);
        return spawnedGameObject;
        
    }

    public void ReturnObject(GameObject toReturn)
    {
        PooledObject pooledObject = toReturn.GetComponent<PooledObject>();

        if(pooledObject !=null && pooledObject.pool == this)
        {
            toReturn.transform.SetParent(transform);
            toReturn.SetActive(false);

            inactiveInstances.Push(toReturn);
        }
        else
        {
            // Objects without this pool's tag are destroyed instead of being stacked.
            Debug.LogWarning(toReturn.name + "was returned to a pool it wasn't spawned from! Destroying.");

            Destroy(toReturn);
        }
    }

}
