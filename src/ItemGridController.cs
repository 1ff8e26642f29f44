/*
 * An ItemPreset copies what the paper doll's slots hold into its frames on Save. On Load, it
 * empties every slot, re-equips the stored items and then tells Craft about the change.
 * ItemGridController feeds an item list to the grid adapter, and each visible cell hands its item
 * to an ItemSelectIcon.
 */
using frame8.ScrollRectItemsAdapter.Util.GridView;
using System.Collections.Generic;
using UnityEngine;


public class ItemPreset : MonoBehaviour
{
	public List<ItemPresetFrame> frames;

	public Sprite Empty;

	public Sprite Filled;

	public void Clear()
	{
		for (int i = 0; i < this.frames.Count; i++)
		{
			this.frames[i].SetItem(null);
		}
	}
	/// <summary>
	/// Several ring slots share one key, so ringIndex picks the first, second and later ring slots in the
	/// doll's order. Every other key must appear in Slots, or Find returns null.
	/// </summary>
	public void Save()
	{
		List<ItemSlot> slots = GameManager.Instance.Craft.window.doll.Slots;
		int ringIndex = 0;
		for (int i = 0; i < this.frames.Count; i++)
		{
			if (this.frames[i].slot != SlotKey.Ring)
			{
				this.frames[i].SetItem(slots.Find((ItemSlot x) => x.Key == this.frames[i].slot).Item);
			}
			else
			{
                this.frames[i].SetItem(slots.FindAll((ItemSlot x) => x.Key == this.frames[i].slot)[ringIndex].Item);
				ringIndex++;
			}
		}
	}

	public void Load()
	{
		// When the window reports it unavailable, nothing is cleared and the current equipment
		// stays as it is.
		if (!GameManager.Instance.Craft.window.CheckAvailable())
		{
			return;
		}
		List<ItemSlot> slots = GameManager.Instance.Craft.window.doll.Slots;
		for (int i = 0; i < slots.Count; i++)
		{
			slots[i].Clear();
		}
		for (int i = 0; i < this.frames.Count; i++)
		{
			if (this.frames[i].item != null)
			{
				this.frames[i].item.EquipItem();
			}
		}
		GameManager.Instance.Craft.OnChange();
	}
}
public class ItemPresetFrame : MonoBehaviour
{
	public SlotKey slot;

	public Item item;

	public UnityEngine.UI.Image frame;

	public UnityEngine.UI.Image icon;

	public ItemPreset preset;

	public void SetItem(Item item)
	{
		this.item = item;
		this.UpdateSlot();
	}
	public void UpdateSlot()
	{
		if (this.item == null)
		{
			this.icon.gameObject.SetActive(false);
			this.frame.sprite = this.preset.Empty;
			return;
		}
		this.icon.sprite = this.item.Icon;
		this.frame.sprite = this.preset.Filled;
		this.icon.gameObject.SetActive(true);
	}
}
public class ItemGridController : GridAdapter<MyGridParams, ItemIconCellViewsHolder>
{
	public bool inited;

	public List<Item> Data;

	/// <summary>
	/// SetData or AddData may initialize the grid before Start runs, and inited stops base.Start
	/// from running a second time.
	/// </summary>
	private void Initialize()
	{
		this.Data = new List<Item>();
		base.Start();
		this.inited = true;
	}

	protected override void Start()
	{
		if (this.inited)
		{
			return;
		}
		this.Initialize();
	}

	public void SetData(List<Item> data)
	{

		if (!inited)
			this.Initialize();
		bool hadData = this.Data != null;
		this.Data = data;
		this.Refresh(hadData, false);
		this.ScrollTo(0, 0f, 0f);
	}

	public void AddData(Item data)
	{
		if (!inited)
			this.Initialize();
		bool hadData = this.Data != null;
		// New items go to the front, and the scroll to index 0 keeps the newest one in view.
		this.Data.Insert(0, data);
		this.Refresh(hadData, false);
		ScrollTo(0, 0f, 0f);
	}

	protected override void UpdateCellViewsHolder(ItemIconCellViewsHolder viewsHolder)
	{
		Item item = this.Data[viewsHolder.ItemIndex];
		viewsHolder.UpdateViews(item);
	}

	public override void Refresh(bool contentPanelEndEdgeStationary, bool keepVelocity = false)
	{
		// The cell count is read from Data on every refresh, so Data must be set and non-null
		// before base.Refresh lays out the cells.
		this._CellsCount = this.Data.Count;
		base.Refresh(contentPanelEndEdgeStationary, keepVelocity);
	}
}
public class ItemIconCellViewsHolder : CellViewsHolder
{
	private ItemSelectIcon visual;

	public void UpdateViews(Item item)
	{
		this.visual.Init(item);
	}

	public override void CollectViews()
	{
		base.CollectViews();
		// The cell prefab needs a child view named Item that carries an ItemSelectIcon.
		this.visual = this.views.Find("Item").GetComponent<ItemSelectIcon>();
	}
}
