// Stands in for frame8's CellViewsHolder: the views of one grid cell and the index of the item it shows.
using UnityEngine;

namespace frame8.ScrollRectItemsAdapter.Util.GridView
{
	public class CellViewsHolder
	{
		public int ItemIndex;
		public RectTransform root;
		public RectTransform views;

		/// <summary>Finds the cell's "views" child; subclasses then look up their own views under it.</summary>
		public virtual void CollectViews()
		{
			views = (RectTransform) root.Find("views");
		}
	}
}
