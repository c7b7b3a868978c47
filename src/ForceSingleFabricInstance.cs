/*
 * A static reference keeps the first instance alive across scene loads, and Awake destroys the
 * whole game object of any later instance.
 */
using UnityEngine;
using Fabric;

public class ForceSingleFabricInstance : MonoBehaviour
{
    public ForceSingleFabricInstance()
    {

    }

    static ForceSingleFabricInstance instance = null;

    public void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            GameObject.DontDestroyOnLoad(gameObject);
        }
    }
}
