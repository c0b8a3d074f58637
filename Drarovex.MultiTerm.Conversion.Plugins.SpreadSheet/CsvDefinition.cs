/*
 * Adds delimited-text settings to the shared spreadsheet definition: the separator characters, an
 * expected column count and whether consecutive separators count as one. Save writes them into a
 * nested "delimiterSettings" helper after the base settings, and Load reads the same layout back,
 * so the two must change together.
 */
using System;
using Drarovex.MultiTerm.Utility;

namespace Drarovex.MultiTerm.Conversion.Plugins.SpreadSheet
{
	public class CsvDefinition : SpreadSheetDefinition
	{
		public	char[]			Separators;
		public	int				ColumnCount;
		public	bool			ConsecutiveAsOne;

		public CsvDefinition(SpreadSheetToMtiX parent) : base(parent)
		{
			// The defaults are a single tab separator and five columns, with consecutive
			// separators kept apart.
			Separators		= new char[]{'\x0009'};
			ConsecutiveAsOne=false;
			ColumnCount=5;
		}

		public override void			Save							(DataHelper dataHelper)
		{
			base.Save (dataHelper);

			DataHelper		dh = new DataHelper();
			dh.SetProperty("separators",new String(Separators));
			dh.SetProperty("columnCount",ColumnCount.ToString());
			dh.SetProperty("consecutiveAsOne",ConsecutiveAsOne.ToString());

			dataHelper.SetProperty("delimiterSettings",dh);
		}

		public override void			Load							(DataHelper dataHelper)
		{
			base.Load (dataHelper);

			DataHelper		dh;
			dataHelper.GetProperty("delimiterSettings",out dh);

			string		separators;

			dh.GetProperty("separators",out separators);

			Separators		=separators.ToCharArray();
			dh.GetProperty("columnCount",out ColumnCount);
			dh.GetProperty("consecutiveAsOne",out ConsecutiveAsOne);
		}
	}
}
