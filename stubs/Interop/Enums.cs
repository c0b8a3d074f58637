// Stand-in for the terminology server's COM interop (Drarovex.Interop.*), which cannot be had
// here: the enumerations the client uses.

namespace Drarovex.Interop.MtServerConnector
{
	/// <summary>
	/// Rights of a logged-in user; the client casts the value to its UserPriviledges.
	/// </summary>
	public enum mtPriviledge
	{
		mtUnauthorized = 0,
		mtNormal = 1,
		mtSuper = 2
	}

	public enum mtBrowseDirection
	{
		mtBrowseUp = 0,
		mtBrowseDown = 1
	}
}

namespace Drarovex.Interop.MtTermbaseDefinition
{
	/// <summary>
	/// How a wizard runs: opened for editing, or executing the object it was given (import/export).
	/// </summary>
	public enum et_Processing
	{
		etpOpen = 0,
		et_Processing_Execution = 1
	}
}
