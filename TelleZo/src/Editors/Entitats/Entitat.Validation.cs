/*
 * Handles validation and the save and delete buttons of the entity editor, which works with one of
 * four kinds (client, supplier, sales agent, bank), chosen by `_tipusentitat`. Uniqueness checks
 * create a short-lived business object and look up the typed code or NIF. Form checks push each
 * bound text box to its source and read the binding's error state. The colour-group check inspects
 * the in-memory supplier dataset. When validation passes, the buttons store the operation name in
 * the shared `_arguments` field, show `busyIndicator` and start the shared `_backgroundWorker`,
 * but only if it is idle. The file also builds the columns of the nested colour-group grid and
 * loads the bank image.
 */
using TelleZo.Resources.idiomas;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Proveidors;
using Sys.CoreGestor.BLL.Comercials;
using Sys.CoreGestor.BLL.Bancs;
using Sys.CoreGestor.DAL.Entitats;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using Telerik.Windows.Controls;
using System.Windows.Data;
using System.Data;

namespace TelleZo.Editors.Entitats
{
    /// <summary>
    /// Interaction logic for Entitats
    /// </summary>
    public partial class Entitat : Grid
    {
        /// <summary>
        /// Builds the columns of a nested colour-group grid by hand when its data starts loading.
        /// Every binding uses an indexer path such as "[Nom]", so each row item is looked up by
        /// column name rather than by property.
        /// </summary>
        private void RadGridGrupColors_DataLoading(object sender, GridViewDataLoadingEventArgs e)
        {
            var gridView = (GridViewDataControl)sender;

            // A null ParentRow means the top-level grid raised the event, and it is left
            // untouched; only child grids opened under a parent row are reconfigured.
            if (gridView.ParentRow != null)
            {
                // Child rows are read-only here, and with autogeneration off only the six columns
                // added below appear; with it on, the data fields would also produce their own
                // columns next to these.
                gridView.IsReadOnly = true;
                gridView.ShowGroupPanel = false;
                gridView.AutoGenerateColumns = false;

                // Id_ProveidorsGrupsColors
                var IdGroupProveidorColor = new GridViewDataColumn();
                var C_idGroupProveidorColor = new TextBlock() { TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center, Text = "Id_ProveidorsGrupsColors" };
                IdGroupProveidorColor.Header = C_idGroupProveidorColor;
                IdGroupProveidorColor.UniqueName = "Id_ProveidorsGrupsColors";
                IdGroupProveidorColor.Width = 50;
                IdGroupProveidorColor.DataMemberBinding = new System.Windows.Data.Binding("[Id_ProveidorsGrupsColors]");
                // The key column is bound but hidden and excluded from filtering, so the key value
                // travels with the row without being shown.
                IdGroupProveidorColor.IsVisible = false;
                IdGroupProveidorColor.IsFilterable = false;
                gridView.Columns.Add(IdGroupProveidorColor);

                // Id_Color
                var IdColorId = new GridViewDataColumn();
                var C_IdColorId = new TextBlock() { TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center, Text = "Id_Color" };
                IdColorId.Header = C_IdColorId;
                IdColorId.UniqueName = "Id_Color";
                IdColorId.Width = 50;
                IdColorId.DataMemberBinding = new System.Windows.Data.Binding("[Id_Color]");
                // The colour key is handled the same way as the group key: bound, hidden and not
                // filterable.
                IdColorId.IsVisible = false;
                IdColorId.IsFilterable = false;
                gridView.Columns.Add(IdColorId);

                // PerDefecte
                var PerDefecteCheck = new GridViewCheckBoxColumn();
                // Visible headers take their text from the localised resource class, unlike the
                // two hidden key columns, which use literal field names.
                var C_PerDefecteCheck = new TextBlock() { TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center, Text = idiomas.Entidad_Column_PorDefecto };
                PerDefecteCheck.Header = C_PerDefecteCheck;
                PerDefecteCheck.UniqueName = "PerDefecte";
                PerDefecteCheck.Width = 65;
                PerDefecteCheck.DataMemberBinding = new System.Windows.Data.Binding("[PerDefecte]");
                PerDefecteCheck.IsVisible = true;
                PerDefecteCheck.IsFilterable = true;
                gridView.Columns.Add(PerDefecteCheck);

                // Nom
                var NomGrupColor = new GridViewDataColumn();
                var C_NomGrupCOlor = new TextBlock() { TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center, Text = idiomas.Entidad_Column_Nombre };
                NomGrupColor.Header = C_NomGrupCOlor;
                NomGrupColor.UniqueName = "Nom";
                NomGrupColor.Width = 150;
                NomGrupColor.DataMemberBinding = new System.Windows.Data.Binding("[Nom]");
                NomGrupColor.IsVisible = true;
                NomGrupColor.IsFilterable = true;
                gridView.Columns.Add(NomGrupColor);

                // Descripcio
                var Descripcio = new GridViewDataColumn();
                var C_Descripcio = new TextBlock() { TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center, Text = idiomas.Entidad_Column_Descripcion };
                Descripcio.Header = C_Descripcio;
                Descripcio.UniqueName = "Descripcio";
                Descripcio.Width = 250;
                Descripcio.DataMemberBinding = new System.Windows.Data.Binding("[Descripcio]");
                Descripcio.IsVisible = true;
                Descripcio.IsFilterable = true;
                gridView.Columns.Add(Descripcio);

                // Color
                var C_RGB2 = new GridViewDataColumn();
                var C_Header_C_RGB2 = new TextBlock() { TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center, Text = idiomas.Entidad_Column_RGB };
                C_RGB2.Header = C_Header_C_RGB2;
                // The unique name is "RGB2" while the binding path is "[RGB]"; any lookup of this
                // column by name must use "RGB2".
                C_RGB2.UniqueName = "RGB2";
                C_RGB2.Width = 80;
                C_RGB2.DataMemberBinding = new System.Windows.Data.Binding("[RGB]");
                C_RGB2.IsVisible = true;
                C_RGB2.IsFilterable = true;
                // Each cell in this column is painted with its own RGB value by binding Background
                // to the same field. WPF has to convert the stored value to a Brush; if the
                // conversion fails, the cell keeps its default background.
                var style = new Style(typeof(GridViewCell));
                style.Setters.Add(new Setter(Control.BackgroundProperty, new System.Windows.Data.Binding("[RGB]")));
                C_RGB2.CellStyle = style;
                gridView.Columns.Add(C_RGB2);

                // Ajuste del texto en columnas
                var headers = gridView.ChildrenOfType<GridViewHeaderCell>();
                for (int i = 0; i < headers.Count; i++)
                {
                    headers[i].Column.TextWrapping = TextWrapping.Wrap;
                }
            }
        }

