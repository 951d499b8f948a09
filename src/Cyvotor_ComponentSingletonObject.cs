/*
 * Keeps, per derived component type, one static reference set by Awake; instance, Show and Hide
 * all act on that stored object.
 */
using UnityEngine;

public class Cyvotor_ComponentSingletonObject<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// Static in a generic class, so each closed type keeps a separate slot.
    /// </summary>
    static MonoBehaviour _instance = null;

    private static bool applicationIsQuitting = false;

    public static T instance
    {
        get
        {
            return (T)_instance;
        }
    }

    void Awake()
    {
        SetInstance(this);
    }

    public void SetInstance(MonoBehaviour setI)
    {
        _instance = setI;
    }

    public virtual void Show()
    {
        _instance.gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        _instance.gameObject.SetActive(false);
    }
}
