/*
 * Shows validation results in a C1FlexGrid, one row per result with its description and the
 * display names of the affected properties. Rows are grouped under a hidden IsValid column through
 * a custom hierarchy, and RedrawParentRow labels each group with IsValidString or
 * IsNotValidString. After every RedrawAll, SetRowVisibility applies ViewMode, which can hide all
 * but the rows tied to the invalid label.
 */
using System;
using System.Collections;
using C1.Win.C1FlexGrid;
using DraroVel.Table;

namespace DraroVel.Validation
{
	public class CTableValidation : CTableCollection
	{
		private Settings.CPropertyInfoCollection PropertiesInfo_;
		private string IsValidString_ = "Valid";
		private string IsNotValidString_ = "Not Valid";
		private enmTableValidationViewMode ViewMode_ = enmTableValidationViewMode.All;

		public CTableValidation(C1FlexGrid fg)
			: base(fg)
		{
			// Groups by the IsValid column, with a custom hierarchy so that RedrawParentRow fills
			// the group rows.
			this.HierarchyColumns = new string[1] { enmColNames.IsValid };
			this.UseCustomHierarchy = true;
		}
		
		public override void RedrawAll()
		{
			base.RedrawAll ();
			SetRowVisibility();
		}

		protected override void SetGrid()
		{
			base.SetGrid ();
			Fg.AllowEditing = false;
			Fg.FocusRect = FocusRectEnum.None;
			Fg.SelectionMode = SelectionModeEnum.RowRange;
			Fg.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			Fg.AutoResize = true;
			Fg.ExtendLastCol = true;
			Grid.SelectWholeRows = true;
			Grid.AddColumn(enmColNames.Description, typeof(string));
			Grid.AddColumn(enmColNames.Properties, typeof(string));
			Grid.AddColumn(enmColNames.IsValid, typeof(bool));
			Fg.Cols[enmColNames.IsValid].Visible = false;
		}

		public override void RedrawRow(CRow row, object obj)
		{
			CValidationResult validationResult = obj as CValidationResult;
			if (validationResult != null)
			{
				row[enmColNames.Description] = validationResult.Сonstraint.GetDescription(PropertiesInfo);

				string properties = "";
				string propertyName;
				foreach(string constraintPropertyName in validationResult.Сonstraint.PropertiesNames)
				{
					propertyName = Settings.CMembersInfoFactory.Instance.GetPropertyNameToShow(constraintPropertyName, PropertiesInfo);
					properties += propertyName + ", ";
				}
				// Trims the trailing separator: names A and B build "A, B, " and end as "A, B"; no
				// names leave an empty string.
				if (properties.Length >= 2 && properties[properties.Length - 2] == ',') properties = properties.Remove(properties.Length - 2, 2);

				
				row[enmColNames.Properties] = properties;
				row[enmColNames.IsValid] = validationResult.IsValid;
			}
		}


		protected override void RedrawParentRow(Row row, int level, object[] columnsValues, ICollection childObjects)
		{
			// Bool values read as "True" or "False", so the text is compared in lower case; any
			// other value leaves the group row as it is.
			if (columnsValues[level].ToString().ToLower() == "true")
				row[0] = IsValidString;
			else if (columnsValues[level].ToString().ToLower() == "false")
				row[0] = IsNotValidString;
		}
		
		public Settings.CPropertyInfoCollection PropertiesInfo
		{
			get 
			{
				// Created lazily, so the getter never returns null.
				if (PropertiesInfo_ == null) PropertiesInfo_ = new Settings.CPropertyInfoCollection();
				return PropertiesInfo_; 
			}
			set{ PropertiesInfo_ = value; }
		}


		private void SetRowVisibility()
		{
			C1.Win.C1FlexGrid.RowCollection rows = Fg.Rows;
			Row row;
			switch (ViewMode)
			{
				case enmTableValidationViewMode.All:
					foreach (object current in rows)
					{
						row = (Row)current;
						row.Visible = true;
					}
					break;
				case enmTableValidationViewMode.OnlyInvalid:
					foreach (object current in rows)
					{
						row = (Row)current;
						// Only rows whose node data text equals the invalid label stay visible;
						// rows without a node or without data are hidden.
						if (row.Node != null && row.Node.Data != null && row.Node.Data.ToString() == IsNotValidString_)
							row.Visible = true;
						else
							row.Visible = false;
					}
					break;
			}
		}
		
		public void RefreshTable()
		{
			// Rebuilds the grid layout before redrawing, so visibility is applied to the fresh
			// rows.
			SetGrid();
			RedrawAll();
		}

		public string IsValidString{ get{return IsValidString_;} set{IsValidString_ = value;}}
		public string IsNotValidString{ get{return IsNotValidString_;} set{IsNotValidString_ = value;}}
		public enmTableValidationViewMode ViewMode{ get{return ViewMode_;} set{ViewMode_ = value;}}

		private class enmColNames
		{
			/// <summary>
			/// Column keys; "Is Valid" is also the hierarchy column, which is kept hidden.
			/// </summary>
			public static readonly string Description = "Description";
			public static readonly string Properties = "Properties";
			public static readonly string IsValid = "Is Valid";
		}
	}
}
