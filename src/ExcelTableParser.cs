/*
 * Static holder for a workbook name and four sheet names, with a private helper that reads
 * Table/<name>.xlsx under Application.dataPath through WWW and logs its text.
 */
using UnityEngine;



public static class ExcelTableParser
{
		public static string ExcelName = "Book.xlsx";
		public static string[] SheetNames = new string[] {"sheet1","sheet2","sheet3","sheet4"};




		static void ReadExcel(string TableName)
		{
				WWW www = new WWW(Application.dataPath + "/Table/"+TableName+".xlsx");
				string textAsset = www.text;
				Debug.Log("textAsset = " + textAsset);
	
		}
}
