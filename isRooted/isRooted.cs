/*
 * Checks through an Android Java class whether the device is rooted and stores the answer in
 * isRoot. Awake creates the class handle, Start resets isRoot and calls the class's static
 * isRooted method, and ToUnity turns a reply string into isRoot and a log line. On other platforms
 * each step only logs a fixed notice.
 */
using UnityEngine;

public class isRooted : MonoBehaviour
{
	public		bool		isRoot;
	AndroidJavaClass		isRootedPlugin;
	string		message;
	private static	string	defaultMessage =
		"[isRooted] This asset works on android devices only.";

	private static isRooted _instance;
	public static isRooted Instance
	{
		get{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(isRooted)) as isRooted;
				if(_instance == null)
				{
					GameObject container = new GameObject();
					container.name = "isRootedContainer";
					_instance = container.AddComponent(typeof(isRooted)) as isRooted;
				}
			}
			return _instance;
		}
	}

	void	Awake()
	{
		if(Application.platform == RuntimePlatform.Android)
			isRootedPlugin =
				new AndroidJavaClass("com.elvovex.isRooted.isRootedPlugin");
	}

	void	Start()
	{
		isRoot = false;

		// Awake runs first and creates isRootedPlugin under the same platform check, so it is set
		// by the time this call is made.
		if(Application.platform == RuntimePlatform.Android)
			isRootedPlugin.CallStatic("isRooted");
		else
		{
			message = defaultMessage;
			Debug.Log(message);
		}
	}

	protected	void	ToUnity(string strSend)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			// Any reply other than "isRooted" in some letter case, null included, leaves isRoot
			// false.
			isRoot =
				string.Equals(strSend, "isRooted",
						System.StringComparison.OrdinalIgnoreCase);

			if(isRoot)
			{
				message = "[isRooted] This android device is rooted.";
				Debug.Log(message);
			}
			else
			{
				message = "[isRooted] This android device is clean.";
				Debug.Log(message);
			}
		}
		else
		{
			message = defaultMessage;
			Debug.Log(message);
		}
	}

	void	OnGUI()
	{
	}
}
