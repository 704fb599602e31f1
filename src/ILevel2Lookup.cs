/*
 * Gives managed code access to a COM lookup object and its callbacks. ILevel2Lookup declares the
 * three outgoing calls, each taking one string marshaled as a BSTR. Level2LookupClass implements
 * them as extern calls that go straight to the COM object. Level2Lookup joins those calls with the
 * event interface, and its CoClass attribute makes C# `new Level2Lookup()` create a
 * Level2LookupClass. The class's six extern events are raised through the provider that the event
 * interface names.
 */
namespace PrivaRia
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[ComImport]
	[Guid("AD6B8175-98BF-4230-89EB-EA880674829F")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
	public interface ILevel2Lookup
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		void WatchSymbol([MarshalAs(UnmanagedType.BStr)] string bsSymbol);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		void RemoveSymbol([MarshalAs(UnmanagedType.BStr)] string bsSymbol);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		void RequestMarketMakerName([MarshalAs(UnmanagedType.BStr)] string bsMMID);
	}
	/// <summary>
	/// Level2Lookup reuses ILevel2Lookup's GUID, so it adds no new COM identity and only merges the
	/// call and event interfaces into one type for callers.
	/// </summary>
	[ComImport]
	[Guid("AD6B8175-98BF-4230-89EB-EA880674829F")]
	[CoClass(typeof(Level2LookupClass))]
	public interface Level2Lookup : ILevel2Lookup, _ILevel2LookupEvents_Event
	{
	}
	/// <summary>
	/// ComSourceInterfaces names the outgoing interface the COM object fires; the embedded null
	/// characters end that name list.
	/// </summary>
	[ComImport]
	[Guid("3F15997B-98CE-4145-AB20-75885A170BFA")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("PrivaRia._ILevel2LookupEvents\0\0")]
	public class Level2LookupClass : ILevel2Lookup, Level2Lookup, _ILevel2LookupEvents_Event
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		public virtual extern void WatchSymbol([MarshalAs(UnmanagedType.BStr)] string bsSymbol);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		public virtual extern void RemoveSymbol([MarshalAs(UnmanagedType.BStr)] string bsSymbol);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(3)]
		public virtual extern void RequestMarketMakerName([MarshalAs(UnmanagedType.BStr)] string bsMMID);

		public virtual extern event _ILevel2LookupEvents_ReceiveQuoteEventHandler ReceiveQuote;

		public virtual extern event _ILevel2LookupEvents_ReceiveMarketMakerNameEventHandler ReceiveMarketMakerName;

		public virtual extern event _ILevel2LookupEvents_ConnectionLostEventHandler ConnectionLost;

		public virtual extern event _ILevel2LookupEvents_ReceiveSymbolNotFoundEventHandler ReceiveSymbolNotFound;

		public virtual extern event _ILevel2LookupEvents_MarketStatusEventHandler MarketStatus;

		public virtual extern event _ILevel2LookupEvents_ReceiveTimeStampEventHandler ReceiveTimeStamp;
	}
}
