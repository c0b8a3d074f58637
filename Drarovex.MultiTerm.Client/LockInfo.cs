/*
 * Reports the server-side lock on one entry and keeps the cookie from Entry.Lock that Update and
 * Unlock send back.
 */
using System;
using System.Xml;

using General = Drarovex.MultiTerm.Utility.General;

namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Summary description for LockInfo.
	/// </summary>
	public class LockInfo
	{
		private string lockCookie;
		private Entry entry;

		internal LockInfo(Entry entry)
		{
			this.entry = entry;
			this.lockCookie = "";
		}

		/// <summary>
		/// Asks the server on every read; any non-null lock info string counts as locked.
		/// </summary>
		public bool IsLocked
		{
			get 
			{
				string lockInfo = this.entry.Termbase.TermbaseConnector.GetLockInfo(this.entry.Id);
				if (lockInfo != null)
					return true;

				return false; 
			}
		}

		public string LockedBy
		{
			get { return this.GetLockedBy(); }
		}

		public DateTime TimeLocked
		{
			get { return this.GetTimeLocked(); }
		}

		internal string LockCookie
		{
			get { return this.lockCookie; }
            set { this.lockCookie = value; }
		}

		/// <summary>
		/// Fetches the lock info afresh, throws a resource message when there is none, and returns
		/// the text of the who element.
		/// </summary>
		private string GetLockedBy()
		{
			string lockInfo = this.entry.Termbase.TermbaseConnector.GetLockInfo(this.entry.Id);
			if (lockInfo == null)
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorLockInfo"));

			//get lock by
			XmlDocument xmlLockInfo = new XmlDocument();
			xmlLockInfo.LoadXml(lockInfo);
			lockInfo = xmlLockInfo.DocumentElement["who"].InnerText;

			return lockInfo;
		}

		/// <summary>
		/// Makes the same fetch as GetLockedBy but reads the when element and converts it with
		/// DateTimeHelper. Reading LockedBy and TimeLocked together therefore makes two server
		/// calls.
		/// </summary>
		private DateTime GetTimeLocked()
		{
			string lockInfo = this.entry.Termbase.TermbaseConnector.GetLockInfo(this.entry.Id);
			if (lockInfo == null)
				throw new Exception(General.GetStringFromResource(Application.sErrorResourceId, "ErrorLockInfo"));

			//get time locked
			XmlDocument xmlLockInfo = new XmlDocument();
			xmlLockInfo.LoadXml(lockInfo);
			lockInfo = xmlLockInfo.DocumentElement["when"].InnerText;
			
			return Utility.DateTimeHelper.GetDateTimeFromMtiXFormat(lockInfo);
		}
	}
}
