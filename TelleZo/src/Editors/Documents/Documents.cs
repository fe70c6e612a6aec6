/*
 * Copies selected lines of AlbaransVendaLinies or FacturesVendaLinies, with their content rows,
 * inside the same in-memory DataSet, and applies a discount picked in a modal Descuento dialog to
 * selected lines of a pressupost, albarà or factura. Every method works on
 * RadGridLinies.SelectedItems and casts each item to the row type that matches the document being
 * edited. Copies are cloned through ItemArray and given new negative ids held in the shared fields
 * i and j. Copy methods finish with one grid refresh and ModificarEstat; discount methods finish
 * with ValueChanged and a Rebind, and re-enable the main window whether or not the dialog was
 * accepted.
 */
using System.Data;
using System.Linq;
using System.Windows;

namespace TelleZo.Editors.Documents
{
    /// <summary>
    /// Interaction logic for Documents.xaml
    /// </summary>
    public partial class Documents
    {
        //Copiar línia document
        private void CopiarLiniaAlbara()
        {
            // With nothing selected, nothing is copied, refreshed or marked as modified.
            if (RadGridLinies.SelectedItems.Count > 0)
            {
                for (var L = 0; L < RadGridLinies.SelectedItems.Count; L++)
                {
                    // The cast needs the grid to be bound to AlbaransVendaLiniesRow items; any
                    // other item type throws InvalidCastException.
                    var Linia = (Sys.CoreGestor.DAL.Documents.DSDocuments.AlbaransVendaLiniesRow)RadGridLinies.SelectedItems[L];
                    // Next temporary id: the last non-deleted row with a negative id, minus one.
                    // If the last such row is -3, i becomes -4; with none, i is -1, so new ids
                    // never meet the existing positive ids.
                    i = _gestorAlbara.DataSet.AlbaransVendaLinies
                        .Count(m => m.RowState != DataRowState.Deleted && m.Id_AlbaranVendaLinia < 0) > 0
                        ? _gestorAlbara.DataSet.AlbaransVendaLinies
                            .Last(m => m.RowState != DataRowState.Deleted && m.Id_AlbaranVendaLinia < 0)
                            .Id_AlbaranVendaLinia - 1
                        : -1;
                    // Looks up the DataSet row behind the selected item; First throws if it is
                    // deleted or missing.
                    var L1 = _gestorAlbara.DataSet.AlbaransVendaLinies
                        .Where(row => row.RowState != DataRowState.Deleted && row.Id_AlbaranVendaLinia == Linia.Id_AlbaranVendaLinia)
                        .First();

                    // ToArray takes a snapshot before the loop below adds rows to the same table,
                    // because adding rows while a live query enumerates the table would throw.
                    var LinCont = _gestorAlbara.DataSet.AlbaransVendaLiniesContent
                        .Where(row => row.RowState != DataRowState.Deleted && row.Id_AlbaranVendaLinia ==
                                       Linia.Id_AlbaranVendaLinia).ToArray();

                    var AlbaraContent = _gestorAlbara.DataSet.AlbaransVendaLinies.NewAlbaransVendaLiniesRow();
                    // ItemArray copies every column, old id and links included, so the following
                    // lines must overwrite the fields that may not be shared with the source row.
                    AlbaraContent.ItemArray = L1.ItemArray;
                    AlbaraContent.Id_AlbaranVendaLinia = i;
                    // The copy must not point at the same ComandaVendaLinia as its source.
                    AlbaraContent.SetId_ComandaVendaLiniaNull();
                    // Takes the highest Posicio among non-deleted lines of the current FilaAlbaran
                    // and adds one, so positions 1, 2 and 5 give 6 and the copy goes last; the
                    // result is cast to short.
                    AlbaraContent.Posicio =
                        (short)(_gestorAlbara.DataSet.AlbaransVendaLinies
                            .OrderByDescending(t => t.Posicio)
                            .Where(t => t.RowState != DataRowState.Deleted
                                        && t.Id_AlbaranVenda == _gestorAlbara.FilaAlbaran.Id_AlbaranVenda)
                            .First().Posicio + 1);

                    // The line is added before its content rows, which take its id i as their
                    // Id_AlbaranVendaLinia.
                    _gestorAlbara.DataSet.AlbaransVendaLinies.AddAlbaransVendaLiniesRow(AlbaraContent);

                    foreach (var L2 in LinCont)
                    {
                        // Recomputed on every pass, so each added row becomes the new last
                        // negative one: the first copy gets -1 on an empty table, the next -2, and
                        // so on.
                        j = _gestorAlbara.DataSet.AlbaransVendaLiniesContent
                            .Count(m => m.RowState != DataRowState.Deleted && m.Id_AlbaranVendaLiniesContent < 0) > 0
                            ? _gestorAlbara.DataSet.AlbaransVendaLiniesContent
                                .Last(m => m.RowState != DataRowState.Deleted &&
                                           m.Id_AlbaranVendaLiniesContent < 0).Id_AlbaranVendaLiniesContent - 1
                            : -1;

                        var AlbaraContentLinies = _gestorAlbara.DataSet.AlbaransVendaLiniesContent.NewAlbaransVendaLiniesContentRow();
                        AlbaraContentLinies.ItemArray = L2.ItemArray;
                        AlbaraContentLinies.Id_AlbaranVendaLinia = AlbaraContent.Id_AlbaranVendaLinia;
                        AlbaraContentLinies.Id_AlbaranVendaLiniesContent = j;
                        // Drops the source content row's link to ComandaVendaLiniesContent, as was
                        // done for the line itself.
                        AlbaraContentLinies.SetId_ComandaVendaLiniesContentNull();

                        _gestorAlbara.DataSet.AlbaransVendaLiniesContent.AddAlbaransVendaLiniesContentRow(
                            AlbaraContentLinies);
                    }
                }

                // The grid is refreshed once, after all selected lines have been copied.
                RefreshLiniesAlbara();
                ModificarEstat();
            }
        }

