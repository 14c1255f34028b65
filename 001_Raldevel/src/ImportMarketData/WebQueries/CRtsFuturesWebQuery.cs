/*
 * Describes a request for futures contract results. GetUri supplies the fixed page address, and
 * GetQueryString turns the contract code, the date span and the delimiter choice into query
 * parameters. Values come either from the three-argument constructor or from the setters after the
 * parameterless one.
 */
using System;
using System.Collections.Specialized;

namespace ImportMarketData.WebQueries
{
    public class CRtsFuturesWebQuery:CWebQuery
    {
        string FuturesCode_=String.Empty;
        /// <summary>
        /// Both dates default to the moment of construction, so an unconfigured query spans a
        /// single day.
        /// </summary>
        DateTime DateFrom_=DateTime.Now;
        DateTime DateTill_=DateTime.Now;
        RtsFuturesDelimiterType DelimiterType_=RtsFuturesDelimiterType.Semicolon;
        public CRtsFuturesWebQuery(string futuresCode,DateTime dateFrom,DateTime dateTill)
        {
            FuturesCode_=futuresCode;
            DateFrom_=dateFrom;
            DateTill_=dateTill;
        }
        public CRtsFuturesWebQuery()
        {
        }
        public string FuturesCode
        {
            get{return FuturesCode_;}
            set{FuturesCode_=value;}
        }
        public DateTime DateFrom
        {
            get{return DateFrom_;}
            set{DateFrom_=value;}
        }
        public DateTime DateTill
        {
            get{return DateTill_;}
            set{DateTill_=value;}
        }
        public RtsFuturesDelimiterType DelimiterType
        {
            get{return DelimiterType_;}
            set{DelimiterType_=value;}
        }
        protected override NameValueCollection GetQueryString()
        {
            NameValueCollection nc=new NameValueCollection();
            // Dates become eight digits of year, month and day with no separators.
            nc.Add("day1",DateFrom.ToString("yyyyMMdd"));
            nc.Add("day2",DateTill.ToString("yyyyMMdd"));
            nc.Add("isin",FuturesCode);
            // Only the Semicolon choice adds a type parameter; any other delimiter value sends
            // none.
            if(DelimiterType==RtsFuturesDelimiterType.Semicolon)
                nc.Add("type","2");
            return nc;
        }
		
		protected override string GetUri()
		{
            return "http://www.rts.ru/ru/forts/contractresults-exp.html";
		}
    }
}
