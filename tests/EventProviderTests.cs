/*
 * Checks that the event provider named by the ComEventInterfaceAttribute turns each sink call from
 * Level2LookupServer into the matching .NET event. Each test feeds lines or calls ILevel2Lookup,
 * then compares the strings its handlers appended to heard, in order. xUnit builds a fresh
 * instance, and so a fresh server and provider, for each test. HearAll hooks one handler on each
 * of the six events.
 */
namespace PrivaRia.Tests
{
	using System;
	using System.Collections.Generic;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using Xunit;

	/// <summary>
	/// Each test makes the event provider as the COM runtime does, from the ComEventInterfaceAttribute
	/// on _ILevel2LookupEvents_Event, with the stand-in server as its connection point container.
	/// </summary>
	public class EventProviderTests
	{
		private readonly Level2LookupServer server = new Level2LookupServer();
		private readonly _ILevel2LookupEvents_Event events;
		private readonly List<string> heard = new List<string>();

		public EventProviderTests()
		{
			ComEventInterfaceAttribute attribute = typeof(_ILevel2LookupEvents_Event).GetCustomAttribute<ComEventInterfaceAttribute>();
			events = (_ILevel2LookupEvents_Event)Activator.CreateInstance(attribute.EventProvider, server);
		}

		/// <summary>
		/// Calls go through the ILevel2Lookup interface, the same calls that Program.cs makes.
		/// </summary>
		private ILevel2Lookup Lookup => server;

		private void HearAll()
		{
			// FormattableString.Invariant keeps the doubles as 101.25 under any current culture;
			// the s format of the date is culture-independent already.
			events.ReceiveQuote += (symbol, mmid, ask, ask_size, bid, bid_size, date, reason, condition_code, source_id) =>
				heard.Add(FormattableString.Invariant($"ReceiveQuote {symbol} {mmid} {ask} {ask_size} {bid} {bid_size} {date:s} {reason} {condition_code} {source_id}"));
			events.ReceiveMarketMakerName += (mmid, name) => heard.Add($"ReceiveMarketMakerName {mmid} {name}");
			events.ConnectionLost += (reason, txtReason) => heard.Add($"ConnectionLost {reason} {txtReason}");
			events.ReceiveSymbolNotFound += symbol => heard.Add($"ReceiveSymbolNotFound {symbol}");
			events.MarketStatus += closed => heard.Add($"MarketStatus {closed}");
			events.ReceiveTimeStamp += timestamp => heard.Add($"ReceiveTimeStamp {timestamp:s}");
		}

		[Fact]
		public void WatchedSymbolQuoteReachesReceiveQuoteWithAllValuesInOrder()
		{
			// MSFT is not watched yet, so Feed only stores this quote and nothing is raised.
			// WatchSymbol then replays it as exactly one ReceiveQuote.
			server.Feed("quote MSFT MMAA 101.25 300 101.2 500 2026-12-11T09:30:00 ADD R 7");
			HearAll();

			Lookup.WatchSymbol("MSFT");

			Assert.Equal(new[] { "ReceiveQuote MSFT MMAA 101.25 300 101.2 500 2026-12-11T09:30:00 ADD R 7" }, heard);
		}

		[Fact]
		public void WatchedSymbolWithoutQuotesReachesReceiveSymbolNotFound()
		{
			HearAll();

			// No quote was ever fed for XYZ, so the server raises ReceiveSymbolNotFound and does
			// not start watching it.
			Lookup.WatchSymbol("XYZ");

			Assert.Equal(new[] { "ReceiveSymbolNotFound XYZ" }, heard);
		}

		[Fact]
		public void RequestMarketMakerNameReachesReceiveMarketMakerName()
		{
			// The name is every word after the id, joined by single spaces: "Beta Markets LLC".
			server.Feed("mm MMBB Beta Markets LLC");
			HearAll();

			Lookup.RequestMarketMakerName("MMBB");

			Assert.Equal(new[] { "ReceiveMarketMakerName MMBB Beta Markets LLC" }, heard);
		}

		[Fact]
		public void StatusTimeAndLostEachReachOnlyTheirOwnHandler()
		{
			HearAll();

			server.Feed("status 1");
			server.Feed("time 2026-12-11T16:00:00");
			// The reason is 2, and the text is the remaining words joined: "Feed disconnected".
			server.Feed("lost 2 Feed disconnected");

			Assert.Equal(new[] { "MarketStatus 1", "ReceiveTimeStamp 2026-12-11T16:00:00", "ConnectionLost 2 Feed disconnected" }, heard);
		}

		[Fact]
		public void RemovingAHandlerStopsThatOneAlone()
		{
			_ILevel2LookupEvents_MarketStatusEventHandler first = closed => heard.Add($"first {closed}");
			events.MarketStatus += first;
			events.MarketStatus += closed => heard.Add($"second {closed}");

			events.MarketStatus -= first;
			// A fresh lambda equals none of the added handlers, so this removal must neither throw
			// nor drop "second".
			events.MarketStatus -= closed => heard.Add($"never added {closed}");
			server.Feed("status 1");

			Assert.Equal(new[] { "second 1" }, heard);
		}

		[Fact]
		public void DisposeUnadvisesEverySink()
		{
			server.Feed("quote MSFT MMAA 101.25 300 101.2 500 2026-12-11T09:30:00 ADD R 7");
			HearAll();

			((IDisposable)events).Dispose();
			// Each call here would reach a handler if a sink were still advised: MSFT replays its
			// stored quote, XYZ is not found, and MMBB gets an empty name.
			Lookup.WatchSymbol("MSFT");
			Lookup.WatchSymbol("XYZ");
			Lookup.RequestMarketMakerName("MMBB");
			server.Feed("status 1");
			server.Feed("time 2026-12-11T16:00:00");
			server.Feed("lost 2 Feed disconnected");

			Assert.Empty(heard);
		}
	}
}
