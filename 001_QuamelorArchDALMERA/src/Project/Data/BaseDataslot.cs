/*
 * A data asset keyed by DataslotId that adds no fields or behaviour of its own.
 */
using Quamelor.BaseDALMERA.Data;

namespace Quamelor.ArchDALMERA.Project.Data
{
	public class BaseDataslot : DataAsset<DataslotId>
	{

		public BaseDataslot()
		{
		}
	}
}
