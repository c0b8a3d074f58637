using System.Xml;
using System.IO;
using System.Text;

namespace Drarovex.MultiTerm.Builders.IO
{
	/// <summary>
	/// MtiWriter is used to write .mtf files
	/// </summary>
	public class MtiXWriter
	{	
		private StreamWriter writer;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="fileName"></param>
		public MtiXWriter(string fileName)
		{			
			// File.Create overwrites any existing file, and Encoding.Unicode writes UTF-16. The
			// opening tag goes out at once, so Close must be called to write the closing tag.
			writer = new StreamWriter(File.Create(fileName), Encoding.Unicode);
			writer.WriteLine("<mtf>");
		}

		/// <summary>
		/// Writes the specified entry to the file
		/// </summary>
		/// <param name="xmlEntry"></param>
		public void Write(XmlDocument xmlEntry)
		{
			writer.Write(xmlEntry.InnerXml);
			// Flushing after each entry puts every written entry in the file even before Close.
			writer.Flush();
		}

		/// <summary>
		/// Closes the file and releases any resources
		/// </summary>
		public void Close()
		{
			// The closing tag must be written before the writer is closed. The writer cannot be
			// used afterwards.
			writer.WriteLine("</mtf>");
			writer.Close();
		}
	}
}
