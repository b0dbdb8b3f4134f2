/*
 * Callback type that returns an array of UploadFile objects when invoked.
 */
using UnityEngine;

using Quamelor.BaseDALMERA.Data;


namespace Quamelor.Packages.InterfaceDALMERA
{
	public delegate UploadFile[] UploadFileAccess();
}
