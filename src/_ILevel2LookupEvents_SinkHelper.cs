/*
 * Receives callbacks from the COM object for one subscription. The event provider creates one
 * helper per added delegate and sets one of its six delegate fields. It then advises the helper
 * and keeps the returned cookie in m_dwCookie for Unadvise. Each callback forwards its arguments
 * to its delegate when that field is set and otherwise just returns, so a helper advised for one
 * event ignores the other five.
 */
namespace PrivaRia
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	/// <summary>
	/// ClassInterfaceType.None exposes only _ILevel2LookupEvents to COM, which is the interface the
	/// connection point calls through.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
	public sealed class _ILevel2LookupEvents_SinkHelper : _ILevel2LookupEvents
	{
		/// <summary>
		/// The provider fills in only the field for the event being added; the others stay null.
		/// </summary>
		public _ILevel2LookupEvents_ReceiveQuoteEventHandler m_ReceiveQuoteDelegate;
		public _ILevel2LookupEvents_ReceiveMarketMakerNameEventHandler m_ReceiveMarketMakerNameDelegate;
		public _ILevel2LookupEvents_ConnectionLostEventHandler m_ConnectionLostDelegate;
		public _ILevel2LookupEvents_ReceiveSymbolNotFoundEventHandler m_ReceiveSymbolNotFoundDelegate;
		public _ILevel2LookupEvents_MarketStatusEventHandler m_MarketStatusDelegate;
		public _ILevel2LookupEvents_ReceiveTimeStampEventHandler m_ReceiveTimeStampDelegate;
		/// <summary>
		/// Advise writes this value and Unadvise reads it back; it stays zero until Advise
		/// succeeds.
		/// </summary>
		public int m_dwCookie;

		public void ReceiveQuote(string symbol, string mmid, double ask, double ask_size, double bid, double bid_size, DateTime date, string reason, string condition_code, int source_id)
		{
			// An exception thrown by the handler propagates out of this method toward the COM
			// caller.
			if (m_ReceiveQuoteDelegate != null)
			{
				m_ReceiveQuoteDelegate(symbol, mmid, ask, ask_size, bid, bid_size, date, reason, condition_code, source_id);
			}
		}

		public void ReceiveMarketMakerName(string mmid, string name)
		{
			if (m_ReceiveMarketMakerNameDelegate != null)
			{
				m_ReceiveMarketMakerNameDelegate(mmid, name);
			}
		}

		public void ConnectionLost(int reason, string txtReason)
		{
			if (m_ConnectionLostDelegate != null)
			{
				m_ConnectionLostDelegate(reason, txtReason);
			}
		}

		public void ReceiveSymbolNotFound(string symbol)
		{
			if (m_ReceiveSymbolNotFoundDelegate != null)
			{
				m_ReceiveSymbolNotFoundDelegate(symbol);
			}
		}

		public void MarketStatus(int closed)
		{
			if (m_MarketStatusDelegate != null)
			{
				m_MarketStatusDelegate(closed);
			}
		}

		public void ReceiveTimeStamp(DateTime timestamp)
		{
			if (m_ReceiveTimeStampDelegate != null)
			{
				m_ReceiveTimeStampDelegate(timestamp);
			}
		}

		/// <summary>
		/// Being internal, only code in this assembly, such as the provider, can create helpers;
		/// each one starts with no delegate and a zero cookie.
		/// </summary>
		internal _ILevel2LookupEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_ReceiveQuoteDelegate = null;
			m_ReceiveMarketMakerNameDelegate = null;
			m_ConnectionLostDelegate = null;
			m_ReceiveSymbolNotFoundDelegate = null;
			m_MarketStatusDelegate = null;
			m_ReceiveTimeStampDelegate = null;
		}
	}
}
