/*
 * Keeps one lazily created calculators GUI object for the whole process, which owns a main form
 * and a list of trade calculators. The instance, the form and the list are each built on first
 * access and reused afterwards. The list is exposed directly for adding and removing, and
 * GetCalculator searches it by description.
 */
using System.Collections.Generic;

namespace Calculators
{
    public class CCalculatorsGui
    {
        private static CCalculatorsGui Instance_;

        private frmCalculatorsGui MainForm_;

        private List<CCalculatorTradeBase> Calculators_;

        private CCalculatorsGui()
        {
        }

        public static CCalculatorsGui Instance
        {
            get
            {
                if (Instance_ == null)
                    Instance_ = new CCalculatorsGui();
                return Instance_;
            }
        }

        public frmCalculatorsGui MainForm
        {
            get
            {
                if (MainForm_ == null)
                    MainForm_ = new frmCalculatorsGui(this);
                return MainForm_;
            }
        }

        public List<CCalculatorTradeBase> Calculators
        {
            get
            {
                if (Calculators_ == null)
                    Calculators_ = new List<CCalculatorTradeBase>();
                return Calculators_;
            }
        }

        /// <summary>
        /// Does a linear search with ordinal string equality and returns the first match, so with
        /// duplicate descriptions the earlier entry wins. Returns null when nothing matches or the
        /// list is empty.
        /// </summary>
        public CCalculatorTradeBase GetCalculator(string description)
        {
            CCalculatorTradeBase result = null;

            foreach (CCalculatorTradeBase calculator in Calculators)
                if (calculator.TypeDescription == description)
                {
                    result = calculator;
                    break;
                }

            return result;
        }
    }
}
