/*
 * Lists four spreadsheet update modes: None, Replace, Merge and AddNewTerms.
 */
namespace I2.Loc
{
	public enum eSpreadsheetUpdateMode
	{
		None,
		Replace,
		Merge,
		AddNewTerms,
	}
}
