/*
 * Defines the callback side of the lookup object. _ILevel2LookupEvents is the interface the COM
 * object calls, and each callback is identified by a DispId from 1 to 6.
 * _ILevel2LookupEvents_Event exposes the same six callbacks as .NET events. Its ComEventInterface
 * attribute makes the runtime send every subscription through _ILevel2LookupEvents_EventProvider.
 * Each delegate type copies one callback's parameter list and marshaling, so a handler receives
 * the callback's arguments as they arrive.
 */
namespace PrivaRia
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	/// <summary>
	/// The interface is IDispatch-only, so calls arrive through IDispatch and are matched by
	/// DispId; the COM object reaches a method only through that number, not its name.
	/// </summary>
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[Guid("87C1E86B-3CE3-46C5-9FC3-4DDD933821C7")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _ILevel2LookupEvents
	{
		/// <summary>
		/// PreserveSig means the native method has exactly this signature, with no hidden HRESULT
		/// return added by the marshaler.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(1)]
		void ReceiveQuote([MarshalAs(UnmanagedType.BStr)] string symbol, [MarshalAs(UnmanagedType.BStr)] string mmid, double ask, double ask_size, double bid, double bid_size, DateTime date, [MarshalAs(UnmanagedType.BStr)] string reason, [MarshalAs(UnmanagedType.BStr)] string condition_code, int source_id);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(2)]
		void ReceiveMarketMakerName([MarshalAs(UnmanagedType.BStr)] string mmid, [MarshalAs(UnmanagedType.BStr)] string name);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(3)]
		void ConnectionLost(int reason, [MarshalAs(UnmanagedType.BStr)] string txtReason);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(4)]
		void ReceiveSymbolNotFound([MarshalAs(UnmanagedType.BStr)] string symbol);

		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(5)]
		void MarketStatus(int closed);

		/// <summary>
		/// The COM date arrives already converted to a DateTime, as does the date argument of
		/// ReceiveQuote.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(6)]
		void ReceiveTimeStamp(DateTime timestamp);
	}
	/// <summary>
	/// ComVisible(false) keeps this interface out of COM; only managed subscribers use it.
	/// </summary>
	[ComVisible(false)]
	[ComEventInterface(typeof(_ILevel2LookupEvents), typeof(_ILevel2LookupEvents_EventProvider))]
	public interface _ILevel2LookupEvents_Event
	{
		event _ILevel2LookupEvents_ReceiveQuoteEventHandler ReceiveQuote;

		event _ILevel2LookupEvents_ReceiveMarketMakerNameEventHandler ReceiveMarketMakerName;

		event _ILevel2LookupEvents_ConnectionLostEventHandler ConnectionLost;

		event _ILevel2LookupEvents_ReceiveSymbolNotFoundEventHandler ReceiveSymbolNotFound;

		event _ILevel2LookupEvents_MarketStatusEventHandler MarketStatus;

		event _ILevel2LookupEvents_ReceiveTimeStampEventHandler ReceiveTimeStamp;
	}
	/// <summary>
	/// These delegates carry the same BStr marshaling as the callbacks they stand for, so a sink
	/// can pass its arguments on unchanged.
	/// </summary>
	[ComVisible(false)]
	public delegate void _ILevel2LookupEvents_ConnectionLostEventHandler(int reason, [MarshalAs(UnmanagedType.BStr)] string txtReason);

	[ComVisible(false)]
	public delegate void _ILevel2LookupEvents_MarketStatusEventHandler(int closed);

	[ComVisible(false)]
	public delegate void _ILevel2LookupEvents_ReceiveMarketMakerNameEventHandler([MarshalAs(UnmanagedType.BStr)] string mmid, [MarshalAs(UnmanagedType.BStr)] string name);

	[ComVisible(false)]
	public delegate void _ILevel2LookupEvents_ReceiveQuoteEventHandler([MarshalAs(UnmanagedType.BStr)] string symbol, [MarshalAs(UnmanagedType.BStr)] string mmid, double ask, double ask_size, double bid, double bid_size, DateTime date, [MarshalAs(UnmanagedType.BStr)] string reason, [MarshalAs(UnmanagedType.BStr)] string condition_code, int source_id);

	[ComVisible(false)]
	public delegate void _ILevel2LookupEvents_ReceiveSymbolNotFoundEventHandler([MarshalAs(UnmanagedType.BStr)] string symbol);

	[ComVisible(false)]
	public delegate void _ILevel2LookupEvents_ReceiveTimeStampEventHandler(DateTime timestamp);
}
