/*
 * Configures the drop-down list parser with fixed HTML markers for the select element named
 * tickers.
 */
namespace ImportMarketData.Parsers
{
    public class CRbcTickersParser : CDropDownListParser
    {
        public CRbcTickersParser()
            : base("<SELECT name=\"tickers\" class=\"s1\">"
            , "</SELECT>"
            , "VALUE=\""
            , "\""
            , ">"
            , "<")
        { }
    }
}
