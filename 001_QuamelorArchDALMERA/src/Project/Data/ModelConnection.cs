/*
 * Model connection type that adds no members to the base connection.
 */
using Quamelor.BaseDALMERA.Data;
using Quamelor.BaseDALMERA.JSON;
using UnityEngine;

namespace Quamelor.ArchDALMERA.Project.Data
{
	public class ModelConnection : BaseConnection
	{
	}
}
