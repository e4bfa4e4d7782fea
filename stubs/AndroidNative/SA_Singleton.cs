// Stand-in for the Android Native plugin's SA_Singleton<T> (Stan's Assets): a plain stand-in for a service,
// not the real plugin. `instance` creates, once, a GameObject named after T holding the T component, kept with DontDestroyOnLoad.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	public static T instance
	{
		get
		{
			// A destroyed instance compares equal to null, so a new one is made after the host resets the scene.
			if (_instance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				_instance = go.AddComponent<T>();
				DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}
}
