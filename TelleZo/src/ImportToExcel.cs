/*
 * Reads a spreadsheet through Excel interop for an import. ImportarExcel opens the workbook and
 * works on its active sheet, passing it with GestorArticles and the ids to ImportarDades. For a
 * negative Id_Taula it first runs ImportarColumnes and then ImportarFiles. CalcularColumna steps a
 * column name to the next one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Sys.CoreGestor.BLL.Articles;
using System.Data.SqlClient;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.DAL.Documents;

using System.Deployment.Application;
using Sys.CoreGestor.DAL.Tarifes;
using Microsoft.Office.Interop.Excel;

namespace TelleZo
{
    internal static partial class ImportToExcel
    {
        /// <summary>
        /// Any exception inside the try, including a failed open, is shown in a message box and
        /// swallowed. Excel is therefore still closed and quit below, and the caller sees no error.
        /// </summary>
        public static void ImportarExcel(string ExcelPath, Sys.CoreGestor.BLL.Articles.Article GestorArticles, int Id_Taula, int Id_Tarifa)
        {
            Microsoft.Office.Interop.Excel.Application xlsApp = new Microsoft.Office.Interop.Excel.Application();
            Microsoft.Office.Interop.Excel.Workbook xlsBook = null;
            Microsoft.Office.Interop.Excel.Worksheet xlsSheet = null;

            try
            {
                xlsBook = xlsApp.Workbooks.Open(ExcelPath, 0, false, 1, "", "", true, Microsoft.Office.Interop.Excel.XlPlatform.xlWindows, "", false, false, 0, false, true, 0);
                xlsSheet = xlsBook.ActiveSheet;

                if (Id_Taula < 0)
                {
                    ImportarColumnes(xlsSheet, GestorArticles, Id_Taula);
                    ImportarFiles(xlsSheet, GestorArticles, Id_Taula);
                }

                ImportarDades(xlsSheet,GestorArticles, Id_Taula, Id_Tarifa);
                // Closes the workbook without saving changes before Excel is shut down.
                xlsBook.Close(false, "", false);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "Error ImportToExcel: ImportarExcel", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }

            xlsApp.Workbooks.Close();
            xlsApp.Application.Quit();
            xlsApp = null;
            xlsBook = null;
            xlsSheet = null;

        }

        /// <summary>
        /// Returns the next column name for one or two letters: "C" gives "D", "AB" gives "AC", "Z"
        /// gives "AA" and "AZ" gives "BA". Each step adds 1 to a character code: to the last
        /// letter, or to the first letter after a Z, which also resets the last letter to A.
        /// </summary>
        public static string CalcularColumna(string Columna)
        {
            if (Strings.Right(Columna, 1) != "Z")
            {
                if (Columna.Length > 1)
                {
                    Columna = Strings.Left(Columna, 1) + Strings.Chr(Strings.Asc(Strings.Right(Columna, 1)) + 1);
                }
                else
                {
                    Columna = Strings.Chr(Strings.Asc(Columna) + 1);
                }
            }
            else
            {
                if (Columna.Length > 1)
                {
                    Columna = Strings.Chr(Strings.Asc(Strings.Left(Columna, 1)) + 1) + "A";
                }
                else
                {
                    Columna = "AA";
                }
            }
            return Columna;
        }
    }
}
