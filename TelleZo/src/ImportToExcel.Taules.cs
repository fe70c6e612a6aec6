using System;
using System.Data;
using System.Linq;
using Sys.CoreGestor.DAL.FamiliesArticles;

namespace TelleZo
{
    /// <summary>
    /// The price-table sheet: row 1 holds the widths (from B1 to the right), column A the heights
    /// (from A2 down) and each cell the supplier's price for that height and width. Fila and
    /// Columna keep the sheet row and column of each height and width.
    /// </summary>
    internal static partial class ImportToExcel
    {
        /// <summary>Adds a column (width) to the table for each value of row 1, from B1 to the first empty cell.</summary>
        public static void ImportarColumnes(Microsoft.Office.Interop.Excel.Worksheet xlsSheet, Sys.CoreGestor.BLL.Articles.Article GestorArticles, int Id_Taula)
        {
            string columna = "B";
            for (int i = 2; !EsBuida(xlsSheet.get_Range(columna + "1").Value2); i++, columna = CalcularColumna(columna))
            {
                GestorArticles.AddNewTaulaColumna(Id_Taula);
                DSFamiliesArticles.TaulesColumnesRow row = GestorArticles.DataSet.TaulesColumnes.Last();
                row.Columna = i;
                row.Valor = Convert.ToDecimal(xlsSheet.get_Range(columna + "1").Value2);
            }
        }

        /// <summary>Adds a row (height) to the table for each value of column A, from A2 to the first empty cell.</summary>
        public static void ImportarFiles(Microsoft.Office.Interop.Excel.Worksheet xlsSheet, Sys.CoreGestor.BLL.Articles.Article GestorArticles, int Id_Taula)
        {
            for (int i = 2; !EsBuida(xlsSheet.get_Range("A" + i).Value2); i++)
            {
                GestorArticles.AddNewTaulaFila(Id_Taula);
                DSFamiliesArticles.TaulesFilesRow row = GestorArticles.DataSet.TaulesFiles.Last();
                row.Fila = i;
                row.Valor = Convert.ToDecimal(xlsSheet.get_Range("A" + i).Value2);
            }
        }

        /// <summary>
        /// Reads the price of each row and column of the table for the tariff: an existing price is
        /// replaced, a missing one is added. Empty cells are left out.
        /// </summary>
        public static void ImportarDades(Microsoft.Office.Interop.Excel.Worksheet xlsSheet, Sys.CoreGestor.BLL.Articles.Article GestorArticles, int Id_Taula, int Id_Tarifa)
        {
            DSFamiliesArticles ds = GestorArticles.DataSet;
            foreach (DSFamiliesArticles.TaulesFilesRow fila in ds.TaulesFiles.Where(f => f.RowState != DataRowState.Deleted && f.Id_Taula == Id_Taula).ToArray())
            {
                foreach (DSFamiliesArticles.TaulesColumnesRow columna in ds.TaulesColumnes.Where(c => c.RowState != DataRowState.Deleted && c.Id_Taula == Id_Taula).ToArray())
                {
                    object valor = xlsSheet.Cells[fila.Fila, columna.Columna].Value2;
                    if (EsBuida(valor)) continue;

                    DSFamiliesArticles.TaulesValorsTarifesRow preu = ds.TaulesValorsTarifes.FirstOrDefault(v => v.RowState != DataRowState.Deleted
                        && v.Id_Fila == fila.Id_Fila && v.Id_Columna == columna.Id_Columna && v.Id_Tarifa == Id_Tarifa);
                    if (preu == null)
                    {
                        GestorArticles.AddNewTaulaValorTarifa(fila.Id_Fila, columna.Id_Columna);
                        preu = ds.TaulesValorsTarifes.Last();
                        preu.Id_Tarifa = Id_Tarifa;
                    }
                    preu.PreuProveidor = Convert.ToDecimal(valor);
                }
            }
        }

        private static bool EsBuida(object valor)
        {
            return valor == null || valor == DBNull.Value || Convert.ToString(valor).Trim().Length == 0;
        }
    }
}
