/*
 * Image-space popup placement whose class body is empty, so it inherits everything from
 * PopupPlacement.
 */
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;

public class PopupPlacementImage : PopupPlacement
{
}
