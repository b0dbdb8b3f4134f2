/*
 * Panorama-space popup placement with an empty body, inheriting all its behaviour from
 * PopupPlacement.
 */
using Quamelor.MilaLin;
using Quamelor.BaseDALMERA.CameraUtil;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;
public class PopupPlacementPano : PopupPlacement
{
}
