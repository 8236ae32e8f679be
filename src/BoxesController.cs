/*
 * Keeps the first instance, with its children, alive across scene loads; any later copy destroys
 * itself during Awake.
 */
using UnityEngine;

public class BoxesController : MonoBehaviour {

    public static BoxesController boxesControllerInstance;

    void Awake()
    {
        if (boxesControllerInstance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            boxesControllerInstance = this;
        }
    }
}
