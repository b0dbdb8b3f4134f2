/*
 * The target file is created, or overwritten, on the first received chunk, or at completion when
 * the body is empty, so a completed download always leaves a file. CompleteContent closes the
 * stream and clears it, and Dispose closes it only if it is still open.
 */
using System.IO;
using UnityEngine.Networking;

namespace Quamelor.BaseDALMERA.Data.Web
{
	/// <summary>
	/// Streams a download into a file through a buffer that the caller allocates once.
	/// </summary>
	public class DownloadHandlerFile_Prealloc : DownloadHandlerScript
	{
		public const int BufferSize_Optimal = 64 * 1024;

		protected readonly string Path;
		protected FileStream Stream;

		public DownloadHandlerFile_Prealloc( string path, byte[] buffer ) : base( buffer )
		{
			Path = path;
		}

		protected override bool ReceiveData( byte[] data, int dataLength )
		{
			if( Stream == null )
			{
				Stream = new FileStream( Path, FileMode.Create, FileAccess.Write );
			}
			Stream.Write( data, 0, dataLength );
			return true;
		}

		protected override void CompleteContent()
		{
			if( Stream == null )
			{
				Stream = new FileStream( Path, FileMode.Create, FileAccess.Write );
			}
			Stream.Dispose();
			Stream = null;
		}

		public override void Dispose()
		{
			Stream?.Dispose();
		}
	}
}
