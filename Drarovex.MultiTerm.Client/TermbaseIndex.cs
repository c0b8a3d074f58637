/*
 * Immutable description of one termbase index: its label, its locale and the permission the
 * current connection has on it, all fixed at construction.
 */
namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for TermbaseIndex.
	/// </summary>
	public class TermbaseIndex
	{
		private string label;
		private string locale;
		private PermissionTypes permission;

		internal TermbaseIndex(string label, string locale, PermissionTypes permission)
		{
			this.label = label;
			this.locale = locale;
			this.permission = permission;
		}

		public string Label
		{
			get { return this.label; }
		}

		public string Locale
		{
			get { return this.locale; }
		}

		public PermissionTypes Permission
		{
			get { return this.permission; }
		}
	}
}
