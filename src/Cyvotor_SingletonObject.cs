/*
 * Holds one static T per closed type, filled only through SetInstance, since nothing assigns it on
 * Awake.
 */
using UnityEngine;

public class Cyvotor_SingletonObject<T> : MonoBehaviour where T : MonoBehaviour
{
    static T _instance;
    static bool applicationIsQuitting = false;

    public static T instance
    {
        get
        {
            return _instance;
        }
    }

    public void SetInstance(T setI)
    {
        _instance = setI;
    }
}
