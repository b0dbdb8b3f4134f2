using System;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// The buttons of a dialog's navigation row (ListDialogNavigation). The low bits combine:
	/// Back and Forward (both: back calls the negative callback and forward the positive one; one
	/// alone calls the positive callback), Exit (calls the panel's close callback) and Indicated
	/// (the positive button is marked). The others are fixed rows with their own labels. A button
	/// with nothing to call is shown disabled, so the Disabled spellings name the same buttons.
	/// </summary>
	[Flags]
	public enum DialogNavigationType
	{
		None = 0,

		//  BUTTONS
		Back = 1 << 0,
		Forward = 1 << 1,
		Exit = 1 << 2,
		Indicated = 1 << 3,

		Backward = Back,
		BACK = Back,
		prev = Back,
		BackOnly = Back,
		BackDisabled = Back,
		next = Forward,
		NextOnly = Forward,
		ForwardDisabled = Forward,
		CLOSE = Exit,
		BackNext = Back | Forward,
		ForwardBack = BackNext,

		//  ROWS
		YesNo = 1 << 8,
		NextCancel = 2 << 8,
		CloseNext = 3 << 8,
		CancelClose = 4 << 8,
		PublishLater = 5 << 8,
		PublishSettings = 6 << 8,
		Return = 7 << 8,
		NextClose = 8 << 8,
		PrevNext = 9 << 8,
		LoginLater = 10 << 8,
		LoginNow = 11 << 8,
		SaveAndClose = 12 << 8,
		Save = 13 << 8,
		Retry = 14 << 8,
		OK_ONLY = 15 << 8,
		Cancel = 16 << 8,
		DialogCancel = 17 << 8,
		CANCEL_DEFAULT_FORBIDDEN = 18 << 8,
		nextYes = 19 << 8,
		closeYesNo = 20 << 8,
		cancelPrevNext = 21 << 8,

		No_Yes = YesNo,
		Cancel_Close = CancelClose,
		nextClose = NextClose,
		prevNext = PrevNext,
		HAVE_OK = OK_ONLY
	}
}
