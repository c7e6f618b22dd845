/*
 * Instance finds an active T in the scene on first use and caches it; when none exists, it logs
 * and searches again next call.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

    protected static T instance;

    public static T Instance {
        get {
            if (instance != null) return instance;
            instance = (T)FindObjectOfType(typeof(T));

             

            if (instance == null) {
                Debug.Log("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
            }

            return instance;
        }
    }
}
