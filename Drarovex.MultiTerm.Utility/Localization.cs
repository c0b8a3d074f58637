using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Drarovex.MultiTerm.Utility
{
	/// <summary>
	/// String tables registered by the assemblies of the program. A lookup tries the calling
	/// assembly's tables first, then all others in the order they were registered.
	/// </summary>
	public static class Localization
	{
		private static readonly ArrayList tables = new ArrayList();

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void InitLocalization(string baseName)
		{
			Assembly assembly = Assembly.GetCallingAssembly();
			lock (tables)
			{
				foreach (Table table in tables)
				{
					if (table.Strings.BaseName == baseName)
						return;
				}
				tables.Add(new Table(assembly, new ResourceManager(baseName, assembly)));
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetString(string key)
		{
			return Lookup(key, Assembly.GetCallingAssembly());
		}

		/// <summary>
		/// Sets the Text of the control and its children from the strings named after them, where a
		/// table has one.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void AddLocalizableForm(Control control)
		{
			Localize(control, Assembly.GetCallingAssembly());
		}

		public static CultureInfo GetUILanguage()
		{
			return CultureInfo.CurrentUICulture;
		}

		private static void Localize(Control control, Assembly assembly)
		{
			if (control.Name != null && control.Name.Length > 0)
			{
				string text = Lookup(control.Name, assembly);
				if (text != null)
					control.Text = text;
			}
			foreach (Control child in control.Controls)
				Localize(child, assembly);
		}

		private static string Lookup(string key, Assembly assembly)
		{
			Table[] ordered;
			lock (tables)
			{
				ordered = (Table[])tables.ToArray(typeof(Table));
			}
			string text = Lookup(key, ordered, assembly, true);
			return text != null ? text : Lookup(key, ordered, assembly, false);
		}

		private static string Lookup(string key, Table[] ordered, Assembly assembly, bool own)
		{
			foreach (Table table in ordered)
			{
				if ((table.Owner == assembly) != own)
					continue;
				try
				{
					string text = table.Strings.GetString(key);
					if (text != null)
						return text;
				}
				catch (MissingManifestResourceException)
				{
				}
			}
			return null;
		}

		private class Table
		{
			public readonly Assembly Owner;
			public readonly ResourceManager Strings;

			public Table(Assembly owner, ResourceManager strings)
			{
				Owner = owner;
				Strings = strings;
			}
		}
	}
}
