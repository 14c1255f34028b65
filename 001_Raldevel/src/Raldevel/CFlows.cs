/*
 * Typed collection of CFlow objects that can merge flows into net positions for a date. Aggregate
 * groups the flows with a date-based distributor and sums each group's quantities onto a clone of
 * its first flow. Non-option results are then labelled as cash or forward positions. The
 * ICollectionExtended members let a generic editor add and remove freely and create blank asset or
 * option flows preset to the database's default asset.
 */
using BaseClasses;

using static Raldevel.App;

using System.Collections;

namespace Raldevel
{
    public class CFlows : CollectionBase, ICollectionExtended, System.ICloneable
    {
        #region Constructors and Destructor
        public CFlows() { }

        public CFlows(ICollection flows, bool cloneFlows)
        {
            // Every element must be a CFlow or the cast in the foreach throws; with cloneFlows the
            // collection holds copies, otherwise it shares the caller's objects.
            foreach (CFlow flow in flows)
            {
                var toAdd = flow;
                if (cloneFlows) toAdd = (CFlow)flow.Clone();

                Add(toAdd);
            }
        }

        public CFlows(ICollection flows) : this(flows, false) { }
        #endregion


        #region Update
        public void Add(CFlow flow) => List.Add(flow);

        public void AddRange(ICollection flows)
        {
            if (flows == null) return;

            foreach (CFlow flow in flows) Add(flow);
        }

        public void Aggregate(System.DateTime date)
        {
            // The current items are copied first because Clear below would otherwise empty the
            // source being aggregated.
            ICollection flows = new ArrayList(this);
            flows = Aggregate(flows, date);

            Clear();
            AddRange(flows);
        }

        public ICollection Aggregate(ICollection flows, System.DateTime date)
        {
            var distributor = new CCollectionDistributorFlows(date);

            distributor.DistributeCollection(flows);

            // Every flow must fall into a group; any unclassified flow aborts with
            // ApplicationException before anything is returned.
            if (distributor.UnclassifiedObjects.Count != 0)
            {
                throw new System.ApplicationException("Some flows were not classified.");
            }

            var aggregatedFlows = new ArrayList();

            foreach (ArrayList flowsToAggregate in distributor.CollectionsDictionary.Values)
            {
                var aggregatedFlow = AggregateSimilarFlows(flowsToAggregate);

                // Options keep their own description and date. Other flows dated before the
                // aggregation date collapse into a cash position dated DateTime.MinValue, and
                // later ones become forward positions.
                if (!(aggregatedFlow is COptionFlow))
                {
                    if (aggregatedFlow.Date < date)
                    {
                        aggregatedFlow.Description = "Cash Position";
                        aggregatedFlow.Date = System.DateTime.MinValue;
                    }
                    else
                    {
                        aggregatedFlow.Description = "Forward Position";
                    }
                }

                aggregatedFlows.Add(aggregatedFlow);
            }
            return aggregatedFlows;
        }

        private CFlow AggregateSimilarFlows(IList flows)
        {
            // The result is a clone of the first flow carrying the group's total quantity: flows
            // of 100 and -40 yield one flow of 60 with the first flow's other fields. The group
            // must not be empty.
            var result = (CFlow)((System.ICloneable)flows[0]).Clone();
            result.Quantity = 0.0;

            foreach (CFlow flow in flows)
            {
                result.Quantity += flow.Quantity;
            }

            return result;
        }


        #endregion


        #region ICollectionExtended Members

        public bool CanAdd(object obj) => true;

        public bool CanRemove(object obj) => true;

        public ICollection ObjectTypes => new [] { "Flow", "Option" };

        public object CreateObject(object objectType)
		{
			object obj = null;

			// A non-string objectType throws on the cast; an unknown name returns null.
			if ((string) objectType == "Flow") 
			{
				CAssetFlow assetFlow = new CAssetFlow();

				assetFlow.Asset = App.Db.Assets.DefaultAsset;
				obj = assetFlow;
			}
			else if ((string) objectType == "Option") 
			{
				COptionFlow optionFlow = new COptionFlow();

				optionFlow.Asset = App.Db.Assets.DefaultAsset;
				optionFlow.StrikeCurrency = optionFlow.Asset.CurrencyPricing;
				obj = optionFlow;
			}
			return obj;
		}
		#endregion


		#region ICloneable Members
		public object Clone()
		{
			var flows = new CFlows(this, true);
			return flows;
		}
        #endregion
    }
}
