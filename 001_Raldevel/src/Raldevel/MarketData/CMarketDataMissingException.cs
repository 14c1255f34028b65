/*
 * Reports market data that could not be found, carrying the missing keys when they are known. The
 * user message counts the keys and names the first one.
 */
using DraroVel.Validation;
using BaseClasses;

namespace Raldevel.MarketData
{
	/// <summary>
	/// Exception class for when Market Data cannot be looked up
	/// </summary>
	public class CMarketDataMissingException: UserException
	{
		private CMarketDataKeys MissingMarketDataKeys_;

		public CMarketDataMissingException(CMarketDataKeys missingKeys): base()
		{
			this.MissingMarketDataKeys_ = missingKeys;
		}

        /// <summary>
        /// A single key also goes through this params constructor. A null array leaves the keys
        /// null, and the message then falls back to the generic text.
        /// </summary>
        public CMarketDataMissingException(params CMarketObjectKey[] missingKeys)
            : base()
        {
            if (missingKeys != null)
                this.MissingMarketDataKeys_ = new CMarketDataKeys(missingKeys);
        }

		public CMarketDataKeys MissingMarketDataKeys
		{
			get{ return this.MissingMarketDataKeys_;}
		}


		public override string UserMessage
		{
            get { return GetUserMessage(true); }
		}

        /// <summary>
        /// Example: three keys give "Missing market data (3 item(s))." followed by " First missing
        /// item is '&lt;first key&gt;'.". An empty key collection gives the count of 0 and no first
        /// item.
        /// </summary>
        public string GetUserMessage(bool showMissingMarketObjectsNumber)
        {
            string result;
            if (MissingMarketDataKeys == null || !showMissingMarketObjectsNumber)
            {
                result = "Missing market data.";
            }
            else
            {
                int missingMoNumber = MissingMarketDataKeys.Collection.Count;
                result = string.Format("Missing market data ({0} item(s)).", missingMoNumber);
                if (missingMoNumber > 0)
                {
                    var key = (CMarketObjectKey)MissingMarketDataKeys.Collection[0];
                    result += string.Format(" First missing item is '{0}'.", key);
                }
            }
			return result;        
        }
	}
}
