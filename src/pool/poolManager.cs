using System.Collections.Generic;
using UnityEngine;

public class poolManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if more than one poolManager exists, whichever Awake runs last is the one
    /// held here.
    /// </summary>
    public static poolManager instance;

    /// <summary>
    /// Prefabs cloned by the Pool methods below.
    /// </summary>
    public GameObject eatableObject;
    public GameObject bodyPart;
    public GameObject virus;
    public GameObject ejectedMass;

    /// <summary>
    /// Each list holds every clone made of its prefab, in use or not, and never shrinks. An entry
    /// counts as free whenever it is inactive in the hierarchy.
    /// </summary>
    public List<GameObject> eatableObjects;
    public List<GameObject> bodyParts;
    public List<GameObject> viruses;
    public List<GameObject> ejectedMasses;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Pre-creates 1000 body parts, 200 ejected masses and 750 eatable objects so that spawning
        // rarely has to instantiate.
        for (int i = 0; i < 1000; i++)
        {
            PoolBodyPart();
        }

        for (int i = 0; i < 200; i++)
        {
            PoolEjectedMass();
        }

        for (int i = 0; i < 750; i++)
        {
            PoolEatableObject();
        }
    }

    GameObject PoolEjectedMass()
    {
        // The clone starts inactive, so it is immediately free for a Spawn call to claim.
        GameObject obj = Instantiate(ejectedMass);
        obj.SetActive(false);
        ejectedMasses.Add(obj);
        return obj;
    }

    public GameObject SpawnEjectedMass(Vector3 position)
    {
        // Scans linearly and reuses the first inactive entry, so cost grows with the pool's size.
        for (int i = 0; i < ejectedMasses.Count; i++)
        {
            if (!ejectedMasses[i].activeInHierarchy)
            {
                // The position is set before activation, so scripts that run when the object is
                // enabled already see the new position.
                ejectedMasses[i].transform.position = position;
                ejectedMasses[i].SetActive(true);
                return ejectedMasses[i];
            }
        }

        // If every entry is active, the pool grows by one.
        GameObject obj = PoolEjectedMass();
        obj.transform.position = position;
        obj.SetActive(true);
        return obj;
    }
    
    GameObject PoolBodyPart()
    {
        GameObject obj = Instantiate(bodyPart);
        obj.SetActive(false);
        bodyParts.Add(obj);
        return obj;
    }

    public GameObject SpawnBodyPart(Vector3 position)
    {
        // Same reuse-or-grow pattern as SpawnEjectedMass.
        for (int i = 0; i < bodyParts.Count; i++)
        {
            if (!bodyParts[i].activeInHierarchy)
            {
                bodyParts[i].transform.position = position;
                bodyParts[i].SetActive(true);
                return bodyParts[i];
            }
        }

        GameObject obj = PoolBodyPart();
        obj.transform.position = position;
        obj.SetActive(true);
        return obj;
    }
    
    GameObject PoolEatableObject()
    {
        GameObject obj = Instantiate(eatableObject);
        obj.SetActive(false);
        eatableObjects.Add(obj);
        return obj;
    }

    public GameObject SpawnEatableObject(Vector3 position)
    {
        // Same reuse-or-grow pattern as SpawnEjectedMass.
        for (int i = 0; i < eatableObjects.Count; i++)
        {
            if (!eatableObjects[i].activeInHierarchy)
            {
                eatableObjects[i].transform.position = position;
                eatableObjects[i].SetActive(true);
                return eatableObjects[i];
            }
        }

        GameObject obj = PoolEatableObject();
        obj.transform.position = position;
        obj.SetActive(true);
        return obj;
    }
}
