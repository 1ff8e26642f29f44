// Stands in for frame8's GridAdapter (Optimized ScrollView Adapter): headless, so every cell is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace frame8.ScrollRectItemsAdapter.Util.GridView
{
	/// <summary>
	/// Cells: cell i is an Instantiate of _Params.cellPrefab (the game's template holding "views/&lt;Name&gt;" with
	/// the visual its holder asks for), placed under this object and named "Cell&lt;i&gt;". Cells are kept and
	/// reused: Refresh shows the first _CellsCount of them, hides the rest and updates each shown one.
	/// </summary>
	public abstract class GridAdapter<TParams, TCellVH> : MonoBehaviour
		where TParams : GridParams
		where TCellVH : CellViewsHolder, new()
	{
		public TParams _Params;

		/// <summary>Every cell made so far; Cells[i] shows item i while i &lt; _CellsCount, later ones are inactive.</summary>
		public readonly List<TCellVH> Cells = new List<TCellVH>();

		protected int _CellsCount;

		protected virtual void Start()
		{
			Init();
		}

		public void Init()
		{
			if (_Params == null)
			{
				_Params = Activator.CreateInstance<TParams>();
			}
		}

		protected abstract void UpdateCellViewsHolder(TCellVH viewsHolder);

		/// <summary>
		/// Shows _CellsCount cells and updates each. There is no viewport here, so the layout flags change nothing.
		/// </summary>
		public virtual void Refresh(bool contentPanelEndEdgeStationary, bool keepVelocity = false)
		{
			for (int i = Cells.Count; i < _CellsCount; i++)
			{
				GameObject cell = Instantiate(_Params.cellPrefab, transform);
				cell.name = "Cell" + i;
				var holder = new TCellVH { ItemIndex = i, root = (RectTransform) cell.transform };
				holder.CollectViews();
				Cells.Add(holder);
			}
			for (int i = 0; i < Cells.Count; i++)
			{
				Cells[i].root.gameObject.SetActive(i < _CellsCount);
				if (i < _CellsCount)
				{
					UpdateCellViewsHolder(Cells[i]);
				}
			}
		}

		/// <summary>Every cell is already in view, so there is nothing to scroll.</summary>
		public void ScrollTo(int itemIndex, float normalizedOffsetFromViewportStart = 0f, float normalizedPositionOfItemPivotToUse = 0f)
		{
		}
	}
}
