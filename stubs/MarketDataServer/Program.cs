// Stand-in for the market data web sites (Finam, Yahoo, RTS, RBC) that the import code of
// 001_Raldevel/src/ImportMarketData downloads from: the console host of CMarketDataServer.
//   mono MarketDataServer.exe [quotes.csv] [port]
// (defaults: quotes.csv beside the exe, port 8888). Point the proxy setting at http://127.0.0.1:port/.
using System;
using System.IO;
using System.Threading;

namespace MarketDataServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string quotesFile = args.Length > 0
                ? args[0]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "quotes.csv");
            int port = 8888;
            if (args.Length > 1 && !int.TryParse(args[1], out port))
            {
                Console.Error.WriteLine("usage: MarketDataServer.exe [quotes.csv] [port]");
                return 2;
            }

            CMarketDataServer server;
            try
            {
                server = new CMarketDataServer(quotesFile);
                server.Log = Console.Out;
                server.Start(port);
            }
            catch (Exception x)
            {
                Console.Error.WriteLine(x.Message);
                return 1;
            }

            Console.WriteLine("Market data stand-in (Finam, Yahoo, RTS, RBC) listening as HTTP proxy on " +
                server.ProxyAddress + " with " + server.Quotes.Tickers.Count + " tickers from " + quotesFile + "; Ctrl+C stops it.");

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
