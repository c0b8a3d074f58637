namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Defines the protocols that are supported by MultiTerm
	/// </summary>
	public enum ProtocolTypes
	{
		/// <summary>
		/// DCOM is the fallback when parsing an unknown protocol string.
		/// </summary>
		DCOM,
		SOAP
	}
}
