/*
 * Composite calculator that hands each request to the first calculator in its list whose CanUse
 * accepts the position, so list order sets the priority when several apply.
 */
using System.Collections.Generic;

namespace Raldevel
{
	public class CPositionCalculatorSelector : CPositionCalculatorBase
	{
    public CPositionCalculatorSelector(string functionName)
      : base(functionName)
    {
    }

    private List<CPositionCalculatorBase> Calculators_;
    public List<CPositionCalculatorBase> Calculators
    {
      get
      {
        // The list is created on first access, so an empty selector still enumerates without a
        // null check.
        if (Calculators_ == null)
          Calculators_ = new List<CPositionCalculatorBase>();
        return Calculators_;
      }
    }

    public override bool CanUse(CPosition position, CMarketArgumentsValues args)
    {
      // An empty list, or one in which no calculator accepts, gives false.
      bool result = false;
      foreach (CPositionCalculatorBase pb in Calculators)
      {
        if (pb.CanUse(position, args))
        {
          result = true;
          break;
        }
      }
      return result;
    }

    public override object Calculate(CPosition position, CMarketArgumentsValues args)
    {
      // When no calculator accepts, null is returned.
      object result = null;
      foreach (CPositionCalculatorBase pb in Calculators)
      {
        if (pb.CanUse(position, args))
        {
          result = pb.Calculate(position, args);
          break;
        }
      }
      return result;
    }

    public override CMarketDataKeys GetMarketDataNeeded(CPosition position, CMarketArgumentsValues args, CMarketDataKeys keys)
    {
      // keys is created when null, so the chosen calculator always adds to one set, and an
      // unmatched position gets that set back unchanged.
      if (keys == null)
        keys = new CMarketDataKeys();

      //The calculator which can perform calculations on this position will be selected and used to scan for market data needed
      foreach (CPositionCalculatorBase pb in Calculators)
      {
        if (pb.CanUse(position, args))
        {
          keys = pb.GetMarketDataNeeded(position, args, keys);
          break;
        }
      }
      return keys;
    }
	}
}
