// Stand-in for Stan's Assets SA_Singleton / ISN_Singleton: one component of type T, found or created on first use and kept across scene loads.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T found;

	public static T instance
	{
		get
		{
			if (!HasInstance)
			{
				found = new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(found.gameObject);
			}
			return found;
		}
	}

	public static bool HasInstance
	{
		get
		{
			if (found == null)
			{
				found = FindObjectOfType(typeof(T)) as T;
				if (found != null)
				{
					DontDestroyOnLoad(found.gameObject);
				}
			}
			return found != null;
		}
	}
}

// The IOS Native variant behaves the same.
public abstract class ISN_Singleton<T> : SA_Singleton<T> where T : MonoBehaviour
{
}
