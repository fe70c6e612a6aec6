/*
 * Adds two behaviours to the Entitat editor grid. The first opens the receipts dialog for the
 * sales invoice in _idDocument, modal over the main window. When the dialog is confirmed with
 * changes, it works out the invoice's payment state from the live payment rows linked to this
 * document's receipts, saves, and refreshes the client's documents. A cancelled dialog rolls back
 * receipt edits instead. The second builds the nested colour table of the provider colour-group
 * grid by joining the provider's group-colour relation rows to the full colour catalogue.
 */
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.BLL.Entitats;
using Sys.CoreGestor.Common.Utility;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Entitats;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace TelleZo.Editors.Entitats
{
    /// <summary>
    /// Interaction logic for Entitat.xaml
    /// </summary>
    public partial class Entitat : Grid
    {
        private void ViewRebuts()
        {
            // Queued on the dispatcher at Normal priority, so the work runs later on the UI
            // thread. The finally block below clears busyIndicator and re-enables the main window
            // whatever the outcome.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                FacturaVenda gestorFactura = new FacturaVenda();
                gestorFactura.fillDocument(this._idDocument);
                // The dialog gets this same gestorFactura. Its Rebuts and RebutsPagaments tables
                // are read, or rolled back, once the dialog closes.
                Documents.Rebuts rebuts = new Documents.Rebuts(gestorFactura);
                // The main window stays disabled while the dialog is open. It is re-enabled in
                // finally even if showing or saving throws.
                Application.Current.MainWindow.IsEnabled = false;
                try
                {
                rebuts.Owner = Application.Current.MainWindow;
                rebuts.ShowInTaskbar = false;
                rebuts.ShowDialog();

                // State is recomputed and saved only when the dialog is confirmed and reports
                // changes. A confirmed dialog without changes does nothing.
                if (rebuts.FormResult)
                {
                    if (rebuts.HasChanges)
                    {
                        // Ens comprovem si aquest document te rebuts
                        int recompteRegistrePagament = gestorFactura.DataSet.RebutsPagaments.Cast<DSDocuments.RebutsPagamentsRow>().Where(rowPagament => rowPagament.RowState != DataRowState.Deleted).Count();

                        // With no live payment rows, or with no live receipts further down, the
                        // state falls back to Cap.
                        if (recompteRegistrePagament > 0)
                        {
                            // Obtenim un registre del rebut. 
                            DSDocuments.RebutsPagamentsRow[] rebutsPagament = gestorFactura.DataSet.RebutsPagaments.Cast<DSDocuments.RebutsPagamentsRow>().Where(rowPagament => rowPagament.RowState != DataRowState.Deleted).ToArray();
                            DSDocuments.RebutsRow[] rowRebuts = gestorFactura.DataSet.Rebuts.Cast<DSDocuments.RebutsRow>().Where(rowRebut => rowRebut.RowState != DataRowState.Deleted).ToArray();

                            if (rebutsPagament.Length != 0 && rowRebuts.Length != 0)
                            {
                                // Joins payments to receipts on Id_Rebut and keeps only receipts
                                // of this document, then sums Import. Payments whose receipt is
                                // missing or belongs to another document drop out. Example:
                                // payments of 40 and 60 on this document's receipts give 100.
                                decimal totalPagat = rebutsPagament.Join(
                                     rowRebuts,
                                     rowPagament => rowPagament.Id_Rebut,
                                     rowRebut => rowRebut.Id_Rebut,
                                     (rowPagament, rowRebut) => new { rowPagament, rowRebut }
                                     ).Where(a => a.rowPagament.RowState != DataRowState.Deleted && a.rowRebut.RowState != DataRowState.Deleted && a.rowRebut.Id_Document == gestorFactura.FilaDocument.Id_Document).Select(a => a.rowPagament).Sum(pagament => pagament.Import);

                                // Against a document Import of 100, a total of 100 gives Pagada,
                                // and 40 gives ParcialmentPagada. Because the test is exact
                                // equality, 120 also gives ParcialmentPagada. A negative total
                                // matches no branch and leaves EstatFactura as it was.
                                if (totalPagat > 0)
                                {
                                    if (totalPagat == gestorFactura.FilaDocument.Import)
                                    {
                                        gestorFactura.FilaFactura.EstatFactura = (int)Constant.EnumAccions.EstatFactura.Pagada;
                                    }
                                    else
                                    {
                                        gestorFactura.FilaFactura.EstatFactura = (int)Constant.EnumAccions.EstatFactura.ParcialmentPagada;
                                    }

                                }
                                else if (totalPagat == 0)
                                {
                                    gestorFactura.FilaFactura.EstatFactura = (int)Constant.EnumAccions.EstatFactura.Cap;
                                }
                            }
                            else
                            {
                                gestorFactura.FilaFactura.EstatFactura = (int)Constant.EnumAccions.EstatFactura.Cap;
                            }
                        }
                        else
                        {
                            gestorFactura.FilaFactura.EstatFactura = (int)Constant.EnumAccions.EstatFactura.Cap;
                        }

                        // Saves the state together with the dataset, then reloads the client's
                        // document list so the new state shows.
                        gestorFactura.Save();
                        RefreshDocumentsClient();
                    }
                }
                else
                {
                    // Restores both receipt tables to their last accepted state, so edits made in
                    // a cancelled dialog are dropped and nothing is saved.
                    gestorFactura.DataSet.Rebuts.RejectChanges();
                    gestorFactura.DataSet.RebutsPagaments.RejectChanges();
                }

                rebuts = null;
                }
                finally
                {
                    Application.Current.MainWindow.IsEnabled = true;
                    busyIndicator.IsBusy = false;
                }
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }


        #region Aplicar Politiques
        /// <summary>
        /// Child colour rows are matched to their parent group row by equal
        /// Id_ProveidorsGrupsColors. The colour catalogue is loaded before its rows are read.
        /// </summary>
        private void CrearRelacioGrupColors()
        {

            var relation = new TableRelation();
            relation.FieldNames.Add(new FieldDescriptorNamePair("Id_ProveidorsGrupsColors", "Id_ProveidorsGrupsColors"));
            _gestorColores.fillAllColor();

            DSEntitats.RelacioGrupColorProveidorColorRow[] rowGrupsColorProveidores = _gestorProveidors.DataSet.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Where(rgpc => rgpc.RowState != DataRowState.Deleted).ToArray();
            DSColors.ColorsRow[] rowColors = _gestorColores.DataSet.Colors.Cast<DSColors.ColorsRow>().Where(rowColor => rowColor.RowState != DataRowState.Deleted).ToArray();

            // Relation rows whose Id_Color has no live catalogue colour are left out. A null
            // description or RGB becomes an empty string.
            List<Color> colors = rowGrupsColorProveidores.Join(
                                    rowColors,
                                    rgpcp => rgpcp.Id_Color,
                                    rowColor => rowColor.Id_Color,
                                    (rgpc, rowColor) => new Color(rgpc.Id_ProveidorsGrupsColors, rgpc.Id_Color, rgpc.PerDefecte, rowColor.Nom, !rowColor.IsDescripcioNull() ? rowColor.Descripcio : "", !rowColor.IsRGBNull() ? rowColor.RGB : "")).ToList();


            GridViewTableDefinition definitionColors = new GridViewTableDefinition()
            {
                DataSource = colors,
                Relation = relation,
            };

            // Clearing first means repeated calls replace the child definition rather than
            // stacking several.
            RadGridGrupColors.TableDefinition.ChildTableDefinitions.Clear();
            RadGridGrupColors.TableDefinition.ChildTableDefinitions.Add(definitionColors);

        }
        #endregion
    }
}
