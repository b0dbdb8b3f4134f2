using Quamelor.BaseDALMERA.Delegates;
using UnityEngine;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// Questions and their answers in a list panel: Open lists the questions, a question shows its
	/// answer screen under the question, and the back button lists the questions again.
	/// </summary>
	public abstract class FaqPanel : BaseListUI
	{
		protected string Title = "FAQ";
		protected int QuestionCount = 4;

		public void Open()
		{
			ListPanel.ClearPanel();
			ListPanel.ShowPanel( Title, "\uF128" );
			for( int i = 0; i < QuestionCount; i++ )
			{
				AddQuestion( i );
			}
		}

		protected abstract void AddQuestion( int questionIndex );

		protected void AddQuestion( Raise showAnswer, string question )
		{
			ListPanel.GetSpawner().AddButton( "\uF128", question, delegate { ShowAnswer( showAnswer, question ); } );
		}

		protected void ShowAnswer( Raise showAnswer, string question )
		{
			ListPanel.ClearPanel();
			ListPanel.ShowPanel( question, "\uF128" );
			showAnswer();
			ListPanel.GetSpawner().AddButton( "\uF060", "zurück", Open );
		}
	}
}
