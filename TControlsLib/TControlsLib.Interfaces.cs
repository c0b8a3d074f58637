namespace TControlsLib
{
    using System;

    // The coclass interfaces of the type library, named by the classes in TControlsLib.cs and
    // Interop.TControlsLib.cs but not declared with them. Each one is its I-interface under the
    // coclass name; Language and HtmlListItem carry only the members their callers use.
    public interface Objects : IObjects { }
    public interface Languages : ILanguages { }
    public interface LcidConverter : ILcidConverter { }
    public interface LocText : ILocText { }
    public interface PropPageDialog : IPropPageDialog { }
    public interface PropPages : IPropPages { }
    public interface HtmlList : IHtmlList, _IHtmlListEvents_Event { }
    public interface HtmlListItems : IHtmlListItems { }
    public interface HtmlListUi : IHtmlListUi { }
    public interface LangCombo : ILangCombo, _ILangComboEvents_Event { }

    public interface Language
    {
        string DisplayName { get; }
        int Lcid { get; }
    }

    public interface HtmlListItem
    {
    }

    public interface _ILangComboEvents_Event
    {
        event _ILangComboEvents_OnSelectionChangedEventHandler OnSelectionChanged;
    }

    public interface _IHtmlListEvents_Event
    {
        event _IHtmlListEvents_OnSelectionChangedEventHandler OnSelectionChanged;
        event _IHtmlListEvents_OnLClickEventHandler OnLClick;
        event _IHtmlListEvents_OnRClickEventHandler OnRClick;
        event _IHtmlListEvents_OnDblClickEventHandler OnDblClick;
    }
}
