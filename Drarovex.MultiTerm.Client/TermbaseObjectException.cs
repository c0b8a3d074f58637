/*
 * Extends COMException for failures while adding or updating a catalog object. It keeps the
 * original as the inner exception along with its message, and records the name, description and
 * XML that were being written.
 */
using System.Xml;
using System.Runtime.InteropServices;

namespace Drarovex.MultiTerm.Client
{
	internal class TermbaseObjectException : COMException 
	{
		private string name;
		private string description;
		private XmlDocument xmlObject;
		public TermbaseObjectException(COMException e,  string name, string description, XmlDocument xmlObject) : base(e.Message, e)
		{
			this.name = name;
			this.description = description;
			this.xmlObject = xmlObject;
		}

		public string Name 
		{
			get {
				return name;
			}
		}

		public string Description 
		{
			get {
				return description;
			}
		}

		public XmlDocument DefinitionXml 
		{
			get {
				return xmlObject;
			}
		}
	}
}
