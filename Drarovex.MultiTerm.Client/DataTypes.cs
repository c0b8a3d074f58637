/*
 * Maps between the strings found in MultiTerm settings and XML and this API's enums. Unknown
 * strings fall back to a default instead of failing.
 */
using System;
using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Client
{
	/// <summary>
	/// Converstions between the API type and the actual MultiTerm types/values.
	/// </summary>
	public class DataTypes
	{
		internal static ProtocolTypes GetProtocolTypesFromString(string type) 
		{
			// Any text other than SOAP, null included, yields DCOM.
			ProtocolTypes protocolType = ProtocolTypes.DCOM;
			switch (type) 
			{
				case "DCOM":
					protocolType = ProtocolTypes.DCOM;
					break;
				case "SOAP":
					protocolType = ProtocolTypes.SOAP;
					break;
			}
			return protocolType;
		}

		internal static string GetStringFromProtocolTypes(ProtocolTypes type) 
		{
			// Values other than DCOM and SOAP give null.
			string protocolType = null;
			switch (type) 
			{
				case ProtocolTypes.DCOM:
					protocolType = "DCOM";
					break;
				case ProtocolTypes.SOAP:
					protocolType = "SOAP";
					break;
			}
			return protocolType;
		}

		internal static FieldTypes GetFieldTypeFromString(string typeText) 
		{
			// Unrecognized type text yields Text. Note that the XML text Date maps to
			// FieldTypes.DateTime.
			FieldTypes fieldType = FieldTypes.Text;
			switch(typeText) 
			{
				case "Text" :
					fieldType = FieldTypes.Text;
					break;
				case "Picklist" :
					fieldType = FieldTypes.Picklist;
					break;
				case "Multimedia File" :
					fieldType = FieldTypes.MultimediaFile;
					break;
				case "Boolean" :
					fieldType = FieldTypes.Boolean;
					break;
				case "Date" :
					fieldType = FieldTypes.DateTime;
					break;
				case "Number" :
					fieldType = FieldTypes.Number;
					break;
			}
			return fieldType;
		}

		/// <summary>
		/// Write wins over read: (false, true) gives ReadWrite, (true, false) gives ReadOnly and
		/// (false, false) gives None.
		/// </summary>
		internal static PermissionTypes GetPermissionType(bool read, bool write) 
		{
			PermissionTypes permission = PermissionTypes.None;
			if(write) 
			{
				permission = PermissionTypes.ReadWrite;
			} 
			else if(read) 
			{
				permission = PermissionTypes.ReadOnly;
			}
			return permission;
		}
	}
}
