/*
 * Kinds of field value; their order matches the definition builder's type names.
 */
using System;

namespace Drarovex.MultiTerm.Builders.TermbaseDefinition
{
	public enum FieldTypes
	{
		Text,
		Number,
		Boolean,
		DateTime,
		Picklist,
		MultimediaFile
	}

}
