/*
 * Turns .NET event subscriptions on the lookup object into COM connection-point advisories. The
 * constructor only stores the container; the first add calls Init, which fetches the connection
 * point and creates a fresh helper list. Each add creates its own _ILevel2LookupEvents_SinkHelper,
 * advises it, and stores the returned cookie and the one delegate in it. A remove unadvises the
 * first helper holding an equal delegate; if that helper was the only one, it releases the
 * connection point and nulls both fields, so the next add starts again from Init. Adds, removes
 * and Finalize all lock on the provider instance.
 */
namespace PrivaRia
{
	using System;
	using System.Collections;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	using System.Threading;

	internal sealed partial class _ILevel2LookupEvents_EventProvider : _ILevel2LookupEvents_Event, IDisposable
	{
		/// <summary>
		/// Set in the constructor; Init asks it for the connection point each time the previous one
		/// has been released.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds one entry per active subscription, in add order; it is null before the first add
		/// and after the last remove.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null means nothing is connected, and add uses that test to decide whether to call Init.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Runs only under the lock and only while m_ConnectionPoint is null, which is also when
		/// the helper list is null, so replacing the list loses nothing.
		/// </summary>
		private void Init()
		{
			// The GUID is built from a fixed 16-byte table and passed by ref because
			// FindConnectionPoint takes it that way.
			Guid guid = new Guid(new byte[16]
			{
				107,
				232,
				193,
				135,
				227,
				60,
				197,
				70,
				159,
				195,
				77,
				221,
				147,
				56,
				33,
				199
			});
			// If the container has no such connection point, the ComTypes call throws; the
			// exception leaves the add, and its finally still releases the lock.
			m_ConnectionPointContainer.FindConnectionPoint(ref guid, out m_ConnectionPoint);
			m_aEventSinkHelpers = new ArrayList();
		}