        /// <summary>
        /// Shows the bank's stored image, converted from bytes by `Functions.Bytes2Image`, when the
        /// Imatge column is not null. Otherwise it loads the default person icon from a relative
        /// path.
        /// </summary>
        private void CarregarBanc()
        {
            if (!_gestorBancs.FilaEntitat.IsImatgeNull()) ImatgeBanc.Source = TelleZo.Functions.Bytes2Image(_gestorBancs.FilaEntitat.Imatge);
            else ImatgeBanc.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(".\\Icons\\Clients\\Person.png", UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// Returns true when no client already uses the typed code. A throwaway Client is filled by
        /// that code, and Loaded staying false means nothing matched. For example, typing "125"
        /// while client 125 exists sets Loaded, so the result is false.
        /// </summary>
        private bool IsValidCodiClient()
        {
            bool IsValid = false;
            // The using block disposes the lookup object straight away, so the check keeps no
            // state and does not touch `_gestorClients`.
            using (Client gestor = new Client())
            {
                gestor.fillClientByCodi(TxtCodiClient.Text);
                IsValid = !gestor.Loaded;
            }

            return IsValid;
        }

        /// <summary>
        /// Same lookup pattern, keyed on the client NIF text: true means no client with that NIF
        /// was loaded.
        /// </summary>
        private bool IsValidNIFClient()
        {
            bool IsValid = false;
            using (Client gestor = new Client())
            {
                gestor.fillClientByNIF(TxtDNIClient.Text);
                IsValid = !gestor.Loaded;
            }

            return IsValid;
        }

        /// <summary>
        /// Returns true when no supplier is loaded for the code in `TxtNumeroProveidor`, the same
        /// field the supplier save branch defaults to "1".
        /// </summary>
        private bool IsValidCodiProveidor()
        {
            bool IsValid = false;
            using (Proveidor gestor = new Proveidor())
            {
                gestor.fillProveidorByCodi(TxtNumeroProveidor.Text);
                IsValid = !gestor.Loaded;
            }

            return IsValid;
        }

        /// <summary>
        /// True when no supplier exists with the NIF typed in `TxtDNIProveidor`.
        /// </summary>
        private bool IsValidNifProveidor()
        {
            bool IsValid = false;
            using (Proveidor gestor = new Proveidor())
            {
                gestor.fillProveidorByNIF(TxtDNIProveidor.Text);
                IsValid = !gestor.Loaded;
            }

            return IsValid;
        }

        /// <summary>
        /// True when no sales agent is found with the NIF from `TxtDNIComercial`.
        /// </summary>
        private bool IsValidNIFComercial()
        {
            bool IsValid = false;
            using (Comercial gestor = new Comercial())
            {
                gestor.fillComercialByNIF(TxtDNIComercial.Text);
                IsValid = !gestor.Loaded;
            }

            return IsValid;
        }

        /// <summary>
        /// True when no bank is found with the NIF from `TxtDNIBanc`.
        /// </summary>
        private bool IsValidNIFBanc()
        {
            bool IsValid = false;
            using (Banc gestor = new Banc())
            {
                gestor.fillBancByNIF(TxtDNIBanc.Text);
                IsValid = !gestor.Loaded;
            }

            return IsValid;
        }

        /// <summary>
        /// Checks the client form. UpdateSource forces each binding to write and validate now, even
        /// if the box never lost focus, so HasError reflects the current text; reading HasError
        /// first would report the previous state. The tariff, tax and payment selectors must each
        /// hold a selection.
        /// </summary>
        private bool IsValidClient()
        {
            bool IsValid = true;

            TxtNomFiscalClient.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            // Plain assignment replaces the initial true; every later step is ANDed, so one
            // failure keeps the result false.
            IsValid = !TxtNomFiscalClient.GetBindingExpression(TextBox.TextProperty).HasError;
            TxtNumeroClient.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            IsValid = IsValid && !TxtNumeroClient.GetBindingExpression(TextBox.TextProperty).HasError;

            // The three selector checks match the message boxes shown by the save branch when this
            // method fails.
            IsValid = IsValid && searchingControlTarifaClient.SelectedItem != null;
            IsValid = IsValid && searchingControlIvaClient.SelectedItem != null;
            IsValid = IsValid && searchingControlPagamentClient.SelectedItem != null;

            return IsValid;
        }

        /// <summary>
        /// Runs the same update-then-HasError sequence over six supplier text boxes, then requires
        /// a tariff and a tax selection. Every box is still updated after an earlier one fails, so
        /// all of them show their error state.
        /// </summary>
        private bool IsValidProveidor()
        {
            bool IsValid = true;

            TxtNomFiscalProveidor.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            IsValid = !TxtNomFiscalProveidor.GetBindingExpression(TextBox.TextProperty).HasError;
            TxtNumeroProveidor.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            IsValid = IsValid && !TxtNumeroProveidor.GetBindingExpression(TextBox.TextProperty).HasError;
            TxtDNIProveidor.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            IsValid = IsValid && !TxtDNIProveidor.GetBindingExpression(TextBox.TextProperty).HasError;
            TxtDireccioProveidor.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            IsValid = IsValid && !TxtDireccioProveidor.GetBindingExpression(TextBox.TextProperty).HasError;
            TxtCPProveidor.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            IsValid = IsValid && !TxtCPProveidor.GetBindingExpression(TextBox.TextProperty).HasError;
            TxtPoblacioProveidor.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            IsValid = IsValid && !TxtPoblacioProveidor.GetBindingExpression(TextBox.TextProperty).HasError;

            IsValid = IsValid && searchingControlTarifaProveidor.SelectedItem != null;
            IsValid = IsValid && searchingControlIvaProveidor.SelectedItem != null;

            return IsValid;
        }

        /// <summary>
        /// Valid only when each group that is not deleted has at least one relation row that is not
        /// deleted. Example: groups 1 and 2 with relations only for group 1 leaves one orphan, so
        /// num is 1 and the result is false. With no groups, num is 0 and the check passes.
        /// </summary>
        private bool IsValidGrupColors()
        {
            //Comprovem el dataset en memòria, no el que hi ha a la BD
            List<long> llistaColors = _gestorProveidors.DataSet.RelacioGrupColorProveidorColor.Where(rowColor => rowColor.RowState != DataRowState.Deleted).Select(rowColor => rowColor.Id_ProveidorsGrupsColors).ToList();
            // Deleted rows are filtered out before reading their columns, because ADO.NET throws
            // when a column of a deleted DataRow is read through the current version.
            int num = _gestorProveidors.DataSet.ProveidorsGrupsColors.Where(rowGrup => rowGrup.RowState != DataRowState.Deleted && !llistaColors.Contains(rowGrup.Id_ProveidorsGrupsColors)).ToArray().Count();

            return num == 0;
        }

        /// <summary>
        /// The bank form is valid when the name binding reports no error after being pushed to its
        /// source.
        /// </summary>
        private bool IsValidBanc()
        {
            bool IsValid = true;

            TxtNomBanc.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            IsValid = !TxtNomBanc.GetBindingExpression(TextBox.TextProperty).HasError;

            return IsValid;
        }

        /// <summary>
        /// Checks that the sales agent name binding has no error and that a real agent type is
        /// selected.
        /// </summary>
        private bool IsValidComercial()
        {
            bool IsValid = true;

            TxtNom.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            IsValid = !TxtNom.GetBindingExpression(TextBox.TextProperty).HasError;

            // The sales agent type must be a real selection; null (a new agent) or -1 stands for no
            // type chosen.
            IsValid = IsValid && searchingControlTipusComercial.SelectedItem != null && (int)searchingControlTipusComercial.SelectedItem != -1;

            return IsValid;
        }

        #region "Events tabControl"
        /// <summary>
        /// Save button. It validates according to the current entity kind and, on success, starts
        /// the background worker with "Saving". Failures show message boxes here, except failed
        /// text bindings, which only show through the binding's own error display.
        /// </summary>
        private void BtAfegir_Click(object sender, RoutedEventArgs e)
        {
            switch (_tipusentitat)
            {
                case (int)FunctionsMimezo.TipusEntitat.Client:
                    if (TxtCodiClient.Text.Length == 0) TxtCodiClient.Text = "1"; //Fix inicial pels elements que no funcionen amb strings buits
                    // For an existing record (Id > 0), the uniqueness check is skipped, since the
                    // record's own code would be found and reported as taken. Only new records
                    // must use a free code before the form itself is checked.
                    if (Id > 0 || IsValidCodiClient())
                      if (IsValidClient())
                        {
                            // If the worker is still running, the click does nothing and shows no
                            // message, so two operations never run at once.
                            if (!_backgroundWorker.IsBusy)
                            {
                                // The operation name goes into the shared field before
                                // RunWorkerAsync, so it is already set when the worker starts.
                                _arguments = "Saving";
                                busyIndicator.BusyContent = idiomas.guardando_cliente + " " + _gestorClients.FilaEntitat.NomFiscal + "...";
                                busyIndicator.IsBusy = true;
                                _backgroundWorker.RunWorkerAsync();
                            }
                        }
                        else
                        {
                            // Each missing selector gets its own message box, so a form missing
                            // all three shows three dialogs in a row.
                            if (searchingControlTarifaClient.SelectedItem == null) MessageBox.Show(idiomas.mb_la_tarifa_es_un_elemento_obligatorio, idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            if (searchingControlIvaClient.SelectedItem == null) MessageBox.Show(idiomas.mb_el_impuesto_es_un_elemento_obligatorio, idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            if (searchingControlPagamentClient.SelectedItem == null) MessageBox.Show(idiomas.mb_entitat_26, idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    else
                    {
                        // Reached when a new client's code is already in use; the message includes
                        // the fiscal name typed in the form.
                        MessageBox.Show(idiomas.mb_entitat_27 + "\r\n" + idiomas.mb_entitat_28 + TxtNomFiscalClient.Text + ".", idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        TxtNumClient.Focus();
                    }
                    break;
                case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                    if (TxtNumeroProveidor.Text.Length == 0) TxtNumeroProveidor.Text = "1"; //Fix inicial pels elements que no funcionen amb strings buits
                    // Supplier checks run in order: free code (new records only), then every
                    // colour group has a colour, then the form fields. Only the first failure is
                    // reported.
                    if (Id > 0 || IsValidCodiProveidor())
                    {
                        bool validGrupsColors = IsValidGrupColors();
                        if (validGrupsColors)
                        {
                            if (IsValidProveidor())
                            {
                                if (!_backgroundWorker.IsBusy)
                                {
                                    _arguments = "Saving";
                                    busyIndicator.BusyContent = idiomas.guardando_proveedor + " " + _gestorProveidors.FilaEntitat.NomFiscal + "...";
                                    busyIndicator.IsBusy = true;
                                    _backgroundWorker.RunWorkerAsync();
                                }
                            }
                            else
                            {
                                // Only missing selectors raise a message here; a failed text
                                // binding shows nothing more.
                                if (searchingControlTarifaProveidor.SelectedItem == null) MessageBox.Show(idiomas.mb_la_tarifa_es_un_elemento_obligatorio, idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                if (searchingControlIvaProveidor.SelectedItem == null) MessageBox.Show(idiomas.mb_el_impuesto_es_un_elemento_obligatorio, idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            }
                        }
                        else MessageBox.Show(idiomas.mb_los_grupos_de_colores_deben_tener_algun_color_asociado, idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    else
                    {
                        MessageBox.Show(idiomas.mb_entitat_29 + "\r\n" + idiomas.mb_entitat_30 + TxtNomFiscalProveidor.Text + ".", idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        TxtNomFiscalProveidor.Focus();
                    }
                    break;
                case (int)FunctionsMimezo.TipusEntitat.Comercial:
                    // Sales agents have no uniqueness check; only the name and type are validated
                    // before saving.
                    if (IsValidComercial())
                    {
                        if (!_backgroundWorker.IsBusy)
                        {
                            _arguments = "Saving";
                            busyIndicator.BusyContent = idiomas.guardando_comercial + " " + _gestorComercials.FilaEntitat.NomFiscal + "...";
                            busyIndicator.IsBusy = true;
                            _backgroundWorker.RunWorkerAsync();
                        }
                    }
                    else
                    {
                        // The condition repeats the type test from `IsValidComercial`, so a
                        // failure caused only by the name shows no message.
                        if (searchingControlTipusComercial.SelectedItem == null || (int)searchingControlTipusComercial.SelectedItem == -1) MessageBox.Show(idiomas.mb_entitat_31, idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    break;
                case (int)FunctionsMimezo.TipusEntitat.Banc:
                    // Banks are validated only on their name, and any failure shows the generic
                    // message about form errors.
                    if (IsValidBanc())
                    {
                        if (!_backgroundWorker.IsBusy)
                        {
                            _arguments = "Saving";
                            busyIndicator.BusyContent = idiomas.guardando_banco + " " + _gestorBancs.FilaEntitat.NomFiscal + "...";
                            busyIndicator.IsBusy = true;
                            _backgroundWorker.RunWorkerAsync();
                        }
                    }
                    else MessageBox.Show(idiomas.mb_hay_errores_que_debe_de_corregir_en_el_formulario, idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    break;
            }
            // Both grids are rebound after every click, whatever branch ran. RunWorkerAsync
            // returns at once, so this happens before the background save finishes.
            RadGridDireccions.Rebind();
            RadGridBancs.Rebind();
        }

        /// <summary>
        /// Delete button. After a Yes/No confirmation naming the record, it starts the worker with
        /// "Deleting" and closes the editor's document. Answering No, or the worker being busy,
        /// leaves everything unchanged.
        /// </summary>
        private void BtEliminar_Click(object sender, RoutedEventArgs e)
        {
            switch (_tipusentitat)
            {
                case (int)FunctionsMimezo.TipusEntitat.Client:
                    if (MessageBox.Show(idiomas.mb_entitat_32 + _gestorClients.FilaEntitat.NomFiscal + "?" + "\r\n" + idiomas.mb_el_proceso_no_se_puede_revertir, idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == System.Windows.MessageBoxResult.Yes)
                    {
                        if (!_backgroundWorker.IsBusy)
                        {
                            _arguments = "Deleting";
                            busyIndicator.BusyContent = idiomas.eliminando_cliente + " " + _gestorClients.FilaEntitat.NomFiscal + "...";
                            busyIndicator.IsBusy = true;
                            _backgroundWorker.RunWorkerAsync();

                            // The document is closed right after the worker starts, not when
                            // deletion ends. Its name is the kind prefix plus `_id`, for example
                            // "Client" + 42 gives "Client42", in the "Clients" group.
                            Functions.TancarDocument(RadPaneGroup, "Client" + _id, "Clients");
                        }
                    }
                    break;
                case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                    if (MessageBox.Show(idiomas.mb_entitat_33 + _gestorProveidors.FilaEntitat.NomFiscal + "?" + "\r\n" + idiomas.mb_el_proceso_no_se_puede_revertir, idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == System.Windows.MessageBoxResult.Yes)
                    {
                        if (!_backgroundWorker.IsBusy)
                        {
                            _arguments = "Deleting";
                            busyIndicator.BusyContent = idiomas.eliminando_proveedor2 + " " + _gestorProveidors.FilaEntitat.NomFiscal + "...";
                            busyIndicator.IsBusy = true;
                            _backgroundWorker.RunWorkerAsync();
                            // Supplier documents are closed using the "Proveidor" prefix and the
                            // "Proveidors" group.
                            Functions.TancarDocument(RadPaneGroup, "Proveidor" + _id, "Proveidors");
                        }
                    }
                    break;
                case (int)FunctionsMimezo.TipusEntitat.Comercial:
                    if (MessageBox.Show(idiomas.mb_entitat_34 + _gestorComercials.FilaEntitat.NomFiscal + "?" + "\r\n" + idiomas.mb_el_proceso_no_se_puede_revertir, idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == System.Windows.MessageBoxResult.Yes)
                    {
                        if (!_backgroundWorker.IsBusy)
                        {
                            _arguments = "Deleting";
                            busyIndicator.BusyContent = idiomas.eliminando_comercial + " " + _gestorComercials.FilaEntitat.NomFiscal + "...";
                            busyIndicator.IsBusy = true;
                            _backgroundWorker.RunWorkerAsync();
                            // Sales agent documents are closed using the "Comercial" prefix and
                            // the "Comercials" group.
                            Functions.TancarDocument(RadPaneGroup, "Comercial" + _id, "Comercials");
                        }
                    }
                    break;
                case (int)FunctionsMimezo.TipusEntitat.Banc:
                    if (MessageBox.Show(idiomas.mb_entitat_35 + _gestorBancs.FilaEntitat.NomFiscal + "?" + "\r\n" + idiomas.mb_el_proceso_no_se_puede_revertir, idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == System.Windows.MessageBoxResult.Yes)
                    {
                        if (!_backgroundWorker.IsBusy)
                        {
                            _arguments = "Deleting";
                            busyIndicator.BusyContent = idiomas.eliminando_banco + " " + _gestorBancs.FilaEntitat.NomFiscal + "...";
                            busyIndicator.IsBusy = true;
                            _backgroundWorker.RunWorkerAsync();
                            // Bank documents are closed using the "Banc" prefix and the "Bancs"
                            // group, again without waiting for the worker.
                            Functions.TancarDocument(RadPaneGroup, "Banc" + _id, "Bancs");
                        }
                    }
                    break;
            }
        }
        #endregion
    }
}
