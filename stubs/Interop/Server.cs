// Stand-in for the terminology server's COM interop (Drarovex.Interop.*), which cannot be had
// here: the server connection (login, users, the termbase list and termbase creation).

using System;

namespace Drarovex.Interop.MtServerConnector
{
	public interface IServerConnector
	{
		/// <summary>0 selects the remote server, 1 the local one.</summary>
		void ConnectServer(int location);
		mtPriviledge LogIn(string user, string password, bool flag);
		void LogOut();
		void SetPassword(string oldPassword, string newPassword);
		/// <summary>root/tb/name for each termbase the user can see.</summary>
		string Termbases { get; }
		/// <summary>schema is the definition's Schema/Schema element.</summary>
		ITermbaseConnector Create(string name, string description, string path, string schema);
		ITermbaseConnector Connect(string name, ref int encoding);
		void AttachJetTermbase(string path, string name, string description);
		void DetachJetTermbase(string name, string destinationPath);
		void Delete(string name);
	}

	public class MtServerConnectorClass : IServerConnector
	{
		public void ConnectServer(int location)
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public mtPriviledge LogIn(string user, string password, bool flag)
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public void LogOut()
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public void SetPassword(string oldPassword, string newPassword)
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public string Termbases
		{
			get { throw new NotImplementedException(); } // TODO(issue 6)
		}

		public ITermbaseConnector Create(string name, string description, string path, string schema)
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public ITermbaseConnector Connect(string name, ref int encoding)
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public void AttachJetTermbase(string path, string name, string description)
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public void DetachJetTermbase(string name, string destinationPath)
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}

		public void Delete(string name)
		{
			throw new NotImplementedException(); // TODO(issue 6)
		}
	}
}