		public event _ILevel2LookupEvents_ReceiveQuoteEventHandler ReceiveQuote
		{
			add
			{
				// Every subscription change and Finalize take this same monitor, so none of them
				// can interleave with another.
				Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					// A new helper is made for every add, even for a delegate already added, so
					// adding one handler twice gives two advisories and two calls per event.
					_ILevel2LookupEvents_SinkHelper sinkHelper = new _ILevel2LookupEvents_SinkHelper();
					// Advise writes the cookie that remove later passes to Unadvise; an event
					// fired before the next line stores the delegate finds it null and is dropped
					// by the helper.
					m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
					sinkHelper.m_ReceiveQuoteDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
			remove
			{
				Monitor.Enter(this);
				try
				{
					// A null list means nothing is advised, so the remove does nothing; removing a
					// delegate that is never found also does nothing.
					if (m_aEventSinkHelpers != null)
					{
						// count is the size before removal; the loop breaks right after its single
						// RemoveAt, so it never reads the list again.
						int count = m_aEventSinkHelpers.Count;
						int index = 0;
						while (index < count)
						{
							_ILevel2LookupEvents_SinkHelper sinkHelper = (_ILevel2LookupEvents_SinkHelper)m_aEventSinkHelpers[index];
							// Helpers made for other events have this field null and are skipped;
							// Equals compares target and method, so an equal delegate created anew
							// still matches.
							if (sinkHelper.m_ReceiveQuoteDelegate == null || !sinkHelper.m_ReceiveQuoteDelegate.Equals(value))
							{
								index++;
								continue;
							}
							// Only the first matching helper is removed, so a delegate added twice
							// needs two removes.
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							// With one subscription, count is 1 and the connection point is
							// released; with three, count is 3 and the other two stay advised.
							if (count <= 1)
							{
								// Once released, both fields are nulled, so a later add runs Init
								// again and gets a new connection point.
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// This event and the four after it repeat ReceiveQuote's add and remove steps; only the
		/// helper field set on add and matched on remove differs.
		/// </summary>
		public event _ILevel2LookupEvents_ReceiveMarketMakerNameEventHandler ReceiveMarketMakerName
		{
			add
			{
				Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					_ILevel2LookupEvents_SinkHelper sinkHelper = new _ILevel2LookupEvents_SinkHelper();
					m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
					sinkHelper.m_ReceiveMarketMakerNameDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
			remove
			{
				Monitor.Enter(this);
				try
				{
					if (m_aEventSinkHelpers != null)
					{
						int count = m_aEventSinkHelpers.Count;
						int index = 0;
						while (index < count)
						{
							_ILevel2LookupEvents_SinkHelper sinkHelper = (_ILevel2LookupEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (sinkHelper.m_ReceiveMarketMakerNameDelegate == null || !sinkHelper.m_ReceiveMarketMakerNameDelegate.Equals(value))
							{
								index++;
								continue;
							}
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}

		public event _ILevel2LookupEvents_ConnectionLostEventHandler ConnectionLost
		{
			add
			{
				Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					_ILevel2LookupEvents_SinkHelper sinkHelper = new _ILevel2LookupEvents_SinkHelper();
					m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
					sinkHelper.m_ConnectionLostDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
			remove
			{
				Monitor.Enter(this);
				try
				{
					if (m_aEventSinkHelpers != null)
					{
						int count = m_aEventSinkHelpers.Count;
						int index = 0;
						while (index < count)
						{
							_ILevel2LookupEvents_SinkHelper sinkHelper = (_ILevel2LookupEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (sinkHelper.m_ConnectionLostDelegate == null || !sinkHelper.m_ConnectionLostDelegate.Equals(value))
							{
								index++;
								continue;
							}
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}

		public event _ILevel2LookupEvents_ReceiveSymbolNotFoundEventHandler ReceiveSymbolNotFound
		{
			add
			{
				Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					_ILevel2LookupEvents_SinkHelper sinkHelper = new _ILevel2LookupEvents_SinkHelper();
					m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
					sinkHelper.m_ReceiveSymbolNotFoundDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
			remove
			{
				Monitor.Enter(this);
				try
				{
					if (m_aEventSinkHelpers != null)
					{
						int count = m_aEventSinkHelpers.Count;
						int index = 0;
						while (index < count)
						{
							_ILevel2LookupEvents_SinkHelper sinkHelper = (_ILevel2LookupEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (sinkHelper.m_ReceiveSymbolNotFoundDelegate == null || !sinkHelper.m_ReceiveSymbolNotFoundDelegate.Equals(value))
							{
								index++;
								continue;
							}
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}

		public event _ILevel2LookupEvents_MarketStatusEventHandler MarketStatus
		{
			add
			{
				Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					_ILevel2LookupEvents_SinkHelper sinkHelper = new _ILevel2LookupEvents_SinkHelper();
					m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
					sinkHelper.m_MarketStatusDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
			remove
			{
				Monitor.Enter(this);
				try
				{
					if (m_aEventSinkHelpers != null)
					{
						int count = m_aEventSinkHelpers.Count;
						int index = 0;
						while (index < count)
						{
							_ILevel2LookupEvents_SinkHelper sinkHelper = (_ILevel2LookupEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (sinkHelper.m_MarketStatusDelegate == null || !sinkHelper.m_MarketStatusDelegate.Equals(value))
							{
								index++;
								continue;
							}
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}

		public event _ILevel2LookupEvents_ReceiveTimeStampEventHandler ReceiveTimeStamp
		{
			add
			{
				Monitor.Enter(this);
				try
				{
					if (m_ConnectionPoint == null)
					{
						Init();
					}
					_ILevel2LookupEvents_SinkHelper sinkHelper = new _ILevel2LookupEvents_SinkHelper();
					m_ConnectionPoint.Advise(sinkHelper, out sinkHelper.m_dwCookie);
					sinkHelper.m_ReceiveTimeStampDelegate = value;
					m_aEventSinkHelpers.Add(sinkHelper);
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
			remove
			{
				Monitor.Enter(this);
				try
				{
					if (m_aEventSinkHelpers != null)
					{
						int count = m_aEventSinkHelpers.Count;
						int index = 0;
						while (index < count)
						{
							_ILevel2LookupEvents_SinkHelper sinkHelper = (_ILevel2LookupEvents_SinkHelper)m_aEventSinkHelpers[index];
							if (sinkHelper.m_ReceiveTimeStampDelegate == null || !sinkHelper.m_ReceiveTimeStampDelegate.Equals(value))
							{
								index++;
								continue;
							}
							m_aEventSinkHelpers.RemoveAt(index);
							m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
				finally
				{
					Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// A container that does not implement IConnectionPointContainer makes this cast throw
		/// InvalidCastException; no COM call happens until the first add.
		/// </summary>
		public _ILevel2LookupEvents_EventProvider(object container)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

		/// <summary>
		/// Unadvises every sink still listed and releases the connection point; being finalizer
		/// logic, it lets no exception out.
		/// </summary>
		public void Finalize()
		{
			// Taking the same lock as add and remove keeps this cleanup from running partway
			// through one of them.
			Monitor.Enter(this);
			try
			{
				// The connection point and the helper list are set together in Init and nulled
				// together on the last remove, so the list is only read inside this test.
				if (m_ConnectionPoint != null)
				{
					int count = m_aEventSinkHelpers.Count;
					int index = 0;
					while (index < count)
					{
						_ILevel2LookupEvents_SinkHelper sinkHelper = (_ILevel2LookupEvents_SinkHelper)m_aEventSinkHelpers[index];
						// Each helper's stored cookie is passed to Unadvise.
						m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
						index++;
					}
					// Drops this provider's reference to the connection point after the listed
					// sinks are detached.
					Marshal.ReleaseComObject(m_ConnectionPoint);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Runs the same cleanup as Finalize, then tells the garbage collector this object needs no
		/// further finalization.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
}
