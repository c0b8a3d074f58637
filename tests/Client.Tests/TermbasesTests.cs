/*
 * Tests creating, detaching, attaching and deleting termbases through app.Termbases, and the
 * checks Create makes before it creates anything. Termbases created in one Application are
 * expected to be listed by a new Application after login.
 */
using System;
using System.IO;
using System.Xml;
using Drarovex.MultiTerm.Client;
using Xunit;

namespace Drarovex.MultiTerm.Tests
{
	public class TermbasesTests : ClientTest
	{
		[Fact]
		public void CreateFromDefinitionFileAndDocumentIsListedInTheNextRun()
		{
			Connection connection = Login("super", "super");
			Termbase created = CreateSample(connection, "Sample");
			Assert.Equal("Sample", created.Information.Name);
			XmlDocument definition = new XmlDocument();
			definition.Load(DefinitionFile());
			app.Termbases.Create(connection, "FromDocument", "", definition, folder);

			Application nextRun = new Application();
			nextRun.Connections[0].UserName = "super";
			nextRun.Connections[0].Password = "super";
			nextRun.Connections[0].Login();
			Assert.Equal(2, nextRun.Termbases.Count);
			Assert.Equal("Sample", nextRun.Termbases["tb://" + Environment.MachineName + "/sample"].Information.Name);
			Assert.Equal("FromDocument", nextRun.Termbases[0].Information.Name);
		}

		[Fact]
		public void DetachAttachDelete()
		{
			Connection connection = Login("super", "super");
			CreateSample(connection, "Sample");
			string detached = Path.Combine(folder, "detached");
			// Detach takes the termbase out of the list and leaves it in the detached folder.
			// Attach then reads that folder back under a new name and description, with both
			// indexes intact.
			app.Termbases.Detach(app.Termbases[0], detached);
			Assert.Equal(0, app.Termbases.Count);

			Termbase attached = app.Termbases.Attach(detached, "Again", "attached");
			Assert.Equal("attached", attached.Information.Description);
			Assert.Equal(2, attached.Definition.Indexes.Count);

			app.Termbases.Delete(attached);
			Assert.Equal(0, app.Termbases.Count);
		}

		[Fact]
		public void CreateChecksConnectionPrivilegeNameAndPath()
		{
			Connection connection = app.Connections[0];
			string file = DefinitionFile();
			// Each state gives its own message: not logged in, logged in without super-user
			// rights, an empty name, a 51-character name, and a null folder. None of the failed
			// calls adds a termbase.
			Assert.Equal(Message("ErrorTermbasesNotConnected"), Assert.Throws<Exception>(() => app.Termbases.Create(connection, "Sample", "", file, folder)).Message);

			Login("user", "user");
			Assert.Equal(Message("ErrorTermbasesNotSuperUser"), Assert.Throws<Exception>(() => app.Termbases.Create(connection, "Sample", "", file, folder)).Message);

			connection.Logout();
			Login("super", "super");
			Assert.Equal(Message("ErrorTermbasesIllegalParams"), Assert.Throws<Exception>(() => app.Termbases.Create(connection, "", "", file, folder)).Message);
			Assert.Equal(Message("ErrorTermbasesIllegalParamLength"), Assert.Throws<Exception>(() => app.Termbases.Create(connection, new string('x', 51), "", file, folder)).Message);
			Assert.Equal(Message("ErrorTermbasesIllegalParams"), Assert.Throws<Exception>(() => app.Termbases.Create(connection, "Sample", "", file, null)).Message);
			Assert.Equal(0, app.Termbases.Count);
		}
	}
}
