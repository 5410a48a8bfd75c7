using UnityEngine;

/// <summary>
/// A MonoBehaviour the scene holds once; Instance is set when it wakes.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get { return _instance; }
	}

	protected void Awake()
	{
		_instance = this as T;
	}
}

/// <summary>
/// The same singleton under the name PopUpSuccess derives from.
/// </summary>
public class MySingleton<T> : Singleton<T> where T : MonoBehaviour
{
}
