/*
 * Holds a mutable list of cash flows and values them. Npv asks each flow for its present value at
 * a date under a discount factor and adds the results. The list is always an ArrayList: the
 * constructor and the Collection setter both copy the incoming collection into a new one, which
 * lets Add, Remove, Clear and enumeration cast it.
 */
using System;
using System.Collections;
using Raldevel.Curves;

namespace Raldevel
{
	public class CCashFlows : IEnumerable
	{
        private ICollection Collection_ = new ArrayList();

        public CCashFlows() { }
        public CCashFlows(ICollection cashFlows)
        {
            Collection = cashFlows;
        }

        public ICollection Collection
        {
            get { return Collection_; }
            set { Collection_ = new ArrayList(value); }
        }

        public void Add(CCashFlow cashFlow)
        {
            ((ArrayList)Collection_).Add(cashFlow);
        }
        public void Remove(CCashFlow cashFlow)
        {
            ((ArrayList)Collection_).Remove(cashFlow);
        }
        public void Clear()
        {
            ((ArrayList)Collection_).Clear();
        }

        /// <summary>
        /// Sums CCashFlow.Pv over every flow. An empty list gives 0, and flows with present values
        /// 10 and -4 give 6.
        /// </summary>
        public double Npv(DateTime date, IFactor factor)
        {
            double sumpv = 0;
            double pv;
            foreach (CCashFlow cashFlow in Collection)
            {
                pv = cashFlow.Pv(date, factor);
                sumpv += pv;
            }
            return sumpv;
        }

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return ((ArrayList)Collection_).GetEnumerator();
        }

        #endregion
    }
}
