/*
 * Bridges a COM object's _ILMTeEvents connection point to .NET delegates for the
 * EventUpdateTextToolBar event. The connection point is looked up lazily on the first
 * subscription. Each added handler gets its own sink helper, registered with Advise and kept in a
 * list with its cookie. Removing a handler unadvises its helper, and removing the last one
 * releases the connection point. All of this state is guarded by locking on the provider instance.
 */
using System;
using System.Runtime.InteropServices;

namespace TEWrapper
{
    // Summary:
    //     Class representing the ILMTeEvents event provider class.
    [ComVisible(false)]
    sealed partial class _ILMTeEvents_EventProvider : _ILMTeEvents_Event, IDisposable
    {
        /// <summary>
        /// Set from the constructor argument and used only by Init to find the connection point.
        /// </summary>
        System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One sink helper per added handler, in add order; it is null before the first add and
        /// after the last remove.
        /// </summary>
        System.Collections.ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null means the connection point has not been looked up yet or has been released, so the
        /// next add calls Init again.
        /// </summary>
        System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        void Init()
        {
            Guid IID_ILMTeEvents = typeof(_ILMTeEvents).GUID;
            m_ConnectionPointContainer.FindConnectionPoint(
                ref IID_ILMTeEvents, out m_ConnectionPoint);
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public void add_EventUpdateTextToolBar(_ILMTeEvents_EventUpdateTextToolBarEventHandler eh)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _ILMTeEvents_SinkHelper helper = new _ILMTeEvents_SinkHelper();
                // The cookie returned by Advise is stored on the helper because Unadvise needs it
                // later.
                m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
                helper.m_EventUpdateTextToolBarDelegate = eh;
                m_aEventSinkHelpers.Add(helper);
            }
        }

        public void remove_EventUpdateTextToolBar(_ILMTeEvents_EventUpdateTextToolBarEventHandler eh)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    // The count is read before removal, so a list holding one helper gives 1 and
                    // triggers the release below.
                    int count = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _ILMTeEvents_SinkHelper helper = (_ILMTeEvents_SinkHelper)m_aEventSinkHelpers[i];
                        // Only the first helper holding an equal delegate is removed, so a handler
                        // added twice needs two removes; a handler that was never added changes
                        // nothing.
                        if (helper.m_EventUpdateTextToolBarDelegate != null &&
                                helper.m_EventUpdateTextToolBarDelegate.Equals(eh))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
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
            }
        }

        public _ILMTeEvents_EventProvider(Object container)
        {
            // The explicit cast throws if the object does not implement IConnectionPointContainer.
            m_ConnectionPointContainer =
                (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }

        /// <summary>
        /// The explicit interface event forwards to the public add and remove methods.
        /// </summary>
        event _ILMTeEvents_EventUpdateTextToolBarEventHandler _ILMTeEvents_Event.EventUpdateTextToolBar
        {
            add
            {
                add_EventUpdateTextToolBar(value);
            }
            remove
            {
                remove_EventUpdateTextToolBar(value);
            }
        }

        public void Finalize()
        {
            try
            {
                lock (this)
                {
                    if (m_ConnectionPoint != null)
                    {
                        // Unadvises every helper still registered before the connection point is
                        // released.
                        foreach (_ILMTeEvents_SinkHelper helper in m_aEventSinkHelpers)
                        {
                            m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        }
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            // Runs the same cleanup and then stops the runtime from finalizing this object.
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
