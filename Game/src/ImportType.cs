/// <summary>
/// Four data import sources, ranging from spreadsheet files to a raw CSV file.
/// </summary>
public enum ImportType
{
	ExcelFile,
	GoogleSheets,
	Airtable,
	RawCSVFile
}
