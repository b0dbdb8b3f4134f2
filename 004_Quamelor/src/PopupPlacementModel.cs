/*
 * Model-space popup placement that adds a canvas transform field and overrides Awake and
 * RefreshPopups, the latter with an empty body.
 */
using Quamelor.MilaLin;
using Quamelor.BaseDALMERA.Capabilities;
using Quamelor.BaseDALMERA.CameraUtil;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;
public class PopupPlacementModel : PopupPlacement
{
    public RectTransform CanvasTrans;

	protected override void Awake()
	{
		if (!IsAwoken)
		{
			base.Awake ();
		}
	}

	public override void RefreshPopups()
	{
	}

}
