/*
 * Finds a single scene object of type T on first access with FindObjectOfType and caches it,
 * returning null if none exists; under Unity's rules a destroyed cached object equals null, so it
 * is searched for again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;
    public static T GetInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance == null)
                {
                    return null;
                }
            }
            return instance;
        }
    }
   
}
