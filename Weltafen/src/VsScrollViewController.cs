/*
 * Shows a page of paginated data through a fixed pool of UI items, built once from a Resources
 * prefab under Viewport/Content. LoadItems walks one page and runs each entry through the passed
 * test or the virtual ItemVisibilityTest. Each entry that passes goes to the lowest hidden slot,
 * until the page or the pool runs out. Init must run first. ItemsPerPage must be set before Init
 * and left alone afterwards, because every loop uses it as the pool length.
 */
using UnityEngine;


namespace Weltafen
{
public class VsScrollViewController <VsUIItem, VsItemData, VsPaginator> : MonoBehaviour
	where VsUIItem    : iVsScrollableItem <VsItemData>
	where VsPaginator : IPaginator        <VsItemData>
{
	// ======================================================================
	//  Var -----------------------------------------------------------------
	//

		public int ItemsPerPage                       = 20;

		/// <summary>
		/// Pool of reusable slots; a slot counts as free while its IsVisible returns false.
		/// </summary>
		private VsUIItem[] m_items                    = null;
		private GameObject m_prefab                   = null;
		private Transform  m_tr_content               = null;
		
		/// <summary>
		/// Set at the start of every LoadItems call, even when it returns early on a missing or
		/// empty page; only Reinit clears it.
		/// </summary>
		private bool       m_b_loaded_data            = false;
		/// <summary>
		/// Counts items shown since the last clearing load; Reinit and HideAll leave it unchanged.
		/// </summary>
		private int        m_n_visible_items          = 0;

		public bool IsDataLoaded    { get { return m_b_loaded_data;   } }
		public int  VisibleItemCount { get { return m_n_visible_items;} }


	// ======================================================================
	//  Setup Functions -----------------------------------------------------
	//

		// ------------------------------------------------------------------
		// Init ---------------------------------------------------

		public void Init (string str_prefab_path)
		{
			m_prefab          = (GameObject) Resources.Load (str_prefab_path);
			Transform tr_root = gameObject.GetComponent <Transform>();
			Transform tr_view = tr_root.Find ("Viewport");
			m_tr_content      = tr_view.Find ("Content");

			m_items           = new VsUIItem [ItemsPerPage];
			for ( int n = 0; n < ItemsPerPage; n++ )
			{
				GameObject   go_ui = GameObject.Instantiate <GameObject> (m_prefab);
				Transform tr = go_ui.GetComponent <Transform>();
				tr.SetParent (m_tr_content);
				// Resets the scale after reparenting, because SetParent keeps the world transform
				// and adjusts localScale to compensate for the parent's scale.
				tr.localScale = Vector3.one;
				m_items [n]   = go_ui.GetComponent <VsUIItem>();
				m_items [n].Init();
			}
			HideAll();
		}

		// ------------------------------------------------------------------
		// Reinit -------------------------------------------------

		public void Reinit()
		{
			HideAll();
			m_b_loaded_data = false;
		}


	// ======================================================================
	//  Action Functions ----------------------------------------------------
	//
		
		// ------------------------------------------------------------------
		// LoadItems ----------------------------------------------

		public void LoadItems (VsPaginator _paginator, int n_page_index, bool b_clear_before_loading = true, VsItemVisibilityTest <VsItemData> _visibilityTest = null)
		{
			m_b_loaded_data = true;

			// Passing false appends: slots still showing earlier items stay, and the new page
			// fills only hidden ones.
			if ( b_clear_before_loading )
			{
				HideAll();
				m_n_visible_items = 0;
			}

			if ( _paginator == null )
			{
				VsLogger.Error ("Tried to refresh paginator, but it doesn't exist! " + Time.time);
				return;
			}

			if ( _paginator.NumPages <= 0 )
			{
				VsLogger.Log ("Tried to refresh paginator, but there are no loaded pages! (Numpages: " + _paginator.NumPages + ") " + Time.time);
				return;
			}

			if ( _paginator [n_page_index] == null )
			{
				VsLogger.Error ("Tried to refresh paginator, but page " + n_page_index + " doesn't exist! " + Time.time);
				return;
			}

			if ( _paginator [n_page_index].Count == 0 )
			{
				VsLogger.Log ("Tried to refresh paginator, but got an empty list! " + Time.time);
				return;
			}


			int n_availableUIItemIndex            = GetNextAvailableUIItemIndex();
			// Returns with nothing loaded when every slot is already showing an item.
			if ( n_availableUIItemIndex == -1 )
			{
				return;
			}
			for ( int n = 0; n < _paginator [n_page_index].Count; n++ )
			{
				VsItemData _itemData              = _paginator [n_page_index][n];
				bool       b_visible              = false;
				// A test passed by the caller replaces the class's own ItemVisibilityTest for this
				// call only.
				if ( _visibilityTest != null )
				{
					b_visible                     = _visibilityTest (_itemData);
				}
				else
				{
					b_visible                     = ItemVisibilityTest (_itemData);
				}
				
				if (  ! b_visible )
				{
					continue;
				}
				
				m_items [n_availableUIItemIndex].Show (_itemData);
				m_n_visible_items++;
				// Example: ItemsPerPage is 20, 15 slots are showing, and the page has 10 visible
				// entries. The five free slots fill, this returns -1 after the fifth, and the last
				// five entries are not shown.
				n_availableUIItemIndex            = GetNextAvailableUIItemIndex();
				if ( n_availableUIItemIndex == -1 )
				{
					return;
				}
			}
		}

		// ------------------------------------------------------------------
		// GetNextAvailableUIItemIndex ----------------------------

		private int GetNextAvailableUIItemIndex()
		{
			// Scans from index 0 every time, so hidden gaps left by earlier loads are reused
			// before later slots.
			for ( int n = 0; n < ItemsPerPage; n++ )
			{
				if ( ! m_items [n].IsVisible() )
				{
					return n;
				}
			}
			return -1;
		}

		// ------------------------------------------------------------------
		// ItemVisibilityTest -------------------------------------

		protected virtual bool ItemVisibilityTest (VsItemData _itemData) { return true;  }

		// ------------------------------------------------------------------
		// HideAll ------------------------------------------------

		public void HideAll()
		{
			for ( int n = 0; n < ItemsPerPage; n++ )
			{
				m_items [n].Hide();
			}
		}
}
}
