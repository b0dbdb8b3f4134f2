// Stand-in for ZXing's Unity binding (stubs/ZXingUnity): the reader of the ZXing.Net package, as
// the Unity build names it.
namespace ZXing
{
	public class BarcodeReader : BarcodeReaderGeneric, IBarcodeReader
	{
	}
}
