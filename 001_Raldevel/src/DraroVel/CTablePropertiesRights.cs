/*
 * Shows a CPropertiesRights collection in a C1FlexGrid through the CTableCollection base. SetGrid
 * defines three columns, and RedrawRow fills one row per CPropertyRight. Rows are grouped by the
 * hidden editability column under "Editable" and "Not Editable" headers. Setting PropertiesRights
 * redraws the whole table, while PropertiesInfo supplies the display names for the property
 * column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using C1.Win.C1FlexGrid;
using BaseClasses;
using Settings;

namespace DraroVel
{
	public class CTablePropertiesRights : DraroVel.Table.CTableCollection
	{
		/// <summary>
		/// The constants serve as both column keys and captions.
		/// </summary>
		private class enmColumns
		{
            public const string PropertyName = "Field";
            public const string AllowEditing = "Is Editable";
            public const string Description = "Description";
		}
		private CPropertiesRights PropertiesRights_;
		private CPropertyInfoCollection PropertiesInfo_;
		
		public CTablePropertiesRights(C1FlexGrid fg)
			: base(fg)
		{}
		
		protected override void SetGrid()
		{
			base.SetGrid();
			
			Grid.AddColumn(enmColumns.PropertyName, typeof(string));
			Grid.AddColumn(enmColumns.AllowEditing, typeof(bool));
			Grid.AddColumn(enmColumns.Description, typeof(string));
			
			// Groups rows by editability; the column itself is hidden below because each group
			// header already shows it.
			HierarchyColumns = new string[]{ enmColumns.AllowEditing };
			
			UseCustomHierarchy = true;
			
			Fg.Cols[enmColumns.AllowEditing].Visible = false;
		}
		
		public override void RedrawRow(DraroVel.Table.CRow row, object obj)
		{
			// Every item in Collection must be a CPropertyRight, or the cast throws.
			CPropertyRight propertyRight = (CPropertyRight)obj;
			
            row[enmColumns.PropertyName] = CMembersInfoFactory.Instance.GetPropertyNameToShow(propertyRight.PropertyName, PropertiesInfo);
            row[enmColumns.AllowEditing] = propertyRight.AllowEditing;
            row[enmColumns.Description] = propertyRight.Description;
		}
		
		protected override void RedrawParentRow(Row row, int level, object[] columnsValues, ICollection childObjects)
		{
			// columnsValues[level] holds the grouping value; the lowercase text of a bool matches
			// "true" or "false", and any other value leaves the header cell unchanged.
			if (columnsValues[level].ToString().ToLower() == "true")
				row[0] = "Editable";
			else if (columnsValues[level].ToString().ToLower() == "false")
				row[0] = "Not Editable";
		}
		
		public override ICollection Collection
		{
			get
			{
				ICollection collection;
				
				// Without rights an empty array is returned, so a redraw shows no rows.
				if (PropertiesRights != null)
					collection = PropertiesRights.Collection;
				else
					collection = new object[0];
				
				return collection;
			}
		}
		
		public CPropertiesRights PropertiesRights
		{
			get
			{
				return PropertiesRights_;
			}
			set
			{
				// The field is assigned before RedrawAll because the redraw reads Collection.
				// Setting PropertiesInfo does not redraw.
				PropertiesRights_ = value;
				RedrawAll();
			}
		}
		
		/// <summary>
		/// Returns or sets value of properties information.
		/// </summary>
		public CPropertyInfoCollection PropertiesInfo
		{
			get
			{
				if (PropertiesInfo_ == null) PropertiesInfo_ = new CPropertyInfoCollection();
				return PropertiesInfo_;
			}
			set
			{
				PropertiesInfo_ = value;
			}
		}
	}
}
