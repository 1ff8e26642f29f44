// Stands in for frame8's grid parameters (GridParams), the settings a grid adapter is given in the scene.
using System;
using UnityEngine;

namespace frame8.ScrollRectItemsAdapter.Util.GridView
{
	[Serializable]
	public class GridParams
	{
		/// <summary>
		/// The cell prefab: an object holding "views/&lt;Name&gt;" with the visual component the cell's holder looks up.
		/// </summary>
		public GameObject cellPrefab;
	}
}
