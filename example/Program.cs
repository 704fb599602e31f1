// Stands for a caller of the library: where a caller on Windows writes `new Level2Lookup()` and the COM
// runtime makes the event provider, this program makes the stand-in Level2LookupServer and the provider
// that the ComEventInterfaceAttribute on _ILevel2LookupEvents_Event names, since Linux has no COM.
// Reads commands and feed lines from standard input and prints a line for each event.
namespace PrivaRia.Example
{
	using System;
	using System.Globalization;
	using System.Reflection;
	using System.Runtime.InteropServices;

	internal static class Program
	{
		private static void Main()
		{
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Level2LookupServer server = new Level2LookupServer();
			ILevel2Lookup lookup = server;
			ComEventInterfaceAttribute attribute = typeof(_ILevel2LookupEvents_Event).GetCustomAttribute<ComEventInterfaceAttribute>();
			_ILevel2LookupEvents_Event events = (_ILevel2LookupEvents_Event)Activator.CreateInstance(attribute.EventProvider, server);

			events.ReceiveQuote += (symbol, mmid, ask, ask_size, bid, bid_size, date, reason, condition_code, source_id) =>
				Console.WriteLine($"ReceiveQuote {symbol} {mmid} {ask} {ask_size} {bid} {bid_size} {date:s} {reason} {condition_code} {source_id}");
			events.ReceiveMarketMakerName += (mmid, name) => Console.WriteLine($"ReceiveMarketMakerName {mmid} {name}");
			events.ConnectionLost += (reason, txtReason) => Console.WriteLine($"ConnectionLost {reason} {txtReason}");
			events.ReceiveSymbolNotFound += symbol => Console.WriteLine($"ReceiveSymbolNotFound {symbol}");
			events.MarketStatus += closed => Console.WriteLine($"MarketStatus {closed}");
			events.ReceiveTimeStamp += timestamp => Console.WriteLine($"ReceiveTimeStamp {timestamp:s}");

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				string command = words.Length == 2 ? words[0] : "";
				if (command == "watch")
				{
					lookup.WatchSymbol(words[1]);
				}
				else if (command == "remove")
				{
					lookup.RemoveSymbol(words[1]);
				}
				else if (command == "name")
				{
					lookup.RequestMarketMakerName(words[1]);
				}
				else
				{
					server.Feed(line);
				}
			}
			((IDisposable)events).Dispose();
		}
	}
}
