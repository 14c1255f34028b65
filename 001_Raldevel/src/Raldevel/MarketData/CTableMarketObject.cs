/*
 * Shows market objects in a FlexGrid as their key columns plus Bid and Ask, and writes edited Bid
 * or Ask text back to the object. The constructor stores editability before Setup reads it to add
 * the two columns. RedrawRow fills the key columns through the base class, then formats and fills
 * the price cells.
 */
using System;
using C1.Win.C1FlexGrid;
using DraroVel.Formats;
using DraroVel.Table;

namespace Raldevel.MarketData
{
	/// <summary>
	/// Summary description for CTableMarketObject.
	/// </summary>
	public class CTableMarketObject : CTableMarketObjectKey
	{
		#region Properties
		private bool IsEditable_;
		public bool IsEditable { get { return IsEditable_; } }
		#endregion


		#region Constructor
		public CTableMarketObject(C1FlexGrid FlexGrid, bool isEditable) : base(FlexGrid)
		{
			// Must be set before Setup, which reads IsEditable to configure editing and columns.
			IsEditable_ = isEditable;
			Setup();
		}

		public CTableMarketObject(C1FlexGrid FlexGrid) : this(FlexGrid,false) {}
		#endregion

		#region Setup
		private void Setup()
		{
			Fg.AllowEditing = IsEditable;
			Grid.SelectWholeRows = !IsEditable;

			Grid.AddColumn(enmColumns.Bid, typeof(string), IsEditable);
			Grid.Fg.Cols[enmColumns.Bid].StyleDisplay.TextAlign = TextAlignEnum.RightCenter;
			Grid.AddColumn(enmColumns.Ask, typeof(string), IsEditable);
			Grid.Fg.Cols[enmColumns.Ask].StyleDisplay.TextAlign = TextAlignEnum.RightCenter;
		}
		#endregion

		#region Row re-drawing
		/// <summary>
		/// Set Row values from a MarketObject
		/// </summary>
		/// <param name="row"></param>
		/// <param name="obj"></param>
		public override void RedrawRow(CRow row, object obj)
		{
			CMarketObject myMo = obj as CMarketObject;
			if(myMo == null || row == null)
				throw new ArgumentException("Arguments of RedrawRow must be non-null instances of CRow and CMarketObject classes respectively.");

			base.RedrawRow(row, myMo.Key);

			enmMarketObjectType myType = myMo.Key.MarketObjectType;

			string myFormat = (CMarketObjectLogic.UsePercentFormat(myType))? CFormats.Formats.Percent : CFormats.Formats.Number;
			// Count-1 and Count-2 address Ask and Bid only while they stay the last two columns,
			// as added in Setup.
			Grid.GetNewCellStyle(row.GridRow.Index,Fg.Cols.Count-1).Format = myFormat;
			Grid.GetNewCellStyle(row.GridRow.Index,Fg.Cols.Count-2).Format = myFormat;

			row[enmColumns.Bid] = myMo.Bid;
			row[enmColumns.Ask] = myMo.Ask;
		}
		
		public override void SetObjectRow(CRow row, object obj, string columnName)
		{
			CMarketObject myMo = obj as CMarketObject;
			if(myMo == null || row == null)
				throw new ArgumentException("Arguments of SetObjectRow must be non-null instances of CRow and CMarketObject classes respectively.");
			
			// Cell text ending in % is scaled, e.g. "1.5%" becomes 1.5 × 0.01 = 0.015; the NaN
			// display string maps to double.NaN, and other non-numeric text makes double.Parse
			// throw.
			string value = row[columnName].ToString().Trim();
			double factor = 1.0;
			if(value.EndsWith("%"))
			{
				factor = 0.01;
				value = value.Substring(0,value.Length-1);
			}
			double myDouble = (value == CFormats.Instance.NanString)? double.NaN : double.Parse(value)*factor;

			// Any other column name leaves the object unchanged.
			switch(columnName)
			{
				case enmColumns.Bid: myMo.Bid = myDouble;
					break;
				case enmColumns.Ask: myMo.Ask = myDouble;
					break;
			}
		}

		public new class enmColumns : CTableMarketObjectKey.enmColumns
		{
			public const string Bid = "Bid";
			public const string Ask = "Ask";
		}
		
		#endregion	
	}
}
