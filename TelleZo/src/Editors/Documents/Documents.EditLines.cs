/*
 * Lets the user edit one sales line of a delivery note or an invoice in a modal dialog, then
 * writes the accepted edits back into the matching typed dataset row and refreshes the grid and
 * totals. Each method picks the dialog from the row's Wizard flag: Assistent gets the whole
 * dataset and the line id and edits that row in place, while MaterialDocument gets the editing
 * row, whose non-null fields are then copied onto the dataset row. Both paths disable the main
 * window while the dialog is open and re-enable it at the end, whether the dialog was accepted or
 * not. The selected rate and client, and the client's name, are read from the search controls
 * before the dialog opens.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.DAL.Documents;
using TelleZo.Resources.idiomas;

namespace TelleZo.Editors.Documents
{
    /// <summary>
    /// Interaction logic for Documents.xaml
    /// </summary>
    public partial class Documents : Grid
    {
        /// <summary>
        /// Edits the delivery-note line held in _editingRowAlbara; _gestorAlbara and its
        /// FilaAlbaran header must already be loaded, because both branches look the line up by
        /// Id_AlbaranVendaLinia and use the result without a null check.
        /// </summary>
        private void EditLineAlbara()
        {

            // A null Wizard column counts as false, so lines with no flag go to the
            // MaterialDocument branch.
            if (!_editingRowAlbara.IsWizardNull() && _editingRowAlbara.Wizard)
            {
                // The rate and client stay null when nothing is selected in the search controls,
                // and the dialog receives null for them.
                int? id_tarifa = null;
                long? id_client = null;
                // SelectedItem is unboxed, so it must hold a boxed int for the rate and a boxed
                // long for the client, or the cast throws InvalidCastException.
                if (searchingControlTarifa.SelectedItem != null) id_tarifa = (int)searchingControlTarifa.SelectedItem;
                if (searchingControlClients.SelectedItem != null) id_client = (long)searchingControlClients.SelectedItem;

                // Assistent receives the dataset itself plus the header and line ids rather than a
                // row, so accepted edits land directly in the dataset row that is read back below.
                _asist = new Assistent(_gestorAlbara.DataSet, Document.TipusDocument.AlbaraVenda, _gestorAlbara.FilaAlbaran.Id_AlbaranVenda, _editingRowAlbara.Id_AlbaranVendaLinia, id_tarifa, id_client);

                // The pressupost button is hidden and the continue button's tooltip is set to the
                // localized accept text, so the dialog acts only as a line editor here.
                _asist.BtnPressupost.Visibility = Visibility.Collapsed;
                _asist.BtnContinuar.ToolTip = idiomas.aceptar;

                // The client label shows the raw text of the client search box, which can be empty
                // when no client is chosen.
                string client = string.Empty;
                client = searchingControlClients.txtNoms.Text;
                _asist.LbClient.Text = client;
                _asist.Id_Tarifa = id_tarifa;

                // The main window stays disabled until the end of the method, after the dialog has
                // closed and the results have been applied.
                Application.Current.MainWindow.IsEnabled = false;
                _asist.Owner = Application.Current.MainWindow;
                _asist.ShowInTaskbar = false;
                // ShowDialog blocks until the dialog closes, so everything after it runs with the
                // dialog's final state.
                _asist.ShowDialog();

                // GoodClosed decides whether anything is applied; if the dialog was cancelled, the
                // dataset is not touched here and only disposal and re-enabling follow.
                if (_asist.GoodClosed)
                {
                    ModificarEstat();

                    // The line total is recomputed from the row's own unit price, line discount
                    // and quantity and rounded to two decimals; Math.Round by default rounds a
                    // midpoint to the even digit. Example: 12.50 × (1 − 0.10) × 3 = 33.75.
                    if (!_editingRowAlbara.IsDescompteLiniaNull())
                    {
                        _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).DescompteLinia = _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).DescompteLinia;
                        _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportLinia = Math.Round(_gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportUnitari * (1 - _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).DescompteLinia) * _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Quantitat, 2);
                    }

                    // Redraws the delivery note's drawings before the line list and totals are
                    // refreshed; only the delivery-note path does this.
                    DibuixosAlbara();

                    // The line list is refreshed before the totals, and the dialog's ChangedPrice
                    // value is passed on to the total recalculation.
                    RefreshLiniesAlbara();
                    RefreshTotalAlbara(_asist.ChangedPrice);
                }
                // The dialog is disposed on both outcomes, but the _asist field still refers to
                // the disposed instance afterwards.
                _asist.Dispose();
            }
            else
            {
                // Same rate and client lookup as the wizard branch, with the same unboxing rules.
                int? id_tarifa = null;
                long? id_client = null;
                if (searchingControlTarifa.SelectedItem != null) id_tarifa = (int)searchingControlTarifa.SelectedItem;
                if (searchingControlClients.SelectedItem != null) id_client = (long)searchingControlClients.SelectedItem;

                // MaterialDocument works on _editingRowAlbara itself; its last two flags are both
                // false for delivery notes, whereas the invoice path sets the last one from the
                // accounted checkbox.
                _mat = new MaterialDocument(_editingRowAlbara, Document.TipusDocument.AlbaraVenda, id_tarifa, id_client, false, false);

                // Same modal sequence as the wizard branch: disable the main window, set the
                // owner, hide from the taskbar, block on ShowDialog.
                Application.Current.MainWindow.IsEnabled = false;
                _mat.Owner = Application.Current.MainWindow;
                _mat.ShowInTaskbar = false;
                _mat.ShowDialog();
                // Only an accepted dialog updates the dataset; on cancel, no values are copied.
                if (_mat.GoodClosed)
                {
                    ModificarEstat();

                    // Each non-null column of the edited row is copied onto the dataset row found
                    // by the same id, and a null column leaves the dataset value unchanged. The
                    // row is looked up again on every line, so each copy needs
                    // Id_AlbaranVendaLinia to be present in AlbaransVendaLinies.
                    if (!_editingRowAlbara.IsAltNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Alt = _editingRowAlbara.Alt;
                    if (!_editingRowAlbara.IsAmpleNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Ample = _editingRowAlbara.Ample;
                    if (!_editingRowAlbara.IsDescompteNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Descompte = _editingRowAlbara.Descompte;
                    if (!_editingRowAlbara.IsDescripcioNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Descripcio = _editingRowAlbara.Descripcio;
                    if (!_editingRowAlbara.IsId_ArticleNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Id_Article = _editingRowAlbara.Id_Article;
                    if (!_editingRowAlbara.IsId_ColorNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Id_Color = _editingRowAlbara.Id_Color;
                    if (!_editingRowAlbara.IsId_ProveidorNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Id_Proveidor = _editingRowAlbara.Id_Proveidor;
                    if (!_editingRowAlbara.IsId_SerieNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Id_Serie = _editingRowAlbara.Id_Serie;
                    if (!_editingRowAlbara.IsImagenSourceNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImagenSource = _editingRowAlbara.ImagenSource;
                    if (!_editingRowAlbara.IsImatgeNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Imatge = _editingRowAlbara.Imatge;
                    if (!_editingRowAlbara.IsImportCostOriginalNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportCostOriginal = _editingRowAlbara.ImportCostOriginal;
                    if (!_editingRowAlbara.IsImportDescompteNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportDescompte = _editingRowAlbara.ImportDescompte;
                    if (!_editingRowAlbara.IsImportIvaNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportIva = _editingRowAlbara.ImportIva;
                    if (!_editingRowAlbara.IsImportLiniaNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportLinia = _editingRowAlbara.ImportLinia;
                    if (!_editingRowAlbara.IsImportModelNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportModel = _editingRowAlbara.ImportModel;
                    if (!_editingRowAlbara.IsImportModelOriginalNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportModelOriginal = _editingRowAlbara.ImportModelOriginal;
                    if (!_editingRowAlbara.IsImportUnitariNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportUnitari = _editingRowAlbara.ImportUnitari;
                    if (!_editingRowAlbara.IsImportUnitariOriginalNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportUnitariOriginal = _editingRowAlbara.ImportUnitariOriginal;
                    if (!_editingRowAlbara.IsIvaPercentatgeNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).IvaPercentatge = _editingRowAlbara.IvaPercentatge;
                    if (!_editingRowAlbara.IsPosicioNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Posicio = _editingRowAlbara.Posicio;
                    if (!_editingRowAlbara.IsQuantitatNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Quantitat = _editingRowAlbara.Quantitat;
                    if (!_editingRowAlbara.IsReferenciaArticleNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ReferenciaArticle = _editingRowAlbara.ReferenciaArticle;
                    if (!_editingRowAlbara.IsUbicacioNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Ubicacio = _editingRowAlbara.Ubicacio;
                    if (!_editingRowAlbara.IsWizardNull()) _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Wizard = _editingRowAlbara.Wizard;

                    // DescompteLinia is not part of the copy above; it is handled here together
                    // with the line total.
                    if (!_editingRowAlbara.IsDescompteLiniaNull())
                    {
                        _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).DescompteLinia = _editingRowAlbara.DescompteLinia;
                        // Runs after the copy of ImportLinia, so when a line discount exists this
                        // rounded result replaces the copied total. It is computed from
                        // _editingRowAlbara values, so it needs ImportUnitari and Quantitat to be
                        // non-null there. Example: 20 × (1 − 0.25) × 2 = 30.00.
                        _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportLinia = Math.Round(_editingRowAlbara.ImportUnitari * (1 - _editingRowAlbara.DescompteLinia) * _editingRowAlbara.Quantitat, 2);
                    }

                    DibuixosAlbara();

                    RefreshLiniesAlbara();
                    RefreshTotalAlbara(_mat.ChangedPrice);
                }
                // Disposes the material dialog on both outcomes; _mat keeps referring to it.
                _mat.Dispose();

            }

            // Re-enables the main window and clears the busy indicator after either branch,
            // whether the dialog was accepted or cancelled.
            Application.Current.MainWindow.IsEnabled = true;
            busyIndicator.IsBusy = false;
        }



        /// <summary>
        /// Invoice counterpart of EditLineAlbara, working on _editingRowFactura, _gestorFactura and
        /// FacturesVendaLinies; it follows the same steps but has no drawings step.
        /// </summary>
        private void EditLineFactura()
        {
            // As with delivery notes, a null Wizard column sends the line to the MaterialDocument
            // branch.
            if (!_editingRowFactura.IsWizardNull() && _editingRowFactura.Wizard)
            {
                int? id_tarifa = null;
                long? id_client = null;
                if (searchingControlTarifa.SelectedItem != null) id_tarifa = (int)searchingControlTarifa.SelectedItem;
                if (searchingControlClients.SelectedItem != null) id_client = (long)searchingControlClients.SelectedItem;

                // The wizard edits the FacturesVendaLinies row in place through the dataset, with
                // FilaFactura supplying the invoice header id.
                _asist = new Assistent(_gestorFactura.DataSet, Document.TipusDocument.FacturaVenda, _gestorFactura.FilaFactura.Id_FacturaVenda, _editingRowFactura.Id_FacturaVendaLinia, id_tarifa, id_client);

                _asist.BtnPressupost.Visibility = Visibility.Collapsed;
                _asist.BtnContinuar.ToolTip = idiomas.aceptar;

                string client = string.Empty;
                client = searchingControlClients.txtNoms.Text;
                _asist.LbClient.Text = client;
                _asist.Id_Tarifa = id_tarifa;

                Application.Current.MainWindow.IsEnabled = false;
                _asist.Owner = Application.Current.MainWindow;
                _asist.ShowInTaskbar = false;
                _asist.ShowDialog();


                // On acceptance the state update runs first, then the line total is recomputed and
                // the list and totals are refreshed; on cancel, the dialog is only disposed.
                if (_asist.GoodClosed)
                {
                    ModificarEstat();

                    // Recomputes ImportLinia from the dataset row as unit price × (1 − line
                    // discount) × quantity, rounded to two decimals. Example: 8 × (1 − 0.05) × 10
                    // = 76.00.
                    if (!_editingRowFactura.IsDescompteLiniaNull())
                    {
                        _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).DescompteLinia = _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).DescompteLinia;
                        _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportLinia = Math.Round(_gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportUnitari * (1 - _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).DescompteLinia) * _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Quantitat, 2);
                    }

                    // The invoice path refreshes lines and totals only, with no drawing step, and
                    // passes the dialog's ChangedPrice on to the total recalculation.
                    RefreshLiniesFactura();
                    RefreshTotalFactura(_asist.ChangedPrice);
                }
                _asist.Dispose();
            }
            else
            {
                // Rate and client come from the same search controls as in the wizard branch, and
                // the same unboxing rules apply.
                int? id_tarifa = null;
                long? id_client = null;
                if (searchingControlTarifa.SelectedItem != null) id_tarifa = (int)searchingControlTarifa.SelectedItem;
                if (searchingControlClients.SelectedItem != null) id_client = (long)searchingControlClients.SelectedItem;

                // The last argument is true only when the accounted checkbox is explicitly
                // checked; an unchecked or indeterminate (null) IsChecked gives false.
                _mat = new MaterialDocument(_editingRowFactura, Document.TipusDocument.FacturaVenda, id_tarifa, id_client, false, ChkComptabilitzat.IsChecked == true);

                Application.Current.MainWindow.IsEnabled = false;
                _mat.Owner = Application.Current.MainWindow;
                _mat.ShowInTaskbar = false;
                _mat.ShowDialog();
                // Nothing is written back unless the material dialog reports an accepted close.
                if (_mat.GoodClosed)
                {
                    ModificarEstat();

                    // Copies every non-null column of the edited invoice row onto the dataset row
                    // with the same Id_FacturaVendaLinia; null columns keep the dataset value.
                    // Each line repeats the lookup, so that id must exist in the table.
                    if (!_editingRowFactura.IsAltNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Alt = _editingRowFactura.Alt;
                    if (!_editingRowFactura.IsAmpleNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Ample = _editingRowFactura.Ample;
                    if (!_editingRowFactura.IsDescompteNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Descompte = _editingRowFactura.Descompte;
                    if (!_editingRowFactura.IsDescripcioNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Descripcio = _editingRowFactura.Descripcio;
                    if (!_editingRowFactura.IsId_ArticleNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Id_Article = _editingRowFactura.Id_Article;
                    if (!_editingRowFactura.IsId_ColorNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Id_Color = _editingRowFactura.Id_Color;
                    if (!_editingRowFactura.IsId_ProveidorNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Id_Proveidor = _editingRowFactura.Id_Proveidor;
                    if (!_editingRowFactura.IsId_SerieNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Id_Serie = _editingRowFactura.Id_Serie;
                    if (!_editingRowFactura.IsImagenSourceNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImagenSource = _editingRowFactura.ImagenSource;
                    if (!_editingRowFactura.IsImatgeNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Imatge = _editingRowFactura.Imatge;
                    if (!_editingRowFactura.IsImportCostOriginalNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportCostOriginal = _editingRowFactura.ImportCostOriginal;
                    if (!_editingRowFactura.IsImportDescompteNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportDescompte = _editingRowFactura.ImportDescompte;
                    if (!_editingRowFactura.IsImportIvaNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportIva = _editingRowFactura.ImportIva;
                    if (!_editingRowFactura.IsImportLiniaNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportLinia = _editingRowFactura.ImportLinia;
                    if (!_editingRowFactura.IsImportModelNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportModel = _editingRowFactura.ImportModel;
                    if (!_editingRowFactura.IsImportModelOriginalNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportModelOriginal = _editingRowFactura.ImportModelOriginal;
                    if (!_editingRowFactura.IsImportUnitariNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportUnitari = _editingRowFactura.ImportUnitari;
                    if (!_editingRowFactura.IsImportUnitariOriginalNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportUnitariOriginal = _editingRowFactura.ImportUnitariOriginal;
                    if (!_editingRowFactura.IsIvaPercentatgeNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).IvaPercentatge = _editingRowFactura.IvaPercentatge;
                    if (!_editingRowFactura.IsPosicioNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Posicio = _editingRowFactura.Posicio;
                    if (!_editingRowFactura.IsQuantitatNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Quantitat = _editingRowFactura.Quantitat;
                    if (!_editingRowFactura.IsReferenciaArticleNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ReferenciaArticle = _editingRowFactura.ReferenciaArticle;
                    if (!_editingRowFactura.IsUbicacioNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Ubicacio = _editingRowFactura.Ubicacio;
                    if (!_editingRowFactura.IsWizardNull()) _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Wizard = _editingRowFactura.Wizard;

                    // DescompteLinia is applied here, after the copy block, together with the line
                    // total it affects.
                    if (!_editingRowFactura.IsDescompteLiniaNull())
                    {
                        _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).DescompteLinia = _editingRowFactura.DescompteLinia;
                        // Replaces any copied ImportLinia with a total derived from the edited
                        // row's unit price, line discount and quantity, rounded to two decimals.
                        // Example: 15 × (1 − 0.20) × 4 = 48.00.
                        _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportLinia = Math.Round(_editingRowFactura.ImportUnitari * (1 - _editingRowFactura.DescompteLinia) * _editingRowFactura.Quantitat, 2);
                    }

                    RefreshLiniesFactura();
                    RefreshTotalFactura(_mat.ChangedPrice);
                }
                // Disposes the material dialog on both outcomes; the _mat field still holds it
                // afterwards.
                _mat.Dispose();
            }

            // The main window is re-enabled and the busy indicator cleared whichever branch ran
            // and whatever the dialog result.
            Application.Current.MainWindow.IsEnabled = true;
            busyIndicator.IsBusy = false;
        }

    }

}
