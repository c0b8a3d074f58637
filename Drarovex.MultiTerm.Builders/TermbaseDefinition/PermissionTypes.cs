namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Defines all available types of permissions
	/// </summary>
	public enum PermissionTypes
	{
		/// <summary>
		/// GetPermissionType returns ReadWrite whenever write is true.
		/// </summary>
		None,
		ReadOnly,
		ReadWrite
	}
}
