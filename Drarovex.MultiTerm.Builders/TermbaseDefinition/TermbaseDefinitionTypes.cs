using System;

namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Define user's rights.
	/// </summary>
	public enum UserPriviledges : int
	{
		/// <summary>
		/// This user will never be able to connect to the termbase.
		/// </summary>
		Unauthorized	= 0, 

		/// <summary>
		/// Normal priviledges.
		/// </summary>
		Normal = 1,

		/// <summary>
		/// Super priviledges. Use this priviledges earefully.
		/// </summary>
		Super = 2
	}

	/// <summary>
	/// Type of termbase object.
	/// </summary>
	public enum TermbaseObjectTypes : int
	{
		/// <summary>
		/// Termbase Definition.
		/// </summary>
		TermbaseDefinition = -2, 

		/// <summary>
		/// Filter collection.
		/// </summary>
		Filter = 1,

		/// <summary>
		/// Layout collection.
		/// </summary>
		Layout = 2,

		/// <summary>
		/// Input Model.
		/// </summary>
		InputModel = 3,

		/// <summary>
		/// Export.
		/// </summary>
		Export = 4,

		/// <summary>
		/// Import.
		/// </summary>
		Import = 5
	}
}
