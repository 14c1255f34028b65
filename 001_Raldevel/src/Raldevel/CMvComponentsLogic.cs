/*
 * Decides which elementary market value component a cash flow belongs to, and keeps the list of
 * elementary components. Flows are sorted by type first: option flows go straight to the options
 * component. Asset flows are split by whether they are past at the valuation date and by the kind
 * of asset they carry. The single shared instance is created on first access.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;


using BaseClasses;
using Settings;
using DbObjects;
using Raldevel;


namespace Raldevel
{
	#region Description
	/// <summary>
	/// Provides methods for working with mv components.
	/// </summary>
	#endregion

	public class CMvComponentsLogic
	{
		#region Construction

		private CMvComponentsLogic() {}
		private static CMvComponentsLogic Instance_;
		public static CMvComponentsLogic Instance
		{
			get	{	if (Instance_ == null) Instance_ = new CMvComponentsLogic();	return Instance_;	}
		}

		#endregion

		#region GetFlowMvComponent

		/// <summary>
		/// Any flow that is neither an asset flow nor an option flow raises ArgumentException.
		/// </summary>
		public enmMvComponents GetFlowMvComponent(CFlow flow, CDateCurrent valuationDate)
		{
			enmMvComponents mvComponent;

			if (flow is CAssetFlow)
			{
				mvComponent = GetAssetFlowMvComponent((CAssetFlow)flow, valuationDate);
			}
			else if (flow is COptionFlow)
				mvComponent = enmMvComponents.OptionsMv;
			else
                throw new ArgumentException("The passed flow must " +
                    "be a CAssetFlow or COptionFlow.");

			return mvComponent;
		}

		public enmMvComponents GetAssetFlowMvComponent(CAssetFlow assetFlow, 
			CDateCurrent valuationDate)
		{
			enmMvComponents mvComponent;
			CAsset asset = assetFlow.Asset;

			// PAST
			if (CCalculations.Instance.IsPastFlow(valuationDate, assetFlow))
			{
				if (asset is CCurrency)			mvComponent = enmMvComponents.MoneyCashPositionMv;
				else if	(asset is CStock || asset is CBond)
                    mvComponent = enmMvComponents.SecuritiesCashPositionMv;
				else throw new ArgumentException("CAssetFlow.Asset of a PAST" +
                    " flow must be a CStock, CCurrency or CBond. " +
                    "It cannot be a CCurrencyPair or CIndex.");
			}
			// FUTURE
			else
			{
				// Currency is checked first, so a currency asset always lands in the money
				// component; indexes join the securities only for future flows.
				if (asset is CCurrency)			mvComponent = enmMvComponents.MoneyFutureFlowsMv;
				else if	(asset is CStock || asset is CBond || asset is CIndex)
                    mvComponent = enmMvComponents.SecuritiesFutureFlowsMv;
				else throw new ArgumentException("CAssetFlow.Asset of " +
                    "a FUTURE flow must be a CStock, CCurrency or CBond or CIndex. " +
                    "It cannot be a CCurrencyPair.");
			}
			return mvComponent;
		}

		#endregion

		#region Read Only Fields

		private List<enmMvComponents> ElementaryMvComponents_;
		public List<enmMvComponents> ElementaryMvComponents
		{
			get
			{
				// The list is copied once from the full MV type's components; later reads return
				// that same list object, so a change made by one caller is seen by all.
				if (ElementaryMvComponents_ == null)
				{
					ElementaryMvComponents_ = new List<enmMvComponents>();
					ElementaryMvComponents_.AddRange(CMvType.MvFull.MvComponentsToUse);
				}
				return ElementaryMvComponents_;
			}
		}

		#endregion
	}
}
