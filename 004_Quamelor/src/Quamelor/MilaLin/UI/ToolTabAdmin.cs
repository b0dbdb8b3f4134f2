/*
 * A singleton component that subscribes to the viewer's node-type change event in Awake and
 * removes the subscription in OnDestroy.
 */
using UnityEngine;

namespace Quamelor.MilaLin.UI
{
public class ToolTabAdmin : MonoBehaviour
{
	/**  Instance  **/

	private static ToolTabAdmin _inst;

	public static ToolTabAdmin Instance
	{
		get
		{
			if (!_inst)
			{
				_inst = FindObjectOfType<ToolTabAdmin>();
			}

			if (!_inst)
			{
				_inst =
					new GameObject(typeof(ToolTabAdmin).ToString())
						.AddComponent<ToolTabAdmin>();
			}

			return _inst;
		}
	}

	public static bool GetHasInstance()
	{
		return _inst != null;
	}

	/**  MonoBehaviour  **/

	protected void Awake()
	{
		ViewerNodeMovement.Instance.OnEnterDifferentNodeTypeDelegate +=
			OnEnterDifferentNodeType;
	}

	protected void OnDestroy()
	{
		// Checking GetHasInstance first means teardown only goes through
		// ViewerNodeMovement.Instance when a ViewerNodeMovement is already cached.
		if (ViewerNodeMovement.GetHasInstance())
		{
			ViewerNodeMovement.Instance.OnEnterDifferentNodeTypeDelegate -=
				OnEnterDifferentNodeType;
		}
	}

	/**  Methods  **/

	protected void OnEnterDifferentNodeType(UiNodeType type)
	{
	}
}
}
