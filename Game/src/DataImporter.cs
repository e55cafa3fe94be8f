/*
 * Inspector-set source for a data import: a text asset, a sheets or airtable URL and a sheet name,
 * chosen by dataImportType.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class DataImporter : MonoBehaviour
{
    [HideInInspector] public TextAsset dataFile;
    public ImportType dataImportType = ImportType.RawCSVFile;
    [HideInInspector] public string googleSheetsURL = string.Empty;
    [HideInInspector] public string airtableURL = string.Empty;
    [HideInInspector] public string sheetName = "Sheet1";
}
