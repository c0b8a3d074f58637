using System.IO;
using System.Xml;
using Drarovex.MultiTerm.Utility;
using Xunit;

namespace Drarovex.MultiTerm.Tests
{
	public class DataHelperTests
	{
		[Fact]
		public void NestedAndAnonymousEntriesSurviveSaveAndLoad()
		{
			DataHelper values = new DataHelper();
			values.SetProperty(null, "Law");
			values.SetProperty(null, "Medicine");
			DataHelper root = new DataHelper();
			root.SetProperty("separator", "\t");
			root.SetProperty("count", 5.ToString());
			root.SetProperty("picklistValues", values);

			string file = Path.GetTempFileName();
			root.Content.Save(file);
			XmlDocument document = new XmlDocument();
			document.Load(file);
			DataHelper loaded = new DataHelper();
			loaded.Content = document;

			string separator = null;
			loaded.GetProperty("separator", ref separator);
			int count = 0;
			loaded.GetProperty("count", ref count);
			DataHelper picklist;
			loaded.GetProperty("picklistValues", out picklist);
			string[] read = new string[2];
			int i = 0;
			foreach (string key in picklist)
				picklist.GetProperty(key, ref read[i++]);
			Assert.Equal("\t", separator);
			Assert.Equal(5, count);
			Assert.Equal(new[] { "Law", "Medicine" }, read);
		}
	}
}
