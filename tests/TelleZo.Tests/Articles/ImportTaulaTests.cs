/*
 * Imports a supplier price table into an article from a real .xlsx file. Workbook writes the
 * minimal OpenXML parts of a one-sheet workbook straight into a zip archive, and Entry adds each
 * part. Importar then calls the program's import steps by reflection: columns first, then rows,
 * then the price data for one tariff. The saved article is read back to check both a single price
 * lookup and the number of stored values.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Xunit;

namespace TelleZo.Tests.Articles
{
    public class ImportTaulaTests
    {
        public ImportTaulaTests()
        {
            TestDatabase.Ensure();
        }

        /// <summary>A one-sheet .xlsx with the rows given (numbers; null leaves the cell empty).</summary>
        private static string Workbook(decimal?[][] rows)
        {
            // A Guid in the name gives each run its own file in the temp folder, so parallel or
            // repeated runs never collide.
            string path = Path.Combine(Path.GetTempPath(), "taula-" + Guid.NewGuid().ToString("N") + ".xlsx");
            StringBuilder sheet = new StringBuilder("<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            for (int r = 0; r < rows.Length; r++)
            {
                // Spreadsheet row numbers start at 1, hence r + 1.
                sheet.Append("<row r=\"" + (r + 1) + "\">");
                for (int c = 0; c < rows[r].Length; c++)
                    if (rows[r][c].HasValue) sheet.Append("<c r=\"" + (char)('A' + c) + (r + 1) + "\"><v>" + rows[r][c].Value.ToString(System.Globalization.CultureInfo.InvariantCulture) + "</v></c>");
                sheet.Append("</row>");
            }
            sheet.Append("</sheetData></worksheet>");
            // Disposing the archive writes its central directory; the file is a valid workbook
            // only after this block closes, before Excel opens it.
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
            {
                // Declares the content types: defaults for .rels and .xml parts, and overrides
                // marking the workbook and its single worksheet.
                Entry(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                Entry(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                // The workbook names one sheet, "Preus", and reaches sheet1.xml through
                // relationship rId1 in the workbook's .rels part.
                Entry(zip, "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Preus\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Entry(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                Entry(zip, "xl/worksheets/sheet1.xml", sheet.ToString());
            }
            return path;
        }

        private static void Entry(ZipArchive zip, string name, string xml)
        {
            // A zip archive in Create mode allows only one open entry at a time; disposing the
            // writer flushes and closes this entry before the next is created.
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name).Open())) writer.Write(xml);
        }

        /// <summary>ImportToExcel is internal to the program, so its steps are called by name.</summary>
        private static void Importar(string pas, object sheet, Article gestor, int idTaula, int? idTarifa = null)
        {
            // Passing true makes a missing type throw at once instead of returning null.
            MethodInfo method = Type.GetType("TelleZo.ImportToExcel, TelleZo", true).GetMethod(pas, BindingFlags.Public | BindingFlags.Static);
            // The data step takes a fourth argument, the tariff, and only it is given one; an
            // exception thrown inside a step surfaces wrapped in a TargetInvocationException.
            method.Invoke(null, idTarifa.HasValue ? new object[] { sheet, gestor, idTaula, idTarifa.Value } : new object[] { sheet, gestor, idTaula });
        }

        [Fact]
        public void ImportAPriceTableFromAWorkbook()
        {
            // The first row holds the column headers 500 and 1000, and the first column holds the
            // row headers 1000 and 2000. A1 is blank as the corner, and C3 is blank so one price
            // is missing.
            string path = Workbook(new[]
            {
                new decimal?[] { null, 500, 1000 },
                new decimal?[] { 1000, 80, 95 },
                new decimal?[] { 2000, 120, null },
            });
            Article gestor = new Article();
            gestor.CreateNewMainObject("ART-EXCEL");
            gestor.FilaArticle.Id_TipusCalcul = (int)Article.TipoCalculo.Taula;
            // The article is set to the table calculation type and given one table, which
            // Taules[0] then picks up.
            gestor.AddNewTaula(gestor.FilaArticle.Id_Article);
            DSFamiliesArticles.TaulesRow taula = gestor.DataSet.Taules[0];
            // Supplier 801 appears again in the fillPreu lookup below.
            taula.Id_Proveidor = 801;
            taula.Id_GrupColors = 1;
            taula.Id_Tarifa = 1;

            // What ImportarExcel does for a new table, on the stand-in's reading of the file.
            object sheet = new Microsoft.Office.Interop.Excel.Application().Workbooks.Open(path).ActiveSheet;
            // The steps run in this order: column headers, then row headers, then the values that
            // fill them.
            Importar("ImportarColumnes", sheet, gestor, taula.Id_Taula);
            Importar("ImportarFiles", sheet, gestor, taula.Id_Taula);
            Importar("ImportarDades", sheet, gestor, taula.Id_Taula, 1);
            Assert.True(gestor.Save());
            // The temp file is removed only once the imported data is saved.
            File.Delete(path);

            long id = gestor.FilaArticle.Id_Article;
            Article preu = new Article();
            // 600 and 900 each lie above 500 and not above 1000, and the expected 95 is the value
            // under the 1000 header on both axes, so a size is matched to the next header up.
            preu.fillPreu(id, 1, 801, null, 1, 900, 600);
            Assert.Equal(95m, preu.DataSet.TaulesValorsTarifes.Single().PreuProveidor);
            preu.fillArticle(id, true);
            // Of the four body cells only three hold a value (80, 95, 120), so the blank C3 gives
            // no stored value.
            Assert.Equal(3, preu.DataSet.TaulesValorsTarifes.Count);
        }
    }
}
