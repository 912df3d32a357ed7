/*
 * Extends the list index with row and column positions taken from the owning grid's line length
 * and arrangement. The positions are recomputed whenever the base class refreshes the index.
 */
using Vellatix.NGUI;

namespace Vellatix.Dirt
{
	public class GUIItemViewListItemGridIndex : GUIItemViewListItemIndex
	{
		int _maxPerLine;
		bool _horizontal;
		int _row;
		int _col;
		
		public int rowIndex
		{
			get
			{
				return _row;
			}
		}
		
		public bool rowIndexEven
		{
			get
			{
				return rowIndex.Even();
			}
		}
		
		public int colIndex
		{
			get
			{
				return _col;
			}
		}
		
		public bool colIndexEven
		{
			get
			{
				return colIndex.Even();
			}
		}
		
		protected override void OnRefreshIndex()
		{
			// The cast throws if the list item's list is not a GUIListGrid.
			var grid = (GUIListGrid)listItem.list;
			
			_maxPerLine = grid.maxPerLine;
			_horizontal = grid.arrangement == GUIListGrid.Arrangement.Horizontal;
			
			// With maxPerLine 3, index 7 gives column 1 and row 2; a vertical grid swaps these to
			// column 2 and row 1. A non-positive maxPerLine puts every item on row 0.
			_col = _maxPerLine <= 0 ? index : index % _maxPerLine;
			_row = _maxPerLine <= 0 ? 0 : index / _maxPerLine;
			
			if(!_horizontal)
			{
				CommonUtils.Swap(ref _col, ref _row);
			}
		}
	}
}
