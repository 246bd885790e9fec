// Stand-in of the Auto Quality Chooser asset's Singleton<T>: the one instance of a SingletonBase,
// found in the scene or made on first use, and elected.
using UnityEngine;

namespace net.evtanex.Singleton
{
    public static class Singleton<T> where T : SingletonBase
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Object.FindObjectOfType<T>();
                    if (instance == null)
                    {
                        instance = new GameObject(typeof(T).Name).AddComponent<T>();
                    }
                    instance.Elect();
                }
                return instance;
            }
        }
    }
}
