// Stand-in for the terminology server's COM interop (Drarovex.Interop.*), which cannot be had
// here: the termbase definition wizard (used by Termbases.CreateWithWizard and to edit a
// termbase's definition). In place of designing a definition, the user picks an existing
// definition file (e.g. the .xdt the conversion wizard writes).

using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Drarovex.Interop.MtTermbaseDefinition
{
	public class MtTermBaseDefinitionClass : MtCommonAccessBase
	{
		/// <summary>
		/// Cancelling keeps what the wizard was given. A name or description the wizard was not
		/// given comes from the file's name and description elements, else from its file name.
		/// </summary>
		public override void ShowWizard()
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Title = "Termbase definition";
				dialog.Filter = "Termbase definitions (*.xdt)|*.xdt|XML files (*.xml)|*.xml|All files (*.*)|*.*";
				if (dialog.ShowDialog() != DialogResult.OK)
					return;
				XmlDocument file = new XmlDocument();
				file.Load(dialog.FileName);
				XmlElement header = file.DocumentElement;
				// A definition saved by the client's SaveToFile sits in <object> beside its name.
				XmlElement definition = header.Name == "object" ? (XmlElement)header.FirstChild : header;
				xmlObject = definition.OuterXml;
				if (definitionName == null)
					definitionName = header["name"] != null ? header["name"].InnerText : Path.GetFileNameWithoutExtension(dialog.FileName);
				if (description == null)
					description = header["description"] != null ? header["description"].InnerText : "";
			}
		}
	}
}
