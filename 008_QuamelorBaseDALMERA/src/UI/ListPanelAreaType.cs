namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// The areas of a list panel that a spawner fills. The callers' other spellings name the same
	/// areas: the main list of a panel (Body_Default), the column to its right (Body_Right), the
	/// header, the footer, and the two ends of a tool bar (borderTop, borderBottom).
	/// </summary>
	public enum ListPanelAreaType
	{
		none = 0,
		Header_Default = 1,
		Body_Default = 2,
		Body_Right = 3,
		FOOTER = 4,
		borderTop = 5,
		borderBottom = 6,

		HeaderMain = Header_Default,

		Main = Body_Default,
		MainArea = Body_Default,
		List = Body_Default,
		LIST = Body_Default,
		Content = Body_Default,
		CONTENT = Body_Default,
		inner = Body_Default,
		Selected = Body_Default,
		Tabs = Body_Default,

		Input = Body_Right,
		NEW_ENTRIES = Body_Right,

		bottom = FOOTER,

		Left = borderTop,
		Right = borderBottom
	}
}
