/*
 * Creates two shared selectors on first access, one named "MV" and one named "Greeks". Each is a
 * CPositionCalculatorSelector whose Calculators list gets two entries: an asset calculator and
 * then a trade calculator of the same kind. How the selector chooses among them is left to the
 * base class; the only thing fixed here is the registration order.
 */
namespace Raldevel
{
    public class CPositionMvCalculator : CPositionCalculatorSelector
    {
        private static CPositionMvCalculator Instance_;

        private CPositionMvCalculator()
            : base("MV")
        {
        }

        public static CPositionMvCalculator Instance
        {
            get
            {
                if (Instance_ == null)
                {
                    Instance_ = new CPositionMvCalculator();

                    // The asset calculator is added before the trade calculator. The list is
                    // filled only in this first-access branch, so later reads of Instance return
                    // the same object without adding entries again.
                    Instance_.Calculators.Add(CPositionAssetMvCalculator.Instance);
                    Instance_.Calculators.Add(CPositionTradeMvCalculator.Instance);
                }
                return Instance_;
            }
        }
    }

    public class CPositionGreeksCalculator : CPositionCalculatorSelector
    {
        private static CPositionGreeksCalculator Instance_;

        private CPositionGreeksCalculator()
            : base("Greeks")
        {
        }

        public static CPositionGreeksCalculator Instance
        {
            get
            {
                if (Instance_ == null)
                {
                    Instance_ = new CPositionGreeksCalculator();

                    Instance_.Calculators.Add(CPositionAssetGreeksCalculator.Instance);
                    Instance_.Calculators.Add(CPositionTradeGreeksCalculator.Instance);
                }
                return Instance_;
            }
        }
    }
}
