/*
 * Wraps one server connector session, local or remote, and holds the credentials that Login sends.
 * Login and Logout change IsConnected and the privilege, and both make the application's Termbases
 * refresh so the termbase list follows the session. The remote Location and the Protocol of either
 * kind are kept under the current user's Communication registry key; a local Location is the
 * machine name.
 */
using System;
using Microsoft.Win32;
using Drarovex.Interop.MtServerConnector;

namespace Drarovex.MultiTerm.Client
{
	public class Connection
	{
		private bool isRemote;
		private bool isConnected;
		private IServerConnector serverConnector;
		private UserPriviledges userPriviledge;
		private string userId = "";
		private string password = "";
		private Application app;



		internal Connection(Application app, bool isRemote) 
		{
			this.serverConnector = new Drarovex.Interop.MtServerConnector.MtServerConnectorClass();
			this.app = app;
			this.isRemote = isRemote;
		}

		/// <summary>
		/// Set UserName and Password before calling. On an unauthorized result the connection flags
		/// stay as they were and a localized error is thrown, so Termbases are refreshed only after
		/// a successful login. The server privilege is cast straight onto UserPriviledges.
		/// </summary>
		public void Login() 
		{
			serverConnector.ConnectServer(isRemote ? 0 : 1);
			mtPriviledge mtPriviledge = serverConnector.LogIn(userId, password, false);
			if(mtPriviledge != mtPriviledge.mtUnauthorized) 
			{
				isConnected = true;
				userPriviledge = (UserPriviledges)mtPriviledge;
			} 
			else 
			{
				throw new Exception(Drarovex.MultiTerm.Utility.General.GetStringFromResource(Application.sErrorResourceId, "ErrorConnectionLogin"));
			}
			app.Termbases.Refresh();
		}

		public void Logout() 
		{
			if(isConnected) 
			{
				serverConnector.LogOut();
				isConnected = false;
				userPriviledge = UserPriviledges.Unauthorized;
				app.Termbases.Refresh();
			}
		}

		/// <summary>
		/// The stored password is sent as the old one, so Password must hold the current value. It
		/// is replaced only if SetPassword returns without throwing.
		/// </summary>
		public void ChangePassword(string NewPassword) 
		{
			serverConnector.SetPassword(password, NewPassword);	
			password = NewPassword;
		}

		public string UserName 
		{
			get 
			{
				return userId;
			}
			set 
			{
				userId = value;
			}
		}

		public string Password 
		{
			get 
			{
				return password;
			}
			set 
			{
				password = value;
			}
		}

		public string Location
		{
			get 
			{
				string location = null;
				if(isRemote) 
				{
					ManageRemoteLocation(ref location);
				} 
				else
				{
					ManageLocalLocation(ref location);
				}
				return location;
			}
			set 
			{
				if(isRemote)
				{
					ManageRemoteLocation(ref value);
				}
			}
		}

		public ProtocolTypes Protocol
		{
			get 
			{
				string regType = null;
				ManageProtocol(ref regType);

				return DataTypes.GetProtocolTypesFromString(regType);
			}
			set 
			{
				string regType = DataTypes.GetStringFromProtocolTypes(value);
				ManageProtocol(ref regType);
			}
		}

		public bool IsRemote 
		{
			get {
				return isRemote;
			}
		}

		public bool IsConnected 
		{
			get {
				return isConnected;
			}
		}

		internal UserPriviledges UserPriviledge 
		{
			get {
				return userPriviledge;
			}
		}

		internal IServerConnector ServerConnector 
		{
			get {
				return serverConnector;
			}
		}

		private void ManageLocalLocation(ref string location) 
		{
			
			location = System.Environment.MachineName;
		}

		/// <summary>
		/// A null regValue means read: the key is opened read-only and the Server value, or null if
		/// it is absent, comes back through the reference. Otherwise the key is opened writable and
		/// the value is stored. A missing key or any exception leaves regValue unchanged.
		/// </summary>
		private void ManageRemoteLocation(ref string regValue) 
		{
			try 
			{
				RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\DRAROVEX\\Multiterm\\Communication", (regValue != null));
				if(key != null) 
				{
					if(regValue == null) 
					{
						regValue = (string)key.GetValue("Server");
					} 
					else 
					{
						key.SetValue("Server", regValue);
					}
					key.Close();
				}
			}
			catch (Exception) 
			{
			}
		}

		/// <summary>
		/// Uses the same read-or-write convention as ManageRemoteLocation, on the Type value.
		/// Registry exceptions are not caught here and reach the Protocol caller.
		/// </summary>
		private void ManageProtocol(ref string regValue)
		{
			RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\DRAROVEX\\Multiterm\\Communication", (regValue != null));
			if(key != null) 
			{
				if(regValue == null) 
				{
					regValue = (string)key.GetValue("Type");
				} 
				else 
				{
					key.SetValue("Type", regValue);
				}
				key.Close();
			}
		}
	}
}
