// Stand-in for AxTControlsLib.AxLangCombo, the Windows Forms (AxHost) wrapper of the TControlsLib
// language combo ActiveX control, which cannot be had here (and AxHost throws under Mono). It is a
// plain Control with the members the spreadsheet and MT5 Header pages use, and lists the languages
// that System.Globalization.CultureInfo knows as TControlsLib.Language objects.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace AxTControlsLib
{
	public class AxLangCombo : Control, ISupportInitialize
	{
		private LanguageList languages = new LanguageList();
		private ContainerControl containingControl;
		private AxHost.State ocxState;

		public AxLangCombo()
		{
		}

		public ContainerControl ContainingControl
		{
			get { return containingControl; }
			set { containingControl = value; }
		}

		/// <summary>
		/// The designer's saved control state; nothing is read from it.
		/// </summary>
		public AxHost.State OcxState
		{
			get { return ocxState; }
			set { ocxState = value; }
		}

		public TControlsLib.Languages Languages
		{
			get { return languages; }
		}

		public void Clear()
		{
			languages.Clear();
		}

		/// <summary>
		/// Adds the primary languages, and with addAllSubLanguages their regional variants too, each
		/// once. Mono does not tell installed from supported languages, so every support level but
		/// mtLanguageSupportNone lists all the cultures it knows.
		/// </summary>
		public void AddAllSystemLanguages(TControlsLib.mtLanguageSupport langSupport, bool addAllSubLanguages)
		{
			if (langSupport == TControlsLib.mtLanguageSupport.mtLanguageSupportNone)
				return;
			CultureTypes types = addAllSubLanguages ? CultureTypes.NeutralCultures | CultureTypes.SpecificCultures : CultureTypes.NeutralCultures;
			Hashtable lcids = new Hashtable();
			Hashtable names = new Hashtable();
			foreach (TControlsLib.Language language in languages)
			{
				lcids[language.Lcid] = true;
				names[language.DisplayName] = true;
			}
			foreach (CultureInfo culture in CultureInfo.GetCultures(types))
			{
				// The invariant culture and cultures without an LCID of their own name no language.
				if (culture.Name == "" || culture.LCID == CultureInfo.InvariantCulture.LCID || culture.LCID == 0x1000
					|| lcids.Contains(culture.LCID) || names.Contains(culture.DisplayName))
					continue;
				lcids[culture.LCID] = true;
				names[culture.DisplayName] = true;
				languages.Add(new Language(culture.LCID, culture.DisplayName));
			}
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}

		private class Language : TControlsLib.Language
		{
			private int lcid;
			private string displayName;

			public Language(int lcid, string displayName)
			{
				this.lcid = lcid;
				this.displayName = displayName;
			}

			public string DisplayName
			{
				get { return displayName; }
			}

			public int Lcid
			{
				get { return lcid; }
			}
		}

		private class LanguageList : TControlsLib.Languages
		{
			private ArrayList items = new ArrayList();

			public IEnumerator GetEnumerator()
			{
				return items.GetEnumerator();
			}

			public void Clear()
			{
				items.Clear();
			}

			public void Add(TControlsLib.Language language)
			{
				items.Add(language);
			}
		}
	}
}
