/*
 * Keeps at most one pause board under the UI canvas: Create brings an existing one to the front,
 * otherwise spawns the prefab, whose Awake registers it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PauseBoard : MonoBehaviour
{
	public static PauseBoard instance = null;
	public static void Create()
	{
		if(instance!=null)
		{
			instance.transform.SetAsLastSibling();
		}
		else
		{
			PrefabManager.New("PauseBoard");
		}
	}

	void Awake ()
	{
		instance = this;
		transform.SetParent(UICanvas.instance.transform, false);
	}

	public static void Close()
	{
		if(instance!=null)
		{
			Destroy(instance.gameObject);
		}
	}
}