        /// <summary>
        /// Same scheme as CopiarLiniaAlbara on the FacturesVendaLinies tables, using _gestorFactura
        /// and FilaFactura.
        /// </summary>
        private void CopiarLiniaFactura()
        {
            if (RadGridLinies.SelectedItems.Count > 0)
            {
                for (var L = 0; L < RadGridLinies.SelectedItems.Count; L++)
                {
                    var Linia = (Sys.CoreGestor.DAL.Documents.DSDocuments.FacturesVendaLiniesRow)RadGridLinies.SelectedItems[L];
                    // Same rule as for albarà lines: last negative Id_FacturaVendaLinia minus one,
                    // or -1 when there is none.
                    i = _gestorFactura.DataSet.FacturesVendaLinies
                        .Count(m => m.RowState != DataRowState.Deleted && m.Id_FacturaVendaLinia < 0) > 0
                        ? _gestorFactura.DataSet.FacturesVendaLinies
                            .Last(m => m.RowState != DataRowState.Deleted && m.Id_FacturaVendaLinia < 0)
                            .Id_FacturaVendaLinia - 1
                        : -1;
                    var L1 = _gestorFactura.DataSet.FacturesVendaLinies
                        .Where(row => row.RowState != DataRowState.Deleted && row.Id_FacturaVendaLinia == Linia.Id_FacturaVendaLinia)
                        .First();

                    var LinCont = _gestorFactura.DataSet.FacturesVendaLiniesContent
                        .Where(row => row.RowState != DataRowState.Deleted && row.Id_FacturaVendaLinia ==
                                       Linia.Id_FacturaVendaLinia).ToArray();

                    var FacturaContent = _gestorFactura.DataSet.FacturesVendaLinies.NewFacturesVendaLiniesRow();
                    FacturaContent.ItemArray = L1.ItemArray;
                    FacturaContent.Id_FacturaVendaLinia = i;
                    // The copied line is cut loose from the AlbaranVendaLinia of its source.
                    FacturaContent.SetId_AlbaranVendaLiniaNull();
                    FacturaContent.Posicio =
                        (short)(_gestorFactura.DataSet.FacturesVendaLinies
                            .OrderByDescending(t => t.Posicio)
                            .Where(t => t.RowState != DataRowState.Deleted
                                        && t.Id_FacturaVenda == _gestorFactura.FilaFactura.Id_FacturaVenda)
                            .First().Posicio + 1);

                    _gestorFactura.DataSet.FacturesVendaLinies.AddFacturesVendaLiniesRow(FacturaContent);

                    foreach (var L2 in LinCont)
                    {
                        // Recomputed per content row, so -1, -2 and so on follow one another
                        // within a copy.
                        j = _gestorFactura.DataSet.FacturesVendaLiniesContent
                            .Count(m => m.RowState != DataRowState.Deleted && m.Id_FacturaVendaLiniesContent < 0) > 0
                            ? _gestorFactura.DataSet.FacturesVendaLiniesContent
                                .Last(m => m.RowState != DataRowState.Deleted &&
                                           m.Id_FacturaVendaLiniesContent < 0).Id_FacturaVendaLiniesContent - 1
                            : -1;

                        var FacturaContentLinies = _gestorFactura.DataSet.FacturesVendaLiniesContent.NewFacturesVendaLiniesContentRow();
                        FacturaContentLinies.ItemArray = L2.ItemArray;
                        // Content copies lose both the AlbaranVendaLiniesContent and the
                        // PressupostosVendaLiniesContent links of the source row.
                        FacturaContentLinies.SetId_AlbaranVendaLiniesContentNull();
                        FacturaContentLinies.SetId_PressupostosVendaLiniesContentNull();
                        FacturaContentLinies.Id_FacturaVendaLinia = FacturaContent.Id_FacturaVendaLinia;
                        FacturaContentLinies.Id_FacturaVendaLiniesContent = j;

                        _gestorFactura.DataSet.FacturesVendaLiniesContent.AddFacturesVendaLiniesContentRow(
                            FacturaContentLinies);
                    }
                }

                RefreshLiniesFactura();
                ModificarEstat();
            }
        }

