/*
 * Adds nothing to GridParams and is marked serializable so Unity can store it.
 */
using frame8.ScrollRectItemsAdapter.Util.GridView;
using System;
using UnityEngine.UI;

[Serializable]
public class MyGridParams : GridParams {
}
