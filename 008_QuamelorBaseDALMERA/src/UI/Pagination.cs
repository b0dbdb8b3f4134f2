using System.Collections.Generic;
using System.Linq;

namespace Quamelor.BaseDALMERA.UI
{
	/// <summary>
	/// Splits items into pages of rows times columns. Pages count from 0; there is at least one.
	/// </summary>
	public class Pagination
	{
		protected int ItemCount;
		protected int RowCount;
		protected int ColumnCount;
		protected int CurrentPage;

		public Pagination( int itemCount, int rowCount, int columnCount, int currentPage )
		{
			ItemCount = itemCount;
			RowCount = rowCount;
			ColumnCount = columnCount;
			CurrentPage = currentPage;
		}

		public int GetItemsPerPage()
		{
			return RowCount * ColumnCount;
		}

		public int GetPageCount()
		{
			int perPage = GetItemsPerPage();
			if( perPage <= 0 || ItemCount <= 0 )
			{
				return 1;
			}
			return ( ItemCount + perPage - 1 ) / perPage;
		}

		public bool GetPaginationIsRequired()
		{
			return GetPageCount() > 1;
		}

		/// <summary>
		/// The items of the current page, in their order.
		/// </summary>
		public List<T> GetItemsOnPage<T>( IEnumerable<T> items )
		{
			return items.Skip( CurrentPage * GetItemsPerPage() ).Take( GetItemsPerPage() ).ToList();
		}
	}
}
