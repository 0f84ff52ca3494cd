using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;
	private static object _lock = new object();
	public static bool applicationIsQuitting = false;

	public static T Instance
	{
		get
		{
			if (applicationIsQuitting)
			{
				return null;
			}

			lock (_lock)
			{
				if (_instance == null)
				{
					_instance = (T) FindObjectOfType(typeof(T));

					// With more than one instance present, the first found is returned without
					// creating another.
					if (FindObjectsOfType(typeof(T)).Length > 1)
					{
						return _instance;
					}

					// None in the scene, so one is created and kept across scene loads.
					if (_instance == null)
					{
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<T>();
						singleton.name = "(singleton) " + typeof(T);

						DontDestroyOnLoad(singleton);
					}
				}

				return _instance;
			}
		}
	}

	void OnApplicationQuit()
	{
		// Set once the player quits, before every object is destroyed, after which Instance
		// returns null. A singleton destroyed on a scene change leaves Instance to find or create
		// another.
		applicationIsQuitting = true;
	}

	public virtual void OnDestroy()
	{
	}
}
