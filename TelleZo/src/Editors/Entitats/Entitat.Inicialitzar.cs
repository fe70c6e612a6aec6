/*
 * Sets up the Entitat editor for one of four roles: client, commercial, supplier or bank. Each
 * role's Inicialitzar method either creates a new record (Id -1) or fills an existing one through
 * that role's gestor, then records the result in _loaded. On success it loads the form and then
 * binds the controls; on failure it detaches the Loaded and Unloaded handlers and shows a message.
 * The data-context methods show the stored-document count on BtNumDocument and choose the address
 * row kept in _filaDireccio. They then point each control's DataContext at the entity row, the
 * role row or that address row.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.StoredFiles;
using Telerik.Windows.Controls;
using StoredFile = Sys.CoreGestor.BLL.StoredFiles.StoredFile;

namespace TelleZo.Editors.Entitats
{
    /// <summary>
    ///     Interaction logic for Entitat.xaml
    /// </summary>
    public partial class Entitat
    {
        /// <summary>
        /// Sets the Owner of each of the eight client search controls to the application's main
        /// window, read from Application.Current at the moment this runs.
        /// </summary>
        void InicialitzarSearching()
        {
            searchingControlComercial1Client.Owner = Application.Current.MainWindow;
            searchingControlComercial2Client.Owner = Application.Current.MainWindow;
            searchingControlIdiomaClient.Owner = Application.Current.MainWindow;
            searchingControlIvaClient.Owner = Application.Current.MainWindow;
            searchingControlPagamentClient.Owner = Application.Current.MainWindow;
            searchingControlPublicitatClient.Owner = Application.Current.MainWindow;
            searchingControlTarifaClient.Owner = Application.Current.MainWindow;
            searchingControlTipusClient.Owner = Application.Current.MainWindow;
        }

        #region Funcionament General

        /// <summary>
        ///     Inicialitza l'editor.
        /// </summary>
        /// <param name="Id">Id del client.</param>
        /// <param name="Id_Entitat">Id de l'entitat.</param>
        private void InicialitzarClient(Int64 Id, Int64 Id_Entitat)
        {
            // _id_Entitat is stored before any branch, so it holds the passed entity id even when
            // the client fails to load.
            _id_Entitat = Id_Entitat;
            // An Id of -1 means a new client. With a positive Id_Entitat the client is built on
            // that existing entity; with 0 or a negative value both client and entity are created.
            // The gestor's boolean result becomes _loaded directly.
            if (Id == -1)
            {
                if (Id_Entitat > 0)
                    _loaded = _gestorClients.CreateFromEntitat(Id_Entitat);
                else
                    _loaded = _gestorClients.CreateNewClientAndEntitat();
            }
            else
            {
                // An existing client's code is locked so it cannot be edited; new clients keep it
                // editable.
                TxtCodiClient.IsEnabled = false;
                _gestorClients.fillClient(Id);
                // fillClient's success is read from the gestor's Loaded flag rather than a return
                // value. A failure shows this specific message and then the general one further
                // down.
                if (!_gestorClients.Loaded)
                {
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_entitat_14);
                    _loaded = false;
                }
                else
                {
                    _loaded = true;
                }
            }

            // CarregarClient runs before InicialitzarDataContextClient, which reads FilaClient and
            // FilaEntitat from the gestor to bind the controls.
            if (_loaded)
            {
                CarregarClient();

                InicialitzarDataContextClient();
            }
            else
            {
                // On failure both lifecycle handlers are detached so they do not run for this
                // editor, and no control gets a DataContext.
                Unloaded -= Entitat_Unloaded;
                Loaded -= Entitat_Loaded;
                MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_entitat_15);
            }
        }

        /// <summary>
        ///     Inicialitza l'editor.
        /// </summary>
        /// <param name="Id">Id del Comercial.</param>
        /// <param name="Id_Entitat">Id de l'entitat.</param>
        private void InicialitzarComercial(Int64 Id, Int64 Id_Entitat)
        {
            _id_Entitat = Id_Entitat;
            // Same flow as InicialitzarClient, except that no field is locked when an existing
            // commercial is loaded.
            if (Id == -1)
            {
                if (Id_Entitat > 0)
                    _loaded = _gestorComercials.CreateFromEntitat(Id_Entitat);
                else
                    _loaded = _gestorComercials.CreateNewComercialAndEntitat();
            }
            else
            {
                _gestorComercials.fillComercial(Id);
                if (!_gestorComercials.Loaded)
                {
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_entitat_16);
                    _loaded = false;
                }
                else
                {
                    _loaded = true;
                }
            }

            if (_loaded)
            {
                CarregarComercial();

                InicialitzarDataContextComercial();
            }
            else
            {
                Unloaded -= Entitat_Unloaded;
                Loaded -= Entitat_Loaded;
                MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_entitat_17);
            }
        }

        /// <summary>
        ///     Inicialitza l'editor.
        /// </summary>
        /// <param name="Id">Id del Proveidor.</param>
        /// <param name="Id_Entitat">Id de l'entitat.</param>
        private void InicialitzarProveidor(Int64 Id, Int64 Id_Entitat)
        {
            _id_Entitat = Id_Entitat;
            if (Id == -1)
            {
                if (Id_Entitat > 0)
                    _loaded = _gestorProveidors.CreateFromEntitat(Id_Entitat);
                else
                    _loaded = _gestorProveidors.CreateNewProveidorAndEntitat();
            }
            else
            {
                // The supplier number is locked only when an existing supplier is loaded, not for
                // a new one.
                TxtNumeroProveidor.IsEnabled = false;
                _gestorProveidors.fillProveidor(Id);
                if (!_gestorProveidors.Loaded)
                {
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_entitat_18);
                    _loaded = false;
                }
                else
                {
                    _loaded = true;
                }
            }

            if (_loaded)
            {
                CarregarProveidor();

                InicialitzarDataContextProveidor();
            }
            else
            {
                Unloaded -= Entitat_Unloaded;
                Loaded -= Entitat_Loaded;
                MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_entitat_19);
            }
        }

        /// <summary>
        ///     Inicialitza l'editor.
        /// </summary>
        /// <param name="Id">Id del Banc.</param>
        /// <param name="Id_Entitat">Id de l'entitat.</param>
        private void InicialitzarBanc(Int64 Id, Int64 Id_Entitat)
        {
            _id_Entitat = Id_Entitat;
            if (Id == -1)
            {
                if (Id_Entitat > 0)
                    _loaded = _gestorBancs.CreateFromEntitat(Id_Entitat);
                else
                    _loaded = _gestorBancs.CreateNewBancAndEntitat();
            }
            else
            {
                // The bank id is cast to Int32 for fillBanc, while the other roles pass their
                // Int64 id unchanged.
                _gestorBancs.fillBanc((Int32) Id);
                if (!_gestorBancs.Loaded)
                {
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_entitat_20);
                    _loaded = false;
                }
                else
                {
                    _loaded = true;
                }
            }

            if (_loaded)
            {
                CarregarBanc();

                InicialitzarDataContextBanc();
            }
            else
            {
                Unloaded -= Entitat_Unloaded;
                Loaded -= Entitat_Loaded;
                MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_entitat_21);
            }
        }

        private void InicialitzarRadGridGrupColors()
        {
        }

        #endregion Funcionament General

        #region Assignacio DataContext

        /// <summary>
        ///     Inicialitza el DataContext de l'editor.
        /// </summary>
        private void InicialitzarDataContextClient()
        {
            // Only the count of stored files is kept; the StoredFile object is disposed at the end
            // of the block. With 3 files the button reads "(3)", and with none its text is left
            // unchanged.
            using (StoredFile files = new StoredFile())
            {
                files.fillStoredFiles(_gestorClients.FilaClient.Id_Client, StoredFile.eTipoObjeto.CLIENT);
                if (files.Count > 0) BtNumDocument.Text = "(" + files.Count.ToString() + ")";
            }

            // Carrega de la direccio que esta marcada com per defecte o la primera si no n'hi ha cap.
            if (_gestorClients.FilaEntitat != null)
            {
                // Picks the first address marked PerDefecte, falling back to the first address if
                // none is marked. For example, with addresses A, B and C where B and C are
                // default, B is chosen; with none marked, A is chosen.
                if (_gestorClients.FilaEntitat.GetEntitatDireccioRows().Length > 0)
                    _filaDireccio =
                        _gestorClients.FilaEntitat.GetEntitatDireccioRows()
                            .Where(direccion => direccion.PerDefecte)
                            .ToArray()
                            .FirstOrDefault() ?? _gestorClients.FilaEntitat.GetEntitatDireccioRows().First();
                else
                {
                    // With no address, one is added through the gestor, read back from the
                    // entity's child rows and marked as default. First() throws
                    // InvalidOperationException if no child row appears after the call.
                    _gestorClients.AddNewEntitatDireccio(_gestorClients.FilaEntitat.Id_Entitat);
                    _filaDireccio =
                        _gestorClients.FilaEntitat.GetEntitatDireccioRows().Select(direccion => direccion).ToArray().First();
                    _filaDireccio.PerDefecte = true;
                }
            }


            // With EnforceConstraints off, the bound rows can be edited without the DataSet
            // checking keys and relations on every change. Checking resumes only when it is set
            // back to true.
            _gestorClients.DataSet.EnforceConstraints = false;

            #region Entitat

            // Identity fields bind to the entity row, while the block below binds to the client
            // row itself.
            TxtDNIClient.DataContext = _gestorClients.FilaEntitat;
            TxtNomFiscalClient.DataContext = _gestorClients.FilaEntitat;
            TxtNomComercialClient.DataContext = _gestorClients.FilaEntitat;
            TxtWWWClient.DataContext = _gestorClients.FilaEntitat;
            TxtObservacionsClient.DataContext = _gestorClients.FilaEntitat;
            ImatgeClient.DataContext = _gestorClients.FilaEntitat;

            #endregion Entitat

            #region Client

            TxtCodiClient.DataContext = _gestorClients.FilaClient;
            TxtNumClient.DataContext = _gestorClients.FilaClient;
            TxtDataClient.DataContext = _gestorClients.FilaClient;
            TxtDescompte1Client.DataContext = _gestorClients.FilaClient;
            TxtDescompte2Client.DataContext = _gestorClients.FilaClient;
            TxtDescompte3Client.DataContext = _gestorClients.FilaClient;
            TxtDescomptePPClient.DataContext = _gestorClients.FilaClient;
            TxtRetencio2Client.DataContext = _gestorClients.FilaClient;
            TxtTexteDocumentsClient.DataContext = _gestorClients.FilaClient;
            ChkBloquejatClient.DataContext = _gestorClients.FilaClient;
            TxtDataBloqueigClient.DataContext = _gestorClients.FilaClient;
            // The block-date field is enabled from the checkbox's IsChecked value at this moment,
            // and a null IsChecked counts as unchecked.
            TxtDataBloqueigClient.IsEnabled = ChkBloquejatClient.IsChecked == true;
            TxtMotiuBloqueigClient.DataContext = _gestorClients.FilaClient;
            TxtComptabilitatClient.DataContext = _gestorClients.FilaClient;
            TxtRetencioClient.DataContext = _gestorClients.FilaClient;
            TxtAnticipoClient.DataContext = _gestorClients.FilaClient;
            TxtRiscClient.DataContext = _gestorClients.FilaClient;

            #endregion Client

            #region DireccioClient

            // Address fields are bound only when _filaDireccio is set. If FilaEntitat was null
            // above, the field keeps whatever value it held before this call.
            if (_filaDireccio != null)
            {
                TxtDireccioClient.DataContext = _filaDireccio;
                TxtCPClient.DataContext = _filaDireccio;
                TxtPoblacioClient.DataContext = _filaDireccio;
                TxtProvinciaClient.DataContext = _filaDireccio;
                TxtMailClient.DataContext = _filaDireccio;
                TxtTelefonClient.DataContext = _filaDireccio;
                TxtMobilClient.DataContext = _filaDireccio;
                TxtFaxClient.DataContext = _filaDireccio;
                TxtMailClient.DataContext = _filaDireccio;
            }

            #endregion DireccioClient

            #region Document

            // Document columns and footers are set up last, after every control has its
            // DataContext.
            InitializeColumnsDocument();

            #endregion Document

            InicialitzarFooters();
        }

        /// <summary>
        /// Fills CmbColors with only the colours linked to the supplier's colour groups. When there
        /// are no link rows, the colour list is not loaded and the combo's source is left as it
        /// was.
        /// </summary>
        private void EmplenarComboColors()
        {
            using (color colors = new color())
            {
                if (_gestorProveidors.DataSet.RelacioGrupColorProveidorColor.Rows.Count > 0)
                {
                    colors.fillAllColor();

                    // Deleted rows are dropped from both tables, because reading Id_Color from a
                    // row in the Deleted state throws.
                    DSColors.ColorsRow[] rows1 = colors.DataSet.Colors.Cast<DSColors.ColorsRow>().Where(rowColor => rowColor.RowState != DataRowState.Deleted)
                            .ToArray();
                    DSEntitats.RelacioGrupColorProveidorColorRow[] rows2 = _gestorProveidors.DataSet.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                            .Where(rowProveidorColor => rowProveidorColor.RowState != DataRowState.Deleted)
                            .ToArray();

                    // An inner join on Id_Color keeps the colour row for each matching link. For
                    // example, colours 1, 2 and 3 with links to 2 and 3 give colours 2 and 3;
                    // colour 1, which has no link, is left out.
                    DSColors.ColorsRow[] resultat = rows1.Join(rows2, k1 => k1.Id_Color, k2 => k2.Id_Color, (rowColor, rowProveidorColor) => rowColor).ToArray();

                    using (DSColors colors1 = new DSColors())
                    {
                        // Merge copies the joined rows into a fresh DSColors. Its Colors table
                        // becomes the combo source, displayed by Nom and valued by Id_Color.
                        colors1.Merge(resultat);
                        CmbColors.ItemsSource = colors1.Colors;
                        CmbColors.DisplayMemberPath = "Nom";
                        CmbColors.SelectedValuePath = "Id_Color";
                    }
                }
            }
        }

        /// <summary>
        ///     Inicialitza el DataContext de l'editor.
        /// </summary>
        private void InicialitzarDataContextProveidor()
        {
            // For a supplier the colour combo is filled first, from the gestor's relation table
            // loaded with that supplier.
            EmplenarComboColors();

            using (StoredFile files = new StoredFile())
            {
                // Stored files are counted under the PROVEIDOR object type, using the supplier's
                // id.
                files.fillStoredFiles(_gestorProveidors.FilaProveidor.Id_Proveidor, StoredFile.eTipoObjeto.PROVEIDOR);
                if (files.Count > 0) BtNumDocument.Text = "(" + files.Count.ToString() + ")";
            }

            // Carrega de la direccio que esta marcada com per defecte o la primera si no n'hi ha cap.
            if (_gestorProveidors.FilaEntitat != null)
            {
                // Unlike the client version, the default address is used only when exactly one row
                // is marked PerDefecte; with none or several, the first address is used. For
                // example, A, B and C with B and C marked default gives A, while only C marked
                // gives C.
                if (_gestorProveidors.FilaEntitat.GetEntitatDireccioRows().Length > 0)
                    _filaDireccio =
                        _gestorProveidors.FilaEntitat.GetEntitatDireccioRows()
                            .Where(direccion => direccion.PerDefecte)
                            .ToArray().Count() == 1
                            ? _gestorProveidors.FilaEntitat.GetEntitatDireccioRows()
                                .Where(direccion => direccion.PerDefecte)
                                .First()
                            : _gestorProveidors.FilaEntitat.GetEntitatDireccioRows()
                                .Select(direccion => direccion)
                                .First();
                else
                {
                    // As for clients: a missing address is added, taken as the first child row and
                    // marked as default.
                    _gestorProveidors.AddNewEntitatDireccio(_gestorProveidors.FilaEntitat.Id_Entitat);
                    _filaDireccio =
                        _gestorProveidors.FilaEntitat.GetEntitatDireccioRows().Select(direccion => direccion).First();
                    _filaDireccio.PerDefecte = true;
                }
            }

            #region Entitat

            // The entity row supplies identity, web, notes and image for the supplier fields.
            TxtDNIProveidor.DataContext = _gestorProveidors.FilaEntitat;
            TxtNomFiscalProveidor.DataContext = _gestorProveidors.FilaEntitat;
            TxtNomComercialProveidor.DataContext = _gestorProveidors.FilaEntitat;
            TxtWWWProveidor.DataContext = _gestorProveidors.FilaEntitat;
            TxtObservacionsProveidor.DataContext = _gestorProveidors.FilaEntitat;
            ImatgeProveidor.DataContext = _gestorProveidors.FilaEntitat;

            #endregion Entitat

            #region Proveidor

            TxtNumProveidor.DataContext = _gestorProveidors.FilaProveidor;
            TxtDataProveidor.DataContext = _gestorProveidors.FilaProveidor;
            TxtComptabilitatProveidor.DataContext = _gestorProveidors.FilaProveidor;
            TxtDescompte1Proveidor.DataContext = _gestorProveidors.FilaProveidor;
            TxtDescompte2Proveidor.DataContext = _gestorProveidors.FilaProveidor;
            TxtDescompte3Proveidor.DataContext = _gestorProveidors.FilaProveidor;
            TxtDescomptePPProveidor.DataContext = _gestorProveidors.FilaProveidor;
            TxtNumeroProveidor.DataContext = _gestorProveidors.FilaProveidor;
            // TxtNumeroClient binds to the supplier row, next to TxtNumeroProveidor.
            TxtNumeroClient.DataContext = _gestorProveidors.FilaProveidor;
            TxtRecarrec.DataContext = _gestorProveidors.FilaProveidor;

            #endregion Proveidor

            #region DireccioProveidor

            // Supplier address fields bind only when an address row has been chosen or created
            // above.
            if (_filaDireccio != null)
            {
                TxtCPProveidor.DataContext = _filaDireccio;
                TxtDireccioProveidor.DataContext = _filaDireccio;
                TxtFaxProveidor.DataContext = _filaDireccio;
                TxtMailProveidor.DataContext = _filaDireccio;
                TxtMobilProveidor.DataContext = _filaDireccio;
                TxtPoblacioProveidor.DataContext = _filaDireccio;
                TxtProvinciaProveidor.DataContext = _filaDireccio;
                TxtTelefonProveidor.DataContext = _filaDireccio;
            }

            #endregion DireccioProveidor

            InicialitzarRadGridGrupColors();
        }

        /// <summary>
        ///     Inicialitza el DataContext de l'editor.
        /// </summary>
        private void InicialitzarDataContextComercial()
        {
            using (StoredFile files = new StoredFile())
            {
                // Stored files are counted under the COMERCIAL object type, using the commercial's
                // id.
                files.fillStoredFiles(_gestorComercials.FilaComercial.Id_Comercial, StoredFile.eTipoObjeto.COMERCIAL);
                if (files.Count > 0) BtNumDocument.Text = "(" + files.Count.ToString() + ")";
            }

            // Carrega de la direccio que esta marcada com per defecte o la primera si no n'hi ha cap.
            if (_gestorComercials.FilaEntitat != null)
            {
                // Same rule as for suppliers: the PerDefecte address only when exactly one is
                // marked, otherwise the first address.
                if (_gestorComercials.FilaEntitat.GetEntitatDireccioRows().Length > 0)
                    _filaDireccio =
                        _gestorComercials.FilaEntitat.GetEntitatDireccioRows()
                            .Where(direccion => direccion.PerDefecte)
                            .ToArray()
                            .Count() == 1
                            ? _gestorComercials.FilaEntitat.GetEntitatDireccioRows()
                                .Where(direccion => direccion.PerDefecte)
                                .First()
                            : _gestorComercials.FilaEntitat.GetEntitatDireccioRows()
                                .Select(direccion => direccion)
                                .First();
                else
                {
                    // A commercial without addresses gets a new one, which is then marked as
                    // default.
                    _gestorComercials.AddNewEntitatDireccio(_gestorComercials.FilaEntitat.Id_Entitat);
                    _filaDireccio =
                        _gestorComercials.FilaEntitat.GetEntitatDireccioRows().Select(direccion => direccion).First();
                    _filaDireccio.PerDefecte = true;
                }
            }

            #region Entitat

            // For commercials the name and registration-date fields bind to the entity row. Unlike
            // the client setup, this method neither changes EnforceConstraints nor initialises
            // footers.
            TxtDNIComercial.DataContext = _gestorComercials.FilaEntitat;
            TxtDataAltaComercial.DataContext = _gestorComercials.FilaEntitat;
            TxtNom.DataContext = _gestorComercials.FilaEntitat;
            TxtWWWComercial.DataContext = _gestorComercials.FilaEntitat;
            ImatgeComercial.DataContext = _gestorComercials.FilaEntitat;

            #endregion Entitat

            #region Comercial

            TxtNumComercial.DataContext = _gestorComercials.FilaComercial;
            // The commissions-table combo takes the commercial row as its DataContext, like the
            // number field.
            CmbTaulaComissions.DataContext = _gestorComercials.FilaComercial;


            #endregion Comercial

            #region DireccioComercial

            // Commercial address fields bind to the same _filaDireccio field that the other roles
            // use.
            if (_filaDireccio != null)
            {
                TxtCPComercial.DataContext = _filaDireccio;
                TxtDireccioComercial.DataContext = _filaDireccio;
                TxtFaxComercial.DataContext = _filaDireccio;
                TxtMailComercial.DataContext = _filaDireccio;
                TxtMobilComercial.DataContext = _filaDireccio;
                TxtPoblacioComercial.DataContext = _filaDireccio;
                TxtProvinciaComercial.DataContext = _filaDireccio;
                TxtTelefonComercial.DataContext = _filaDireccio;
            }

            #endregion DireccioComercial
        }

        #endregion Assignacio DataContext
    }
}
