using UnityEngine;

namespace MoreMountains.Tools
{
    //
    // Humble Object Pattern: This class implements Singleton pattern characterized by persistent singleton requirement. If the object destroys on load 
    // is removed here the Singleton pattern implemented here is no longer PersistentSingleton
    //
    public class PersistentHumbleSingleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;

        public float InitializationTime;

        //
        // property _Instance to satisfy the singleton design pattern requirement so that there is only on _Instance = only one Class object
        //
        public static T Instance
        {
            get
            {
                // Unity's overloaded null check also treats a destroyed instance as missing, so a
                // new one is looked up or created.
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        // The created object is hidden and not saved with the scene, and exists
                        // only in memory.
                        singleton.hideFlags = HideFlags.DontSave | HideFlags.HideInHierarchy | HideFlags.HideAndDontSave;
                        _instance = singleton.AddComponent<T>();
                    }
                }
                return _instance;
            }
        }
        //
        // Keeps this object across scene loads and destroys any older instances
        //
        protected virtual void Awake()
        {
            // The creation time sets the order in which competing copies are judged.
            InitializationTime = Time.time;

            DontDestroyOnLoad(this.gameObject);
            T[] Managers = FindObjectsOfType<T>();

            foreach (T Manager in Managers)
            {
                if (Manager != this)
                {
                    // Copies created before this one are destroyed, so the newest instance
                    // replaces earlier ones instead of the first one winning.
                    if (Manager.GetComponent<PersistentHumbleSingleton<T>>().InitializationTime < InitializationTime)
                    {
                        Destroy(Manager.gameObject);
                    }
                }
            }

            // Only set when nothing was cached; an older cached instance that was destroyed reads
            // as null, so the reference is handed to this copy.
            if (_instance == null)
            {
                _instance = this as T;
            }
        }
    }
}
