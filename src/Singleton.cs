/*
 * Gives each MonoBehaviour subclass T one lazily created instance. Instance first looks for a T in
 * the scene, then for a GameObject named after T's full type name, which it creates if missing,
 * and attaches T to it. After OnApplicationQuit, Instance creates nothing and returns null.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
        private static T _instance;

        private static bool isQuit = false;
        public static T Instance
        {
            get
            {
        	
                if (_instance == null && !isQuit)
                {
                    _instance = (T)GameObject.FindObjectOfType(typeof(T));
        			
                    if (_instance == null)
                    {
                        string str = typeof(T).ToString();
                        GameObject obj = GameObject.Find(str);
                        if(obj == null)
                        {
                            obj = new GameObject();
                            obj.name = str;
                        }
        				
                        _instance = obj.AddComponent<T>();
                    }
                }
                return _instance;
            }
        }
		
        public virtual void OnApplicationQuit()
        {
            _instance = null;
            // isQuit is static and never cleared, so Instance stays null from here on.
            isQuit = true;
        }

        protected void SetParent(string parentGOName)
        {
            // A null name leaves the parent unchanged; otherwise a missing parent object is
            // created under that name.
            if (parentGOName != null)
            {
                GameObject obj = GameObject.Find(parentGOName);
                if (obj == null)
                {
                    obj = new GameObject();
                    obj.name = parentGOName;
                }

                transform.parent = obj.transform;
            }
        }

  
}