        private void AplicarDescomptePressupost()
        {
            // Returns before opening the dialog when no line is selected, so the main window is
            // never disabled in that case.
            if (RadGridLinies.SelectedItems.Count <= 0) return;
            var Descuento = new Descuento();
            // The main window stays disabled while the modal dialog is open and is re-enabled
            // below on both outcomes.
            Application.Current.MainWindow.IsEnabled = false;
            Descuento.Owner = Application.Current.MainWindow;
            Descuento.ShowInTaskbar = false;
            Descuento.ShowDialog();
            // Lines change only when the dialog reports GoodClosed; otherwise they are left as
            // they were.
            if (Descuento.GoodClosed)
            {
                for (var L = 0; L < RadGridLinies.SelectedItems.Count; L++)
                {
                    var Linia = (Sys.CoreGestor.DAL.Documents.DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.SelectedItems[L];
                    ((Sys.CoreGestor.DAL.Documents.DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.SelectedItems[L]).DescompteLinia =
                        Descuento.Dto;
                    // The discount is written both through the grid item and through the DataSet
                    // row found by id, and FindBy returns null for an unknown id.
                    _gestorPressupost.DataSet.PressupostosVendaLinies
                        .FindById_PressupostVendaLinia(Linia.Id_PressupostVendaLinia).DescompteLinia = Descuento.Dto;
                    Linia.DescompteLinia = Descuento.Dto;
                    ((Sys.CoreGestor.DAL.Documents.DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.SelectedItems[L]).ImportLinia =
                        decimal.Round(Linia.ImportUnitari * (decimal.One - Linia.DescompteLinia) * Linia.Quantitat, 2);
                    // The amount is ImportUnitari * (1 - Dto) * Quantitat, with Dto a fraction,
                    // rounded by decimal.Round to even. For example, 12.50 * 0.85 * 3 = 31.875,
                    // which rounds to 31.88.
                    _gestorPressupost.DataSet.PressupostosVendaLinies
                        .FindById_PressupostVendaLinia(Linia.Id_PressupostVendaLinia).ImportLinia =
                        decimal.Round(Linia.ImportUnitari * (decimal.One - Linia.DescompteLinia) * Linia.Quantitat, 2);
                }

                // Signals the change before Rebind, so the grid redraws the new DescompteLinia and
                // ImportLinia values.
                ValueChanged(true, true);
                RadGridLinies.Rebind();
            }
            Application.Current.MainWindow.IsEnabled = true;
            // Disposed only after the dialog has closed and its Dto has been read.
            Descuento.Dispose();
        }

        /// <summary>
        /// Same flow as AplicarDescomptePressupost on AlbaransVendaLinies rows held by
        /// _gestorAlbara.
        /// </summary>
        private void AplicarDescompteAlbara()
        {
            if (RadGridLinies.SelectedItems.Count <= 0) return;
            var Descuento = new Descuento();
            Application.Current.MainWindow.IsEnabled = false;
            Descuento.Owner = Application.Current.MainWindow;
            Descuento.ShowInTaskbar = false;
            Descuento.ShowDialog();
            if (Descuento.GoodClosed)
            {
                for (var L = 0; L < RadGridLinies.SelectedItems.Count; L++)
                {
                    var Linia = (Sys.CoreGestor.DAL.Documents.DSDocuments.AlbaransVendaLiniesRow)RadGridLinies.SelectedItems[L];
                    ((Sys.CoreGestor.DAL.Documents.DSDocuments.AlbaransVendaLiniesRow)RadGridLinies.SelectedItems[L]).DescompteLinia =
                        Descuento.Dto;
                    // Sets the discount on the DataSet row found by Id_AlbaranVendaLinia as well
                    // as on the grid item.
                    _gestorAlbara.DataSet.AlbaransVendaLinies
                        .FindById_AlbaranVendaLinia(Linia.Id_AlbaranVendaLinia).DescompteLinia = Descuento.Dto;
                    Linia.DescompteLinia = Descuento.Dto;
                    ((Sys.CoreGestor.DAL.Documents.DSDocuments.AlbaransVendaLiniesRow)RadGridLinies.SelectedItems[L]).ImportLinia =
                        decimal.Round(Linia.ImportUnitari * (decimal.One - Linia.DescompteLinia) * Linia.Quantitat, 2);
                    // ImportLinia is recomputed from the new discount and rounded to two decimals,
                    // as for pressupost lines.
                    _gestorAlbara.DataSet.AlbaransVendaLinies
                        .FindById_AlbaranVendaLinia(Linia.Id_AlbaranVendaLinia).ImportLinia =
                        decimal.Round(Linia.ImportUnitari * (decimal.One - Linia.DescompteLinia) * Linia.Quantitat, 2);
                }

                ValueChanged(true, true);
                RadGridLinies.Rebind();
            }
            Application.Current.MainWindow.IsEnabled = true;
            Descuento.Dispose();
        }

        /// <summary>
        /// Same flow as AplicarDescomptePressupost on FacturesVendaLinies rows held by
        /// _gestorFactura.
        /// </summary>
        private void AplicarDescompteFactura()
        {
            if (RadGridLinies.SelectedItems.Count <= 0) return;
            var Descuento = new Descuento();
            Application.Current.MainWindow.IsEnabled = false;
            Descuento.Owner = Application.Current.MainWindow;
            Descuento.ShowInTaskbar = false;
            Descuento.ShowDialog();
            if (Descuento.GoodClosed)
            {
                for (var L = 0; L < RadGridLinies.SelectedItems.Count; L++)
                {
                    var Linia = (Sys.CoreGestor.DAL.Documents.DSDocuments.FacturesVendaLiniesRow)RadGridLinies.SelectedItems[L];
                    ((Sys.CoreGestor.DAL.Documents.DSDocuments.FacturesVendaLiniesRow)RadGridLinies.SelectedItems[L]).DescompteLinia = Descuento.Dto;
                    _gestorFactura.DataSet.FacturesVendaLinies
                        .FindById_FacturaVendaLinia(Linia.Id_FacturaVendaLinia).DescompteLinia = Descuento.Dto;
                    Linia.DescompteLinia = Descuento.Dto;
                    ((Sys.CoreGestor.DAL.Documents.DSDocuments.FacturesVendaLiniesRow)RadGridLinies.SelectedItems[L]).ImportLinia =
                        decimal.Round(Linia.ImportUnitari * (decimal.One - Linia.DescompteLinia) * Linia.Quantitat, 2);
                    // The amount rule is the same as above: unit price times (1 - discount) times
                    // quantity, rounded to two decimals.
                    _gestorFactura.DataSet.FacturesVendaLinies
                        .FindById_FacturaVendaLinia(Linia.Id_FacturaVendaLinia).ImportLinia =
                        decimal.Round(Linia.ImportUnitari * (decimal.One - Linia.DescompteLinia) * Linia.Quantitat, 2);
                }

                ValueChanged(true, true);
                RadGridLinies.Rebind();
            }
            Application.Current.MainWindow.IsEnabled = true;
            Descuento.Dispose();
        }

        /// <summary>
        /// Clears _saved and leaves only BtAfegir enabled, turning off delete, print, generate,
        /// document and rebuts after a copy.
        /// </summary>
        private void ModificarEstat()
        {
            _saved = false;
            BtAfegir.IsEnabled = true;
            BtEliminar.IsEnabled = false;
            BtImprimir.IsEnabled = false;
            BtGenerar.IsEnabled = false;
            BtDocument.IsEnabled = false;
            BtRebuts.IsEnabled = false;
        }
    }//Final de la clase
}//Final del namespace
