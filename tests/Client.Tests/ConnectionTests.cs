/*
 * Shared setup for the client tests, plus the login tests built on it. Each test gets a fresh temp
 * folder with the server storage inside it and a new Application. Tests then log in through Login,
 * create termbases from the file DefinitionFile writes, and compare exception messages with the
 * client's resource strings via Message. Dispose clears the setting and removes the folder with
 * everything the test wrote.
 */
using System;
using System.IO;
using Definition = Drarovex.MultiTerm.Builders.TermbaseDefinition;
using Drarovex.MultiTerm.Client;
using Xunit;

namespace Drarovex.MultiTerm.Tests
{
	/// <summary>
	/// What every client test starts from: the server stand-in's storage in a new temp folder
	/// (through its DRAROVEX_TERMBASES setting), a client Application, and a definition file written
	/// by the conversion wizard's Builder (indexes English and German; fields Note, a text field,
	/// and Subject, a picklist).
	/// </summary>
	public abstract class ClientTest : IDisposable
	{
		/// <summary>
		/// The Guid keeps folders apart, and xUnit builds a new instance for every test, so each
		/// test gets its own folder and Application.
		/// </summary>
		protected readonly string folder = Path.Combine(Path.GetTempPath(), "ClientTests" + Guid.NewGuid().ToString("N"));
		protected readonly Application app;

		protected ClientTest()
		{
			Directory.CreateDirectory(folder);
			// An environment variable is process-wide: until Dispose clears it, any code in the
			// process that reads it sees this test's folder.
			Environment.SetEnvironmentVariable("DRAROVEX_TERMBASES", Path.Combine(folder, "server"));
			app = new Application();
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("DRAROVEX_TERMBASES", null);
			Directory.Delete(folder, true);
		}

		protected Connection Login(string user, string password)
		{
			// Index 0 is used as the local connection; index 1 is checked as the remote one in
			// LoginChangePasswordLogoutOnLocalAndRemote.
			Connection connection = app.Connections[0];
			connection.UserName = user;
			connection.Password = password;
			connection.Login();
			return connection;
		}

		protected string DefinitionFile()
		{
			Definition.Builder builder = new Definition.Builder();
			builder.Indexes = new Definition.Indexes();
			builder.Indexes.Add("English", "en-US");
			builder.Indexes.Add("German", "de-DE");
			builder.DescriptiveFields = new Definition.DescriptiveFields();
			builder.DescriptiveFields.Add("Note");
			Definition.DescriptiveField subject = new Definition.DescriptiveField("Subject");
			subject.Type = Definition.FieldTypes.Picklist;
			subject.PicklistValues = new System.Collections.ArrayList(new string[] { "Law", "Medicine" });
			builder.DescriptiveFields.Add(subject);
			// Each call overwrites the same Sample.xdt, so a caller that edits the loaded document
			// saves it under another name, as the index lookup test does with German.xdt.
			string file = Path.Combine(folder, "Sample.xdt");
			builder.Content.Save(file);
			return file;
		}

		protected Termbase CreateSample(Connection connection, string name)
		{
			return app.Termbases.Create(connection, name, "A sample", DefinitionFile(), folder);
		}

		protected static string Message(string key)
		{
			return new System.Resources.ResourceManager("Drarovex.MultiTerm.Client.Resource.Strings", typeof(Application).Assembly).GetString(key);
		}
	}

	public class ConnectionTests : ClientTest
	{
		[Fact]
		public void LoginChangePasswordLogoutOnLocalAndRemote()
		{
			Connection local = Login("super", "super");
			Assert.True(local.IsConnected);
			Assert.Equal(Environment.MachineName, local.Location);
			local.ChangePassword("secret");
			local.Logout();
			Assert.False(local.IsConnected);

			// This login works only with "secret", so the password changed through the local
			// connection is the one the server now checks for both connections.
			Connection remote = app.Connections[1];
			remote.UserName = "super";
			remote.Password = "secret";
			remote.Login();
			Assert.True(remote.IsConnected);
			Assert.True(remote.IsRemote);
		}

		[Fact]
		public void WrongPasswordOrUnknownUserGivesErrorConnectionLogin()
		{
			Assert.Equal(Message("ErrorConnectionLogin"), Assert.Throws<Exception>(() => Login("super", "wrong")).Message);
			Assert.Equal(Message("ErrorConnectionLogin"), Assert.Throws<Exception>(() => Login("nobody", "super")).Message);
			// A failed Login leaves the connection disconnected.
			Assert.False(app.Connections[0].IsConnected);
		}
	}
}
