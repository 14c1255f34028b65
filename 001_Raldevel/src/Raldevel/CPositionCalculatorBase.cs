/*
 * Abstract calculator for a position under given market arguments. Derived types report through
 * CanUse whether they apply and produce a result through Calculate. They may also add the market
 * data they need to the shared key set.
 */
namespace Raldevel
{
  public abstract class CPositionCalculatorBase
	{
    public abstract bool CanUse(CPosition position, CMarketArgumentsValues args);
    public abstract object Calculate(CPosition position, CMarketArgumentsValues args);

    public CPositionCalculatorBase()
    {
      // Without an explicit name, the calculator is named after its full type name.
      FunctionName_ = GetType().ToString();
    }

    public CPositionCalculatorBase(string functionName)
    {
      FunctionName_ = functionName;
    }

    private string FunctionName_;
    public virtual string FunctionName
    {
      get { return FunctionName_; }
    }

    public virtual CMarketDataKeys GetMarketDataNeeded(CPosition position, CMarketArgumentsValues args, CMarketDataKeys keys)
    {
      if (keys == null)
        keys = new CMarketDataKeys();

      return keys;
    }

    public override string ToString()
    {
      return FunctionName;
    }
	}
}
