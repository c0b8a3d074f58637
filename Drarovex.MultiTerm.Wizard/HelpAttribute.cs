using System;

namespace Drarovex.MultiTerm.Wizard
{
	/// <summary>
	/// The help topic of a wizard page: WizardController.ShowHelp opens TopicId in FileName.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public class HelpAttribute : Attribute
	{
		private int topicId;
		private string fileName;

		public HelpAttribute(int topicId, string fileName)
		{
			this.topicId = topicId;
			this.fileName = fileName;
		}

		public int TopicId
		{
			get { return topicId; }
		}

		public string FileName
		{
			get { return fileName; }
		}
	}
}
