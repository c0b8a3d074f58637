/*
 * Declares COM interop types for a native list control, its item collection, a click and selection
 * handler interface, a language collection and a language combo, and bridges the native events to
 * .NET delegates. Calls on the ComImport classes and interfaces go to the native object through
 * the marshaling and DispId attributes, so no managed bodies exist. Each event provider holds a
 * lock on itself while adding or removing a handler. When the first handler is added, Init asks
 * the container for the connection point. Each added handler gets its own sink helper, which is
 * advised to obtain a cookie. Removing a handler unadvises the first matching helper, and removing
 * the last one resets the provider so the next add connects again.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Collections;
using System.Threading;

namespace TControlsLib
{
    /// <summary>
    /// A ComImport coclass with no class interface; ComSourceInterfaces names the event source
    /// interface, which the runtime uses to back the events declared below with connection-point
    /// subscriptions.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("D0D15D2D-EA2C-11D3-9483-00C04F68533C")]
    [ComSourceInterfaces("TControlsLib._IHtmlListEvents\0\0")]
    [TypeLibType(2)]
    [ComImport]
    public class HtmlListClass : IHtmlList, HtmlList, _IHtmlListEvents_Event
    {
        /// <summary>
        /// Forwards to the native object under DispId 2, the same id that IHtmlList.Refresh uses.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Refresh();

        /// <summary>
        /// Each handler added here gets its own connection-point subscription and cookie in
        /// _IHtmlListEvents_EventProvider, and removing it unadvises only that one subscription.
        /// </summary>
        public virtual extern event _IHtmlListEvents_OnSelectionChangedEventHandler OnSelectionChanged;
        public virtual extern event _IHtmlListEvents_OnLClickEventHandler OnLClick;
        public virtual extern event _IHtmlListEvents_OnRClickEventHandler OnRClick;
        public virtual extern event _IHtmlListEvents_OnDblClickEventHandler OnDblClick;
    }

    /// <summary>
    /// Because this class implements IEnumerable, foreach over an item collection goes through the
    /// native enumerator returned by GetEnumerator.
    /// </summary>
    [Guid("D0D15D37-EA2C-11D3-9483-00C04F68533C")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(2)]
    [ComImport]
    public class HtmlListItemsClass : IHtmlListItems, HtmlListItems, IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard automation id for a new enumerator, and the custom marshaler
        /// wraps the native IEnumVARIANT as a .NET IEnumerator; TypeLibFunc(1) marks the member
        /// restricted so automation browsers hide it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [TypeLibFunc(1)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();

        /// <summary>
        /// DisplayText crosses as a BSTR and Tag as a VARIANT; Tag is marked Optional so callers
        /// may omit it, and the returned item arrives as an interface pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern HtmlListItem Add([In] [MarshalAs(UnmanagedType.BStr)] string DisplayText, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Tag);

        /// <summary>
        /// Passes an existing item as an interface pointer and returns the item interface the
        /// native collection hands back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern HtmlListItem AddCopy([In] [MarshalAs(UnmanagedType.Interface)] HtmlListItem Item);

        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Clear();

        /// <summary>
        /// Looks an item up by its integer id; the result comes back as an interface pointer, and
        /// any behavior for an unknown id is decided by the native collection.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern HtmlListItem ItemFromId([In] int Id);
    }

    /// <summary>
    /// Coclass for the click and selection handler; its members use the same DispIds as IHtmlListUi
    /// so both routes reach the same native methods.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("D0D15D33-EA2C-11D3-9483-00C04F68533C")]
    [ComImport]
    public class HtmlListUiClass : IHtmlListUi, HtmlListUi
    {
        /// <summary>
        /// List crosses as IDispatch, so the native side receives it through late-bound automation
        /// rather than through a typed interface.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([In] [MarshalAs(UnmanagedType.IDispatch)] object List);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void OnSelChange();

        /// <summary>
        /// The clicked element crosses as IDispatch, and the Shift state and screen coordinates are
        /// passed through as plain integers without conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void OnLClick([In] [MarshalAs(UnmanagedType.IDispatch)] object ClickedElement, [In] int Shift, [In] int ScreenX, [In] int ScreenY);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void OnRClick([In] [MarshalAs(UnmanagedType.IDispatch)] object ClickedElement, [In] int Shift, [In] int ScreenX, [In] int ScreenY);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void OnDblClick([In] [MarshalAs(UnmanagedType.IDispatch)] object ClickedElement, [In] int Shift, [In] int ScreenX, [In] int ScreenY);
    }

    /// <summary>
    /// In a ComImport interface, member order fixes the vtable slots, so reordering or inserting
    /// members here would send calls to the wrong native methods.
    /// </summary>
    [TypeLibType(4160)]
    [Guid("D0D15D2C-EA2C-11D3-9483-00C04F68533C")]
    [ComImport]
    public interface IHtmlList
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Refresh();
    }

    /// <summary>
    /// Item collection interface; the new GetEnumerator hides IEnumerable's version so enumeration
    /// uses the COM slot with DispId -4.
    /// </summary>
    [TypeLibType(4288)]
    [Guid("D0D15D36-EA2C-11D3-9483-00C04F68533C")]
    [ComImport]
    public interface IHtmlListItems : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [TypeLibFunc(1)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        /// <summary>
        /// The same signature as HtmlListItemsClass.Add; the class and the interface must stay in
        /// step, because either can be used to reach the native object.
        /// </summary>
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        HtmlListItem Add([In] [MarshalAs(UnmanagedType.BStr)] string DisplayText, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Tag);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        HtmlListItem AddCopy([In] [MarshalAs(UnmanagedType.Interface)] HtmlListItem Item);

        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clear();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        HtmlListItem ItemFromId([In] int Id);
    }

    /// <summary>
    /// Handler interface that the coclass at HtmlListUiClass implements, with matching DispIds 1,
    /// 2, 4, 5 and 6.
    /// </summary>
    [TypeLibType(4288)]
    [Guid("D0D15D32-EA2C-11D3-9483-00C04F68533C")]
    [ComImport]
    public interface IHtmlListUi
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Initialize([In] [MarshalAs(UnmanagedType.IDispatch)] object List);

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnSelChange();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void OnLClick([In] [MarshalAs(UnmanagedType.IDispatch)] object ClickedElement, [In] int Shift, [In] int ScreenX, [In] int ScreenY);

        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnRClick([In] [MarshalAs(UnmanagedType.IDispatch)] object ClickedElement, [In] int Shift, [In] int ScreenX, [In] int ScreenY);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void OnDblClick([In] [MarshalAs(UnmanagedType.IDispatch)] object ClickedElement, [In] int Shift, [In] int ScreenX, [In] int ScreenY);
    }

    /// <summary>
    /// Language collection interface; it supports enumeration, clearing, and adding Language
    /// objects passed as interface pointers.
    /// </summary>
    [TypeLibType(4288)]
    [Guid("0BAB5A6D-E384-11D3-916B-00C04F685342")]
    [ComImport]
    public interface ILanguages : IEnumerable
    {
        [TypeLibFunc(1)]
        [DispId(-4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clear();

        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Add([In] [MarshalAs(UnmanagedType.Interface)] Language Language);
    }

    /// <summary>
    /// The object passed to Advise; the native source calls OnSelectionChanged on it, and it
    /// forwards the call to the delegate it holds. ClassInterfaceType.None exposes only the event
    /// interface to COM.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class _ILangComboEvents_SinkHelper : _ILangComboEvents
    {
        /// <summary>
        /// Stays null until the add method stores the delegate, which happens after Advise has
        /// returned.
        /// </summary>
        public _ILangComboEvents_OnSelectionChangedEventHandler m_OnSelectionChangedDelegate;
        /// <summary>
        /// The cookie Advise returned for this helper; Unadvise needs it to disconnect exactly this
        /// sink.
        /// </summary>
        public int m_dwCookie;

        public void OnSelectionChanged()
        {
            // The null check matters because Advise runs before the delegate is assigned, so a
            // native event fired in that gap reaches a helper with no delegate and is dropped.
            if (m_OnSelectionChangedDelegate != null)
            {
                m_OnSelectionChangedDelegate();
                return;
            }
        }

        internal _ILangComboEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnSelectionChangedDelegate = null;
        }
    }

    internal sealed partial class _ILangComboEvents_EventProvider : _ILangComboEvents_Event, IDisposable
    {
        /// <summary>
        /// Null means no subscription is active. Init sets it, and it is reset to null after the
        /// last handler is removed, which makes the next add call Init again.
        /// </summary>
        private UCOMIConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// The constructor's explicit cast throws InvalidCastException if the container object does
        /// not implement the connection-point container interface.
        /// </summary>
        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One helper per successful add call, in the order the handlers were added; remove scans
        /// it from the front.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;

        public _ILangComboEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = (UCOMIConnectionPointContainer)container;
        }

        /// <summary>
        /// Runs lazily inside the lock. It builds the source interface id, looks up the matching
        /// connection point and starts an empty helper list.
        /// </summary>
        private void Init()
        {
            UCOMIConnectionPoint connectionPoint = null;
            // These 16 bytes form the id of the event source interface that FindConnectionPoint is
            // asked for.
            Guid sourceInterfaceId = new Guid(new byte[16]
            {
                4,
                192,
                158,
                248,
                237,
                226,
                211,
                17,
                145,
                107,
                0,
                192,
                79,
                104,
                83,
                66
            });
            // If this call throws, m_ConnectionPoint is never assigned and stays null, so the next
            // add attempts Init again.
            m_ConnectionPointContainer.FindConnectionPoint(ref sourceInterfaceId, out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Adding the same delegate twice creates two helpers and two native subscriptions, so it
        /// fires twice per event and needs two remove calls.
        /// </summary>
        public void add_OnSelectionChanged(_ILangComboEvents_OnSelectionChangedEventHandler e)
        {
            Monitor.Enter(this);
            try
            {
                // True on the first subscription and again after the last handler was removed and
                // the provider reset.
                if (m_ConnectionPoint == null)
                    Init();
                _ILangComboEvents_SinkHelper langComboEventsSinkHelper = new _ILangComboEvents_SinkHelper();
                int pdwCookie = 0;
                // Registers the helper with the native source; from here on, native events can
                // reach it.
                m_ConnectionPoint.Advise(langComboEventsSinkHelper, out pdwCookie);
                langComboEventsSinkHelper.m_dwCookie = pdwCookie;
                langComboEventsSinkHelper.m_OnSelectionChangedDelegate = e;
                // The helper is tracked only after Advise succeeds; if Advise throws, nothing is
                // added, and the finally block still releases the lock.
                m_aEventSinkHelpers.Add(langComboEventsSinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes only the first helper whose delegate equals e. If none matches, or if nothing
        /// was ever added (the list is null, so count is 0), the call does nothing.
        /// </summary>
        public void remove_OnSelectionChanged(_ILangComboEvents_OnSelectionChangedEventHandler e)
        {
            Monitor.Enter(this);
            try
            {
                // count is captured before any removal; the reset check below relies on that
                // earlier size.
                int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                int index = 0;
                if (0 < count)
                {
                    do
                    {
                        _ILangComboEvents_SinkHelper eventSinkHelper = (_ILangComboEvents_SinkHelper)m_aEventSinkHelpers[index];
                        // Delegate Equals compares target and method, so a new delegate built from
                        // the same method on the same object matches the stored one.
                        if (eventSinkHelper.m_OnSelectionChangedDelegate != null && eventSinkHelper.m_OnSelectionChangedDelegate.Equals(e))
                        {
                            // The helper is taken out of the list before Unadvise, and the loop
                            // breaks right away, so the shifted indices after RemoveAt are never
                            // read.
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            // count is the size before removal, so count <= 1 means the list is
                            // now empty. For example, with one handler count is 1: after removal
                            // both fields become null, and the next add finds m_ConnectionPoint
                            // null and reconnects through Init.
                            if (count <= 1)
                            {
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < count);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Explicit interface event that routes += and -= to the add and remove methods above.
        /// </summary>
        event _ILangComboEvents_OnSelectionChangedEventHandler _ILangComboEvents_Event.OnSelectionChanged { add { add_OnSelectionChanged(value); } remove { remove_OnSelectionChanged(value); } }

        /// <summary>
        /// The loop runs only while a connection point exists, so a provider that never subscribed,
        /// or whose last handler was removed, only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            // Disconnects every sink now, and SuppressFinalize keeps the garbage collector from
            // finalizing the provider afterwards.
            if (m_ConnectionPoint != null)
                foreach (_ILangComboEvents_SinkHelper helper in m_aEventSinkHelpers)
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Holds one delegate field per event, but each add method sets only its own field on a fresh
    /// helper. For example, a helper created by add_OnLClick has only m_OnLClickDelegate set, so a
    /// double-click reaching that sink finds m_OnDblClickDelegate null and is dropped.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    internal sealed class _IHtmlListEvents_SinkHelper : _IHtmlListEvents
    {
        public _IHtmlListEvents_OnDblClickEventHandler m_OnDblClickDelegate;
        public _IHtmlListEvents_OnRClickEventHandler m_OnRClickDelegate;
        public _IHtmlListEvents_OnLClickEventHandler m_OnLClickDelegate;
        public _IHtmlListEvents_OnSelectionChangedEventHandler m_OnSelectionChangedDelegate;
        /// <summary>
        /// The cookie from Advise, used by the matching remove method and by Dispose to unadvise
        /// this helper.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Forwards the native arguments unchanged to the double-click delegate, if this helper was
        /// created for that event.
        /// </summary>
        public void OnDblClick(HtmlListItem ClickedElement, int Shift, int ScreenX, int ScreenY)
        {
            if (m_OnDblClickDelegate != null)
            {
                m_OnDblClickDelegate(ClickedElement, Shift, ScreenX, ScreenY);
                return;
            }
        }

        public void OnRClick(HtmlListItem ClickedElement, int Shift, int ScreenX, int ScreenY)
        {
            if (m_OnRClickDelegate != null)
            {
                m_OnRClickDelegate(ClickedElement, Shift, ScreenX, ScreenY);
                return;
            }
        }

        public void OnLClick(HtmlListItem ClickedElement, int Shift, int ScreenX, int ScreenY)
        {
            if (m_OnLClickDelegate != null)
            {
                m_OnLClickDelegate(ClickedElement, Shift, ScreenX, ScreenY);
                return;
            }
        }

        public void OnSelectionChanged()
        {
            if (m_OnSelectionChangedDelegate != null)
            {
                m_OnSelectionChangedDelegate();
                return;
            }
        }

        /// <summary>
        /// Every delegate starts null; the add method that creates the helper fills in exactly one
        /// of them after Advise.
        /// </summary>
        internal _IHtmlListEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnDblClickDelegate = null;
            m_OnRClickDelegate = null;
            m_OnLClickDelegate = null;
            m_OnSelectionChangedDelegate = null;
        }
    }

    internal sealed partial class _IHtmlListEvents_EventProvider : _IHtmlListEvents_Event, IDisposable
    {
        /// <summary>
        /// The same lifecycle as the language combo provider: null while unsubscribed, set by Init,
        /// reset when the last helper of any event kind is removed.
        /// </summary>
        private UCOMIConnectionPoint m_ConnectionPoint;
        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;

        public _IHtmlListEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = (UCOMIConnectionPointContainer)container;
        }

        /// <summary>
        /// One connection point serves all four events; each subscription to any of them adds a
        /// separate helper to the same list.
        /// </summary>
        private void Init()
        {
            UCOMIConnectionPoint connectionPoint = null;
            // These 16 bytes form the id of the list's event source interface, which
            // FindConnectionPoint is asked for.
            Guid sourceInterfaceId = new Guid(new byte[16]
            {
                46,
                93,
                209,
                208,
                44,
                234,
                211,
                17,
                148,
                131,
                0,
                192,
                79,
                104,
                83,
                60
            });
            m_ConnectionPointContainer.FindConnectionPoint(ref sourceInterfaceId, out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Creates and advises a fresh helper that carries only the double-click delegate.
        /// </summary>
        public void add_OnDblClick(_IHtmlListEvents_OnDblClickEventHandler e)
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                    Init();
                _IHtmlListEvents_SinkHelper eventsSinkHelper = new _IHtmlListEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise(eventsSinkHelper, out pdwCookie);
                eventsSinkHelper.m_dwCookie = pdwCookie;
                eventsSinkHelper.m_OnDblClickDelegate = e;
                m_aEventSinkHelpers.Add(eventsSinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Matches only helpers whose double-click delegate equals e, so the same delegate added
        /// for another event is left in place.
        /// </summary>
        public void remove_OnDblClick(_IHtmlListEvents_OnDblClickEventHandler e)
        {
            Monitor.Enter(this);
            try
            {
                int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                int index = 0;
                if (0 < count)
                {
                    do
                    {
                        _IHtmlListEvents_SinkHelper eventSinkHelper = (_IHtmlListEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (eventSinkHelper.m_OnDblClickDelegate != null && eventSinkHelper.m_OnDblClickDelegate.Equals(e))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            // count covers helpers of all four events, so the reset happens only
                            // when the list held a single helper of any kind before this removal.
                            if (count <= 1)
                            {
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < count);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The same steps as add_OnDblClick, but the right-click delegate is stored on the new
        /// helper.
        /// </summary>
        public void add_OnRClick(_IHtmlListEvents_OnRClickEventHandler e)
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                    Init();
                _IHtmlListEvents_SinkHelper eventsSinkHelper = new _IHtmlListEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise(eventsSinkHelper, out pdwCookie);
                eventsSinkHelper.m_dwCookie = pdwCookie;
                eventsSinkHelper.m_OnRClickDelegate = e;
                m_aEventSinkHelpers.Add(eventsSinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Scans for the first helper whose right-click delegate equals e; helpers for other events
        /// have that field null and are skipped.
        /// </summary>
        public void remove_OnRClick(_IHtmlListEvents_OnRClickEventHandler e)
        {
            Monitor.Enter(this);
            try
            {
                int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                int index = 0;
                if (0 < count)
                {
                    do
                    {
                        _IHtmlListEvents_SinkHelper eventSinkHelper = (_IHtmlListEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (eventSinkHelper.m_OnRClickDelegate != null && eventSinkHelper.m_OnRClickDelegate.Equals(e))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if (count <= 1)
                            {
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < count);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The same steps as the other add methods, but the left-click delegate is stored on the
        /// new helper.
        /// </summary>
        public void add_OnLClick(_IHtmlListEvents_OnLClickEventHandler e)
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                    Init();
                _IHtmlListEvents_SinkHelper eventsSinkHelper = new _IHtmlListEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise(eventsSinkHelper, out pdwCookie);
                eventsSinkHelper.m_dwCookie = pdwCookie;
                eventsSinkHelper.m_OnLClickDelegate = e;
                m_aEventSinkHelpers.Add(eventsSinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first helper whose left-click delegate equals e and unadvises its cookie;
        /// nothing changes if none matches.
        /// </summary>
        public void remove_OnLClick(_IHtmlListEvents_OnLClickEventHandler e)
        {
            Monitor.Enter(this);
            try
            {
                int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                int index = 0;
                if (0 < count)
                {
                    do
                    {
                        _IHtmlListEvents_SinkHelper eventSinkHelper = (_IHtmlListEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (eventSinkHelper.m_OnLClickDelegate != null && eventSinkHelper.m_OnLClickDelegate.Equals(e))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if (count <= 1)
                            {
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < count);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The same steps as the other add methods, but the selection-changed delegate is stored on
        /// the new helper.
        /// </summary>
        public void add_OnSelectionChanged(_IHtmlListEvents_OnSelectionChangedEventHandler e)
        {
            Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                    Init();
                _IHtmlListEvents_SinkHelper eventsSinkHelper = new _IHtmlListEvents_SinkHelper();
                int pdwCookie = 0;
                m_ConnectionPoint.Advise(eventsSinkHelper, out pdwCookie);
                eventsSinkHelper.m_dwCookie = pdwCookie;
                eventsSinkHelper.m_OnSelectionChangedDelegate = e;
                m_aEventSinkHelpers.Add(eventsSinkHelper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first helper whose selection-changed delegate equals e; the provider resets
        /// only if that was the last helper of any kind.
        /// </summary>
        public void remove_OnSelectionChanged(_IHtmlListEvents_OnSelectionChangedEventHandler e)
        {
            Monitor.Enter(this);
            try
            {
                int count = m_aEventSinkHelpers == null ? 0 : m_aEventSinkHelpers.Count;
                int index = 0;
                if (0 < count)
                {
                    do
                    {
                        _IHtmlListEvents_SinkHelper eventSinkHelper = (_IHtmlListEvents_SinkHelper)m_aEventSinkHelpers[index];
                        if (eventSinkHelper.m_OnSelectionChangedDelegate != null && eventSinkHelper.m_OnSelectionChangedDelegate.Equals(e))
                        {
                            m_aEventSinkHelpers.RemoveAt(index);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            if (count <= 1)
                            {
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                        index++;
                    } while (index < count);
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Explicit interface events that route += and -= for each of the four events to the
        /// matching add and remove methods.
        /// </summary>
        event _IHtmlListEvents_OnDblClickEventHandler _IHtmlListEvents_Event.OnDblClick { add { add_OnDblClick(value); } remove { remove_OnDblClick(value); } }
        event _IHtmlListEvents_OnRClickEventHandler _IHtmlListEvents_Event.OnRClick { add { add_OnRClick(value); } remove { remove_OnRClick(value); } }
        event _IHtmlListEvents_OnLClickEventHandler _IHtmlListEvents_Event.OnLClick { add { add_OnLClick(value); } remove { remove_OnLClick(value); } }
        event _IHtmlListEvents_OnSelectionChangedEventHandler _IHtmlListEvents_Event.OnSelectionChanged { add { add_OnSelectionChanged(value); } remove { remove_OnSelectionChanged(value); } }

        /// <summary>
        /// Unadvises every tracked helper, whatever its event, using its stored cookie; it does
        /// nothing more when no connection point exists.
        /// </summary>
        public void Dispose()
        {
            if (m_ConnectionPoint != null)
                foreach (_IHtmlListEvents_SinkHelper helper in m_aEventSinkHelpers)
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Language combo interface; languages are identified by integer LCIDs and returned as Language
    /// interface pointers.
    /// </summary>
    [Guid("F89EC002-E2ED-11D3-916B-00C04F685342")]
    [TypeLibType(4160)]
    [ComImport]
    public interface ILangCombo
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Refresh();

        /// <summary>
        /// Adds a language identified by its LCID and returns the Language object the native combo
        /// creates for it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Language AddSystemLanguage([In] int Lcid);

        /// <summary>
        /// Selects by LCID and returns the boolean result the native combo reports.
        /// </summary>
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SelectLanguage([In] int Lcid);

        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Clear();

        /// <summary>
        /// Passes the support filter enum and the sub-language flag through unchanged to the native
        /// combo.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddAllSystemLanguages([In] mtLanguageSupport LangSupport, [In] bool AddAllSubLanguages);

        /// <summary>
        /// Adds a language under a caller-chosen display name, sent as a BSTR; ShowFlag is passed
        /// through as a boolean.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Language AddCustomLanguage([In] int Lcid, [In] [MarshalAs(UnmanagedType.BStr)] string DisplayName, [In] bool ShowFlag);

        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddLanguage([In] [MarshalAs(UnmanagedType.Interface)] Language Lang);

        /// <summary>
        /// Takes the Language object to remove, passed as an interface pointer.
        /// </summary>
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveLanguage([MarshalAs(UnmanagedType.Interface)] Language Lang);
    }
}
