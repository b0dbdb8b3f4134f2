/*
 * Layer dataslot type that adds nothing to the base dataslot.
 */
using UnityEngine;
using Quamelor.BaseDALMERA.Data;
using Quamelor.ArchDALMERA.Placeable;

namespace Quamelor.ArchDALMERA.Project.Data
{
	public class LayerDataslot :  BaseDataslot
		{
		}
}
