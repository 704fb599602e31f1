// Stands in for the Level2Lookup COM server, which these machines cannot have: an ILevel2Lookup that is
// its own connection point container and connection point for _ILevel2LookupEvents, and takes its market
// as feed lines.
namespace PrivaRia
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;

	/// <summary>
	/// Stores each market maker's name and each symbol's latest quote per market maker from Feed
	/// lines, and runs every _ILevel2LookupEvents call on all sinks that Advise registered.
	/// FindConnectionPoint returns the object itself, so it acts as both container and point.
	/// </summary>
	public class Level2LookupServer : ILevel2Lookup, IConnectionPointContainer, IConnectionPoint
	{
		private readonly Dictionary<int, _ILevel2LookupEvents> m_Sinks = new Dictionary<int, _ILevel2LookupEvents>();
		private readonly Dictionary<string, string> m_Names = new Dictionary<string, string>();
		private readonly Dictionary<string, Dictionary<string, string[]>> m_Quotes = new Dictionary<string, Dictionary<string, string[]>>();
		private readonly HashSet<string> m_Watched = new HashSet<string>();
		private int m_LastCookie;

		/// <summary>
		/// Takes one feed line: mm, quote, status, time or lost; a line of any other kind is ignored.
		/// </summary>
		public void Feed(string line)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (words.Length > 0 ? words[0] : "")
			{
				case "mm":
					m_Names[words[1]] = string.Join(" ", words, 2, words.Length - 2);
					break;
				case "quote":
					if (!m_Quotes.TryGetValue(words[1], out Dictionary<string, string[]> quotes))
					{
						quotes = m_Quotes[words[1]] = new Dictionary<string, string[]>();
					}
					quotes[words[2]] = words;
					if (m_Watched.Contains(words[1]))
					{
						SendQuote(words);
					}
					break;
				case "status":
					int closed = int.Parse(words[1], CultureInfo.InvariantCulture);
					Raise(sink => sink.MarketStatus(closed));
					break;
				case "time":
					DateTime timestamp = DateTime.Parse(words[1], CultureInfo.InvariantCulture);
					Raise(sink => sink.ReceiveTimeStamp(timestamp));
					break;
				case "lost":
					int reason = int.Parse(words[1], CultureInfo.InvariantCulture);
					string text = string.Join(" ", words, 2, words.Length - 2);
					Raise(sink => sink.ConnectionLost(reason, text));
					break;
			}
		}

		public void WatchSymbol(string bsSymbol)
		{
			if (!m_Quotes.TryGetValue(bsSymbol, out Dictionary<string, string[]> quotes))
			{
				Raise(sink => sink.ReceiveSymbolNotFound(bsSymbol));
				return;
			}
			m_Watched.Add(bsSymbol);
			foreach (string[] quote in quotes.Values)
			{
				SendQuote(quote);
			}
		}

		public void RemoveSymbol(string bsSymbol)
		{
			m_Watched.Remove(bsSymbol);
		}

		public void RequestMarketMakerName(string bsMMID)
		{
			string name = m_Names.GetValueOrDefault(bsMMID, "");
			Raise(sink => sink.ReceiveMarketMakerName(bsMMID, name));
		}

		public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
		{
			if (riid != typeof(_ILevel2LookupEvents).GUID)
			{
				throw new COMException("No connection point for this interface.", unchecked((int)0x80040200));
			}
			ppCP = this;
		}

		public void Advise(object pUnkSink, out int pdwCookie)
		{
			pdwCookie = ++m_LastCookie;
			m_Sinks[pdwCookie] = (_ILevel2LookupEvents)pUnkSink;
		}

		public void Unadvise(int dwCookie)
		{
			m_Sinks.Remove(dwCookie);
		}

		/// <summary>
		/// These four throw NotImplementedException here, where COM's connection point interfaces
		/// return an enumerator, the point's interface IID or its container.
		/// </summary>
		public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) => throw new NotImplementedException();

		public void GetConnectionInterface(out Guid pIID) => throw new NotImplementedException();

		public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) => throw new NotImplementedException();

		public void EnumConnections(out IEnumConnections ppEnum) => throw new NotImplementedException();

		private void SendQuote(string[] words)
		{
			CultureInfo invariant = CultureInfo.InvariantCulture;
			double ask = double.Parse(words[3], invariant);
			double askSize = double.Parse(words[4], invariant);
			double bid = double.Parse(words[5], invariant);
			double bidSize = double.Parse(words[6], invariant);
			DateTime date = DateTime.Parse(words[7], invariant);
			int sourceId = int.Parse(words[10], invariant);
			Raise(sink => sink.ReceiveQuote(words[1], words[2], ask, askSize, bid, bidSize, date, words[8], words[9], sourceId));
		}

		private void Raise(Action<_ILevel2LookupEvents> call)
		{
			foreach (_ILevel2LookupEvents sink in m_Sinks.Values)
			{
				call(sink);
			}
		}
	}
}
