/*
 * Keeps portfolios in a Hashtable keyed by id, finds one through the indexer and returns them all
 * as a sorted list.
 */
using System;
using System.Collections;

namespace DbObjects
{
	/// <summary>
	/// Summary description for CPortfolios.
	/// </summary>
    public class CPortfolios
    {
        private IDictionary Dictionary_ = new Hashtable();

        /// <summary>
        /// Class constructor
        /// </summary>
        public CPortfolios()
        {
        }

        public IDictionary Dictionary
        {
            get
            {
                return Dictionary_;
            }
            set
            {
                // Null is ignored; any other dictionary's entries are copied into a new Hashtable.
                if (value != null)
                    Dictionary_ = new Hashtable(value);
            }
        }

        public CPortfolio this[int portfolioId]
        {
            // Returns null when the id is missing or the stored value is not a CPortfolio.
            get { return Dictionary[portfolioId] as CPortfolio; }
        }

        public System.Collections.ICollection Collection
        {
            get
            {
                ArrayList result = new ArrayList(Dictionary.Values);
                result.Sort();
                return result;
            }
        }
    }
}
