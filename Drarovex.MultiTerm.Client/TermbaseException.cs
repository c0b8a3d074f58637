/*
 * Extends COMException, passing on the original exception's message and keeping the exception
 * itself as the inner exception. It adds the name, description, path and definition XML that were
 * involved.
 */
using System.Xml;
using System.Runtime.InteropServices;

namespace Drarovex.MultiTerm.Client
{
	internal class TermbaseException : COMException
	{
		private string name;
		private string description;
		private string path;
		private XmlDocument xmlObject;
		public TermbaseException(COMException e, string name, string description, string path, XmlDocument xmlObject) : base(e.Message, e)
		{
			this.name = name;
			this.description = description;
			this.path = path;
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

		public string Path 
		{
			get {
				return path;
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
