// Stand-in for the terminology server's COM interop (Drarovex.Interop.*), which cannot be had
// here: the entry services (validation, multimedia, layouts, export of one entry, merging).

using System;

namespace Drarovex.Interop.MtCommon
{
	public interface MtCommon
	{
		void SetSchema(string schema);
		void SetValidationSchema(string schema);
		/// <summary>root/ErrorCode: 0 valid, 2 incomplete, else an error with root/Description.</summary>
		string ValidateConceptEx(string entry, int option1, int option2, int option3, ref string validEntry);
		string SaveMultimedia(string entry, string folder, object termbaseConnector);
		string GetMultimedia(string entry, string folder, object termbaseConnector);
		void SetStyleSheet(string sourceIndex, string targetIndex, string layout);
		string ApplyStyleSheet(object termbaseConnector, string entry);
		string ApplyExport(string entry, string exportDefinition, string sourceIndex, string targetIndex, ref int numReplaced);
		string MergeEntries(string newEntry, string currentEntry);
	}

	public class MtCommonClass : MtCommon
	{
		public void SetSchema(string schema)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public void SetValidationSchema(string schema)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public string ValidateConceptEx(string entry, int option1, int option2, int option3, ref string validEntry)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public string SaveMultimedia(string entry, string folder, object termbaseConnector)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public string GetMultimedia(string entry, string folder, object termbaseConnector)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public void SetStyleSheet(string sourceIndex, string targetIndex, string layout)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public string ApplyStyleSheet(object termbaseConnector, string entry)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public string ApplyExport(string entry, string exportDefinition, string sourceIndex, string targetIndex, ref int numReplaced)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}

		public string MergeEntries(string newEntry, string currentEntry)
		{
			throw new NotImplementedException(); // TODO(issue 7)
		}
	}
}
