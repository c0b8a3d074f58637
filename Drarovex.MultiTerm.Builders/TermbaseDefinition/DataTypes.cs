/*
 * Static conversions between protocol, field-type and permission values and their text forms;
 * unknown text falls back to a default instead of failing.
 */
using System;

namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	/// <summary>
	/// Provides methods to convert between formats
	/// </summary>
	public class DataTypes
	{
		internal static ProtocolTypes GetProtocolTypesFromString(string type)
		{
			// Any string other than "SOAP", including null, gives DCOM.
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
			// Stays null for a value outside the two named members.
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
			// Text that matches no case, such as an empty string, gives Text.
			FieldTypes fieldType = FieldTypes.Text;

			switch (typeText)
			{
				case "Text":
					fieldType = FieldTypes.Text;
					break;

				case "Picklist":
					fieldType = FieldTypes.Picklist;
					break;

				case "Multimedia File":
					fieldType = FieldTypes.MultimediaFile;
					break;

				case "Boolean":
					fieldType = FieldTypes.Boolean;
					break;

				case "DateTime":
					fieldType = FieldTypes.DateTime;
					break;

				case "Number":
					fieldType = FieldTypes.Number;
					break;
			}

			return fieldType;
		}

		internal static PermissionTypes GetPermissionType(bool read, bool write)
		{
			PermissionTypes type = PermissionTypes.None;

			// Write takes precedence: (true, true) and (false, true) give ReadWrite, (true, false)
			// gives ReadOnly, and (false, false) gives None.
			if (write)
			{
				type = PermissionTypes.ReadWrite;
			}
			else if (read)
			{
				type = PermissionTypes.ReadOnly;
			}

			return type;
		}

	}
}
