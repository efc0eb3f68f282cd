using UnityEngine;

namespace Analytics
{
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T s_Instance;
        static bool s_IsDestroyed;

        public static T Instance
        {
            get
            {
                if( s_IsDestroyed )
                    return null;
                if ( s_Instance == null )
                {
                    s_Instance = FindObjectOfType( typeof( T ) ) as T;
                    
                    if ( s_Instance == null )
                    {
                        GameObject gameObject = new GameObject( typeof( T ).Name );

						DontDestroyOnLoad( gameObject );
                        s_Instance = gameObject.AddComponent( typeof( T ) ) as T;
                    }
                }

                return s_Instance;
            }
        }

        protected virtual void OnDestroy()
        {
            if( s_Instance )
                Destroy( s_Instance );

            s_Instance		= null;
            s_IsDestroyed		= true;
        }
    }
}
