using UnityEngine;

namespace MoreMountains.Tools
{
    //
    //	Generic persistent singleton base class.
    //	You need to inherit from this class with your instantiation class as the type, so 
    //		public class Bla:PersistentSingleton<Bla>
    //	Doing so will make Bla a singleton that survives scene loads.
    //

    public class PersistentSingleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;
        //
        // the singleton check is performed in the get ( accesscor ) method
        //
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        // A created instance has no DontDestroyOnLoad until its Awake runs the
                        // check below.
                        _instance = singleton.AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        //
        // if no instance exists yet, or Instance already found this one, it is kept across scene
        // loads; otherwise this duplicate is destroyed
        //
        protected virtual void Awake()
        {
            // The first instance wins and persists; any later copy in a loaded scene destroys its
            // whole GameObject.
            if (_instance == null || _instance == this)
            {
                _instance = this as T;
			    DontDestroyOnLoad(transform.gameObject);
            }
            else if (this != _instance)
            {
			    Destroy(this.gameObject);
            }			
        }
    }
}
