/*
 * Keeps its game object alive across scene loads from the moment it wakes.
 */
using UnityEngine;

public class PlayerCrosshairGO : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
