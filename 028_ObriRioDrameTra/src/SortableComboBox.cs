/*
 * Adds a combo box whose items are reordered on request by a pluggable IComparer, which falls back
 * to DefaultSort when none is set.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace ObriRio.DrameTra
{
	/// <summary>
	/// Combo box with custom sorting.
	/// </summary>
	public class SortableComboBox : ComboBox
	{
		/// <summary>
		/// Class that implements the IComparer interface
		/// for sorting.
		/// </summary>
	    System.Collections.IComparer compareClass; 
		
		/// <value>IComparer</value>
		public System.Collections.IComparer CompareClass
		{
			get
			{
				return this.compareClass;
			}
			set
			{
				this.compareClass = value;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public SortableComboBox()
		{ 
			// Disable standard sorting
			this.Sorted = false;
		}
		
		/// <summary>
		/// Public access to Sort().
		/// </summary>
		public void DoSort()
		{
			this.Sort();
		}
		
		/// <summary>
		/// Perform sorting.
		/// </summary>
		protected void Sort()
		{
			// The fallback is stored, so later sorts keep using DefaultSort until CompareClass is
			// replaced.
			if(this.compareClass == null)
			{
				this.compareClass = new DefaultSort();
			}
			
			// Items are copied out, sorted by ArrayList.Sort (which is not stable, so equal items
			// may swap places), then cleared and re-added in the new order.
			ArrayList sortItems = new ArrayList();
			
			foreach (var item in this.Items) 
			{
				sortItems.Add(item);
			}
			
			// An empty list is left untouched.
			if(sortItems.Count > 0)
			{
				sortItems.Sort( this.compareClass); 	
				
				this.Items.Clear();
				this.Items.AddRange(sortItems.ToArray());
			}
		}
	} 
} 
