using System;
using System.Collections;

namespace Drarovex.MultiTerm.Wizard
{
	/// <summary>
	/// Wizard pages in display order, keyed by WizardPage.Key.
	/// </summary>
	public class WizardPageCollection : IEnumerable
	{
		private ArrayList pages = new ArrayList();

		public WizardPageCollection()
		{
		}

		public void Add(WizardPage page)
		{
			pages.Add(page);
		}

		public void AddRange(WizardPage[] pages)
		{
			this.pages.AddRange(pages);
		}

		/// <summary>
		/// Inserts page before the page with the key beforeKey; at the end when there is none.
		/// </summary>
		public void Insert(WizardPage page, string beforeKey)
		{
			int index = IndexOf(beforeKey);
			pages.Insert(index < 0 ? pages.Count : index, page);
		}

		public void Remove(string key)
		{
			int index = IndexOf(key);
			if (index >= 0)
				pages.RemoveAt(index);
		}

		public int Count
		{
			get { return pages.Count; }
		}

		public WizardPage this[int index]
		{
			get { return (WizardPage)pages[index]; }
		}

		/// <summary>
		/// The page with this key, or null.
		/// </summary>
		public WizardPage this[string key]
		{
			get
			{
				int index = IndexOf(key);
				return index < 0 ? null : (WizardPage)pages[index];
			}
		}

		public IEnumerator GetEnumerator()
		{
			return pages.GetEnumerator();
		}

		private int IndexOf(string key)
		{
			for (int i = 0; i < pages.Count; i++)
			{
				if (((WizardPage)pages[i]).Key == key)
					return i;
			}
			return -1;
		}
	}
}
