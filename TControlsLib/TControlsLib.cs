/*
 * Declares the .NET view of a COM control library for choosing languages and holding localized
 * text. It holds dual interfaces, COM classes whose method bodies run in the COM server, event
 * source interfaces with matching delegates, and enums that cross COM as integers. A call on a
 * ComImport class goes from the managed caller through the runtime's COM interop to the object
 * named by the class Guid, so DispIds and parameter marshaling must match the server's type
 * library. The one class with managed bodies converts between LCIDs, culture names, language parts
 * and code pages using CultureInfo and bit arithmetic, and its private SubLanguages helper serves
 * both sub-language methods.
 */
namespace TControlsLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Collections;
    using System.Globalization;

    // enum mtLanguageSupport (B3023C62-E2E6-11D3-916B-00C04F685342)
    [Guid("B3023C62-E2E6-11D3-916B-00C04F685342")]
    public enum mtLanguageSupport : int
    {
      /// <summary>
      /// COM callers pass these as plain integers starting at 1, so changing a value breaks any
      /// caller that passes the number.
      /// </summary>
      mtInstalledOnSystem = 1,
	  mtSupportedBySystem = 2,
	  mtAllKnownLanguages = 3,
	  mtLanguageSupportNone = 4,
    }

    // interface Objects (07745968-1047-11D4-918B-00C04F685342)
    [ComImport]
    [Guid("07745968-1047-11D4-918B-00C04F685342")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(4288)]
    public interface IObjects : IEnumerable
    {
        /// <summary>
        /// DispId -4 is DISPID_NEWENUM and TypeLibFunc 1 marks the method restricted; the custom
        /// marshaler turns the server's IEnumVARIANT into an IEnumerator so foreach works, and new
        /// hides IEnumerable.GetEnumerator with this marshaled version. TypeLibType 4288 is FDual,
        /// FNonExtensible and FDispatchable combined.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=B03F5F7F11D50A3A")]
        [TypeLibFunc(1)]
		new IEnumerator GetEnumerator();
		
        /// <summary>
        /// The argument is marshaled as a bare IUnknown pointer; the interface has no count or
        /// indexer, so its contents are reached only by enumeration.
        /// </summary>
        [DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.IUnknown)] object Object);
        [DispId(3)]
        void Clear();
    }

    // interface LcidConverter (3828F1F7-E56C-11D3-916C-00C04F685342)
    [ComImport]
    [Guid("3828F1F7-E56C-11D3-916C-00C04F685342")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(4288)]
    public interface ILcidConverter
    {
        /// <summary>
        /// The returned BStr is copied into a .NET string by the marshaler.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string IsoAbbreviationFromLcid([In] int Lcid);

        [DispId(2)]
        int LcidFromIsoAbbreviation([In, MarshalAs(UnmanagedType.BStr)] string Abbr);

        [DispId(3)]
        int LcidFromPrimarySub([In] mtPrimaryLanguage PrimaryLang, [In] mtSubLanguage SubLang);

        [DispId(4)]
        mtPrimaryLanguage PrimaryFromLcid([In] int Lcid);

        [DispId(5)]
        mtSubLanguage SubFromLcid([In] int Lcid);

        [DispId(6)]
        bool IsValidLcid([In] int Lcid);

        [DispId(7)]
        bool IsValidIsoAbbreviation([In, MarshalAs(UnmanagedType.BStr)] string Abbr);

        [DispId(8)]
        bool IsSameLanguage([In] int Lcid1, [In] int Lcid2);

        [DispId(9)]
        bool IsSamePrimaryLanguage([In] int Lcid1, [In] int Lcid2);

        [DispId(10)]
        int CodepageFromLcid([In] int Lcid);
    }

    // interface LocText (453A57C0-1B4E-11D4-948E-00C04F68533C)
    [ComImport]
    [Guid("453A57C0-1B4E-11D4-948E-00C04F68533C")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(4288)]
    public interface ILocText
    {
        /// <summary>
        /// Optional with DefaultParameterValue(0) lets callers omit Lcid and SubIndex, in which
        /// case 0 is sent to the server.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Text([In, Optional, DefaultParameterValue(0)] int Lcid, [In, Optional, DefaultParameterValue(0)] int SubIndex);

        [DispId(3)]
        void Add([In, MarshalAs(UnmanagedType.BStr)] string Text, [In] int Lcid, [In, Optional, DefaultParameterValue(0)] int SubIndex);

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string BestMatchingText([In] int Lcid, [In, Optional, DefaultParameterValue(0)] int SubIndex);

        /// <summary>
        /// The copy comes back as an interface pointer to a LocText object.
        /// </summary>
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        LocText Clone();

        [DispId(9)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string AsXml();
    }

    // interface PropPages (07745960-1047-11D4-918B-00C04F685342)
    [ComImport]
    [Guid("07745960-1047-11D4-918B-00C04F685342")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(4288)]
    public interface IPropPages : IEnumerable
    {
        /// <summary>
        /// Same enumeration pattern as IObjects, DISPID_NEWENUM with the IEnumVARIANT marshaler;
        /// entries are added by string Id rather than by object.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=B03F5F7F11D50A3A")]
        [TypeLibFunc(1)]
        new IEnumerator GetEnumerator();

        [DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.BStr)] string Id);

        [DispId(3)]
        void Clear();
    }

    /// <summary>
    /// For a ComImport class the Guid is the CLSID, so new ObjectsClass() creates the COM object.
    /// TypeLibType 2 marks it creatable. ClassInterface None generates no class interface, so only the
    /// listed interfaces reach the object.
    /// </summary>
    [ComImport]
    [Guid("07745969-1047-11D4-918B-00C04F685342")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(2)]
    public class ObjectsClass : IObjects, Objects, IEnumerable
    {
        /// <summary>
        /// InternalCall extern members have no managed body; the runtime forwards each call to the
        /// COM object through the interface that declares it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [TypeLibFunc(1)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=B03F5F7F11D50A3A")]
        public virtual extern IEnumerator GetEnumerator();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Add([In, MarshalAs(UnmanagedType.IUnknown)] object Object);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Clear();
    }

    /// <summary>
    /// There is no COM here to create the control library's converter, so this class computes each
    /// answer from System.Globalization.CultureInfo: an ISO abbreviation is the culture name upper-cased
    /// ("DE-DE", "FR"), a code page is the culture's ANSI code page, and the primary and sub-language
    /// are the low 10 and the next 6 bits of the LCID. Members keep ILcidConverter's signatures and DispIds.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("3828F1F8-E56C-11D3-916C-00C04F685342")]
    public class LcidConverterClass : ILcidConverter, LcidConverter
    {
        /// <summary>
        /// Upper-casing with the invariant culture keeps the result independent of the current
        /// thread culture; an LCID that CultureInfo rejects makes the constructor throw.
        /// </summary>
        [DispId(1)]
        public virtual string IsoAbbreviationFromLcid([In] int Lcid)
        {
            return new CultureInfo(Lcid).Name.ToUpper(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An abbreviation that names no culture, such as "EN-EN", falls back to its primary
        /// language ("EN").
        /// </summary>
        [DispId(2)]
        public virtual int LcidFromIsoAbbreviation([In, MarshalAs(UnmanagedType.BStr)] string Abbr)
        {
            // Validity is checked first, so a full name such as "FR-CA" keeps its region. Only a
            // hyphen after the first character triggers the trim, and if the remaining prefix
            // names no culture either, CultureInfo's exception reaches the caller.
            if (!IsValidIsoAbbreviation(Abbr) && Abbr.IndexOf('-') > 0)
                Abbr = Abbr.Substring(0, Abbr.IndexOf('-'));
            return new CultureInfo(Abbr).LCID;
        }

        [DispId(3)]
        public virtual int LcidFromPrimarySub([In] mtPrimaryLanguage PrimaryLang, [In] mtSubLanguage SubLang)
        {
            // Values at or below mtSubLangSysDefault go in as their own number; any other
            // sub-language becomes its 1-based position in SubLanguages(PrimaryLang). One not in
            // that list, or any sub-language of an undefined primary, gives IndexOf -1 and so sub
            // 0.
            int sub = SubLang <= mtSubLanguage.mtSubLangSysDefault ? (int)SubLang : SubLanguages(PrimaryLang).IndexOf(SubLang) + 1;
            // Example: primary 7 with sub 2 gives (2 << 10) | 7 = 2048 + 7 = 2055 (0x0807). The
            // primary is ORed in unmasked, so it has to stay within 10 bits.
            return (sub << 10) | (int)PrimaryLang;
        }

        [DispId(4)]
        public virtual mtPrimaryLanguage PrimaryFromLcid([In] int Lcid)
        {
            // The mask keeps bits 0 to 9: 0x0807 & 0x3FF = 7.
            return (mtPrimaryLanguage)(Lcid & 0x3FF);
        }

        [DispId(5)]
        public virtual mtSubLanguage SubFromLcid([In] int Lcid)
        {
            // Masking to 16 bits before the shift drops any sort-ID bits above them: 0x0807 >> 10
            // = 2, so SubLanguages(7)[1] is returned.
            int sub = (Lcid & 0xFFFF) >> 10;
            ArrayList subLanguages = SubLanguages(PrimaryFromLcid(Lcid));
            // Sub 0, and any number past the list's end, give mtSubLangNeutral; an undefined
            // primary has an empty list and always lands here. LcidFromPrimarySub and this method
            // round-trip only for sub-languages found in the list.
            return (sub > 0 && sub <= subLanguages.Count) ? (mtSubLanguage)subLanguages[sub - 1] : mtSubLanguage.mtSubLangNeutral;
        }

        [DispId(6)]
        public virtual bool IsValidLcid([In] int Lcid)
        {
            // Validity means the constructor does not throw ArgumentException, which
            // CultureNotFoundException derives from; once construction succeeds the null
            // comparison is always true. Other exception types propagate.
            try { return new CultureInfo(Lcid) != null; }
            catch (ArgumentException) { return false; }
        }

        [DispId(7)]
        public virtual bool IsValidIsoAbbreviation([In, MarshalAs(UnmanagedType.BStr)] string Abbr)
        {
            // Same test by name; a null Abbr raises ArgumentNullException, also an
            // ArgumentException, so it yields false.
            try { return new CultureInfo(Abbr) != null; }
            catch (ArgumentException) { return false; }
        }

        [DispId(8)]
        public virtual bool IsSameLanguage([In] int Lcid1, [In] int Lcid2)
        {
            // Compares primary and sub-language together and ignores higher bits: 0x0807 and
            // 0x10807 match, 0x0407 and 0x0807 do not.
            return (Lcid1 & 0xFFFF) == (Lcid2 & 0xFFFF);
        }

        [DispId(9)]
        public virtual bool IsSamePrimaryLanguage([In] int Lcid1, [In] int Lcid2)
        {
            // Only the 10 primary bits count: 0x0407 and 0x0807 both give 7, so they match.
            return (Lcid1 & 0x3FF) == (Lcid2 & 0x3FF);
        }

        [DispId(10)]
        public virtual int CodepageFromLcid([In] int Lcid)
        {
            // An LCID that CultureInfo rejects throws here rather than returning a default code
            // page.
            return new CultureInfo(Lcid).TextInfo.ANSICodePage;
        }

        /// <summary>
        /// The sub-languages of a primary language are the mtSubLanguage members named after it
        /// (mtLangGerman: mtSubLangGerman, mtSubLangGermanSwiss, ...), in the order of their
        /// Windows numbers, which start at 1.
        /// </summary>
        private static ArrayList SubLanguages(mtPrimaryLanguage primary)
        {
            ArrayList subLanguages = new ArrayList();
            // An undefined value would turn into a number under ToString and break the name
            // prefix, so it gets an empty list, which both callers treat as having no
            // sub-languages.
            if (!Enum.IsDefined(typeof(mtPrimaryLanguage), primary))
                return subLanguages;
            // Substring drops the leading "mtLang" from the primary's name, so every defined
            // primary member must carry that prefix.
            string name = "mtSubLang" + primary.ToString().Substring("mtLang".Length);
            // Enum.GetValues yields values sorted by magnitude, which is what lets list index i
            // stand for shift value i + 1 in the two callers; the generic codes at or below
            // mtSubLangSysDefault stay out of every list.
            foreach (mtSubLanguage sub in Enum.GetValues(typeof(mtSubLanguage)))
                if (sub > mtSubLanguage.mtSubLangSysDefault && sub.ToString().StartsWith(name))
                    subLanguages.Add(sub);
            return subLanguages;
        }
    }

    /// <summary>
    /// As with ObjectsClass, each body runs in the COM server; Add passes a Language as an
    /// interface pointer, and the collection is read only through DISPID_NEWENUM enumeration.
    /// </summary>
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("0BAB5A6E-E384-11D3-916B-00C04F685342")]
    public class LanguagesClass : ILanguages, Languages, IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [TypeLibFunc(1)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=B03F5F7F11D50A3A")]
        public virtual extern IEnumerator GetEnumerator();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Clear();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Add([In, MarshalAs(UnmanagedType.Interface)] Language Language);
    }

    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(2)]
    [Guid("F89EC003-E2ED-11D3-916B-00C04F685342")]
    [ComSourceInterfaces("TControlsLib._ILangComboEvents\0\0")]
    public partial class LangComboClass : ILangCombo, LangCombo, _ILangComboEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Refresh();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Language AddSystemLanguage([In] int Lcid);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern bool SelectLanguage([In] int Lcid);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void Clear();

        /// <summary>
        /// LangSupport selects which set of system languages is added, as one of the
        /// mtLanguageSupport numbers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void AddAllSystemLanguages([In] mtLanguageSupport LangSupport, [In] bool AddAllSubLanguages);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Language AddCustomLanguage([In] int Lcid, [In, MarshalAs(UnmanagedType.BStr)] string DisplayName, [In] bool ShowFlag);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern void AddLanguage([In, MarshalAs(UnmanagedType.Interface)] Language Lang);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        public virtual extern void RemoveLanguage([MarshalAs(UnmanagedType.Interface)] Language Lang);

        /// <summary>
        /// ComSourceInterfaces names _ILangComboEvents as the outgoing interface, in the
        /// double-NUL-terminated list form the attribute expects; the runtime connects handlers of
        /// this event to the control's connection point for that interface.
        /// </summary>
        public virtual extern event _ILangComboEvents_OnSelectionChangedEventHandler OnSelectionChanged;
    }

    /// <summary>
    /// The class methods keep the interface's optional 0 defaults, so calls through either the
    /// class or ILocText may omit Lcid and SubIndex.
    /// </summary>
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("453A57C1-1B4E-11D4-948E-00C04F68533C")]
    [TypeLibType(2)]
    public class LocTextClass : ILocText, LocText
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string Text([In, Optional, DefaultParameterValue(0)] int Lcid, [In, Optional, DefaultParameterValue(0)] int SubIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Add([In, MarshalAs(UnmanagedType.BStr)] string Text, [In] int Lcid, [In, Optional, DefaultParameterValue(0)] int SubIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string BestMatchingText([In] int Lcid, [In, Optional, DefaultParameterValue(0)] int SubIndex);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern LocText Clone();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string AsXml();
    }

    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(2)]
    [Guid("07745963-1047-11D4-918B-00C04F685342")]
    public class PropPageDialogClass : IPropPageDialog, PropPageDialog
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void Show();
    }

    /// <summary>
    /// Its DispIds repeat those of IPropPages, so dispatch calls and interface calls reach the same
    /// methods.
    /// </summary>
    [ComImport]
    [Guid("07745961-1047-11D4-918B-00C04F685342")]
    [TypeLibType(2)]
    [ClassInterface(ClassInterfaceType.None)]
    public class PropPagesClass : IPropPages, PropPages, IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [TypeLibFunc(1)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=B03F5F7F11D50A3A")]
        public virtual extern IEnumerator GetEnumerator();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Add([In, MarshalAs(UnmanagedType.BStr)] string Id);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Clear();
    }

    // interface PropPageDialog (07745962-1047-11D4-918B-00C04F685342)
    [ComImport]
    [Guid("07745962-1047-11D4-918B-00C04F685342")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(4288)]
    public interface IPropPageDialog
    {
        [DispId(1)]
        void Show();
    }

    /// <summary>
    /// InterfaceIsIDispatch means the server fires these through IDispatch::Invoke by DispId, so
    /// the DispIds, not the method order, must match the source. PreserveSig keeps the void
    /// signatures free of HRESULT translation; TypeLibType 0x1000 is FDispatchable.
    /// </summary>
    [ComImport]
    [TypeLibType(0x1000)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("D0D15D2E-EA2C-11D3-9483-00C04F68533C")]
    public interface _IHtmlListEvents
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void OnSelectionChanged();

        /// <summary>
        /// Shift, ScreenX and ScreenY arrive from the server as plain integers; the same
        /// four-argument shape repeats for the right-click and double-click events.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        void OnLClick([In, MarshalAs(UnmanagedType.Interface)] HtmlListItem Clicked, [In] int Shift, [In] int ScreenX, [In] int ScreenY);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(3)]
        void OnRClick([In, MarshalAs(UnmanagedType.Interface)] HtmlListItem Clicked, [In] int Shift, [In] int ScreenX, [In] int ScreenY);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(4)]
        void OnDblClick([In, MarshalAs(UnmanagedType.Interface)] HtmlListItem Clicked, [In] int Shift, [In] int ScreenX, [In] int ScreenY);
    }

    [ComImport]
    [TypeLibType(0x1000)]
    [Guid("F89EC004-E2ED-11D3-916B-00C04F685342")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _ILangComboEvents
    {
        /// <summary>
        /// The only event, DispId 1, paired with the parameterless delegate at the end of the
        /// namespace.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void OnSelectionChanged();
    }

    // enum mtComboType (12B63274-E936-11D3-916E-00C04F685342)
    [Guid("12B63274-E936-11D3-916E-00C04F685342")]
    public enum mtComboType
    {
		/// <summary>
		/// Numbered from 1 like mtLanguageSupport; the values cross COM as integers.
		/// </summary>
		mtComboTypeDropDown = 1,
        mtComboTypeList = 2
    }

    /// <summary>
    /// ComVisible(false) keeps these delegates out of exported type information; each parameter
    /// list copies its event method, so a handler receives the server's arguments unchanged.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IHtmlListEvents_OnSelectionChangedEventHandler();

    [ComVisible(false)]
    public delegate void _IHtmlListEvents_OnLClickEventHandler([In, MarshalAs(UnmanagedType.Interface)] HtmlListItem Clicked, [In] int Shift, [In] int ScreenX, [In] int ScreenY);

    [ComVisible(false)]
    public delegate void _IHtmlListEvents_OnRClickEventHandler([In, MarshalAs(UnmanagedType.Interface)] HtmlListItem Clicked, [In] int Shift, [In] int ScreenX, [In] int ScreenY);

    [ComVisible(false)]
    public delegate void _IHtmlListEvents_OnDblClickEventHandler([In, MarshalAs(UnmanagedType.Interface)] HtmlListItem Clicked, [In] int Shift, [In] int ScreenX, [In] int ScreenY);

    /// <summary>
    /// Matches _ILangComboEvents.OnSelectionChanged and is the type of LangComboClass's event.
    /// </summary>
    [ComVisible(false)]
    public delegate void _ILangComboEvents_OnSelectionChangedEventHandler();
}
