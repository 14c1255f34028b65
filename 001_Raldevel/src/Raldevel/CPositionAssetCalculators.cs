namespace Raldevel
{
	#region CPositionAssetCalculatorBase

	/// <summary>
	/// Values an asset position through the flow it stands for (see CPositionAsset.GetFlow) with
	/// a flow calculator. Only flows whose value component belongs to the requested MV type
	/// count; the others give 0.
	/// </summary>
	public class CPositionAssetCalculatorBase : CPositionCalculatorBase
	{
		private CFlowCalculatorBase FlowCalculator_;

		public CPositionAssetCalculatorBase(CFlowCalculatorBase flowCalculator)
			: base(flowCalculator.FunctionName)
		{
			FlowCalculator = flowCalculator;
		}

		public CFlowCalculatorBase FlowCalculator
		{
			get { return FlowCalculator_; }
			set { FlowCalculator_ = value; }
		}

		public override bool CanUse(CPosition position, CMarketArgumentsValues args)
		{
			return position is CPositionAsset;
		}

		public override object Calculate(CPosition position, CMarketArgumentsValues args)
		{
			object val = null;
			if (CanUse(position, args))
			{
				CFlow flow = ((CPositionAsset)position).GetFlow(args);
				enmMvComponents component = CMvComponentsLogic.Instance.GetFlowMvComponent(flow, args.DateCurrent);
				if (args.MvType.ContainsMvComponent(component))
					val = FlowCalculator.Calculate(flow, args);
				else
					val = 0.0;
			}
			return val;
		}

		public override CMarketDataKeys GetMarketDataNeeded(CPosition position, CMarketArgumentsValues args, CMarketDataKeys keys)
		{
			if (keys == null) keys = new CMarketDataKeys();
			if (CanUse(position, args))
			{
				CFlow flow = ((CPositionAsset)position).GetFlow(args);
				keys = FlowCalculator.GetMarketDataNeeded(flow, keys, args);
			}
			return keys;
		}
	}

	#endregion

	#region CPositionAssetMvCalculator

	public class CPositionAssetMvCalculator : CPositionAssetCalculatorBase
	{
		private static CPositionAssetMvCalculator Instance_;
		private CPositionAssetMvCalculator() : base(CFlowMvCalculator.Instance) { }

		public static CPositionAssetMvCalculator Instance
		{
			get
			{
				if (Instance_ == null) Instance_ = new CPositionAssetMvCalculator();
				return Instance_;
			}
		}
	}

	#endregion

	#region CPositionAssetGreeksCalculator

	public class CPositionAssetGreeksCalculator : CPositionAssetCalculatorBase
	{
		private static CPositionAssetGreeksCalculator Instance_;
		private CPositionAssetGreeksCalculator() : base(CFlowGreeksCalculator.Instance) { }

		public static CPositionAssetGreeksCalculator Instance
		{
			get
			{
				if (Instance_ == null) Instance_ = new CPositionAssetGreeksCalculator();
				return Instance_;
			}
		}
	}

	#endregion
}
