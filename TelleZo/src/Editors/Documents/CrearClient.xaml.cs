/*
 * Window code-behind for creating or editing a client together with its entity and a default
 * address. The constructor loads the client through the Client manager: it fetches an existing
 * client by id, or creates a new client and entity when the id is -1. It then binds the text
 * controls and the lookup searching controls to the entity, client and address rows. For a new
 * client, the Client-type numbering row is loaded and formatted into a proposed code. Accepting
 * validates the form and saves on a BackgroundWorker; on success it advances the numbering counter
 * for new clients, keeps the saved id and closes, and GoodClosed reports the outcome.
 */
using System;
using System.Linq;
using Telerik.Windows.Controls;
using System.Windows.Media.Imaging;
//CORE GESTOR
using Sys.CoreGestor;
using Sys.CoreGestor.BLL.Entitats;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Comercials;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.FormesPagaments;
using Sys.CoreGestor.BLL.Idiomes;
using Sys.CoreGestor.BLL.Numeracions;
using Sys.CoreGestor.BLL.Publicitat;
using Sys.CoreGestor.BLL.Tarifes;
using Sys.CoreGestor.BLL.TipusClients;
using Sys.CoreGestor.BLL.TipusIva;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.Numeracions;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Controls;
using Sys.CoreControls;



namespace TelleZo.Editors.Documents
{
    using Idioma = global::Sys.CoreGestor.BLL.Idiomes.Idioma;
    using Publicitat = global::Sys.CoreGestor.BLL.Publicitat.Publicitat;
    using TipusIva = global::Sys.CoreGestor.BLL.TipusIva.TipusIva;
	public partial class CrearClient: Window, IDisposable
	{
		public RadPaneGroup RadPaneGroup;

		/// <summary>
		/// Shared outcome flag behind GoodClosed, written by loading, saving and Cancel.
		/// </summary>
		private bool _loaded = false;

		/// <summary>
		/// Entity to build a new client from; it stays -1 here, so InicialitzarClient takes the
		/// create-new-client-and-entity path.
		/// </summary>
		private long _id_Entitat = -1;
		/// <summary>
		/// -1 means a new client. CarregarClient, BtAcceptar_Click and the save completion all
		/// branch on this value.
		/// </summary>
		private long _id = -1;

		/// <summary>
		/// Set only at the end of CrearClient_Loaded. Until then the change handlers ignore the
		/// events that the initial binding and value assignments raise.
		/// </summary>
		private bool _carregat = false;
		/// <summary>
		/// Names the job for the BackgroundWorker; both worker handlers act only when it is
		/// "Saving".
		/// </summary>
		private string _arguments;
		private BackgroundWorker _backgroundWorker = new BackgroundWorker();
		/// <summary>
		/// Written on the worker thread by DoWork and read in RunWorkerCompleted, which runs after
		/// DoWork has finished.
		/// </summary>
		private bool _saved = false;
		
		private Client _gestorClients = new Client();
		/// <summary>
		/// Holds the Client-type numbering row loaded by CarregarClient, which the save completion
		/// increments and saves.
		/// </summary>
		private Numeracio _gestorNumeracions = new Numeracio();

		
		/// <summary>
		/// Address row bound to the address controls, chosen or created in
		/// InicialitzarDataContextClient.
		/// </summary>
		private Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatDireccioRow _filaDireccio = null;

		#region Properties

		/// <summary>
		/// Backed by _loaded. It is true after a successful load, false on a failed load or Cancel,
		/// and equal to the save result after Accept, so a caller can read it once the window has
		/// closed.
		/// </summary>
		public bool GoodClosed
		{
			get
			{
				return _loaded;
			}
			set
			{
				_loaded = value;
			}

		}
		
		/// <summary>
		/// Holds the constructor id until a save succeeds; after that it holds the Id_Client of the
		/// saved row, which for a new client replaces -1.
		/// </summary>
		public long Id_Client {
			get { return _id; }
			
		}

		#endregion

		public CrearClient(long Id)
		{
			InitializeComponent();

			// In the designer, stop before any data access so the window can render without a
			// database.
			if (SysUtils.IsDesignerTime())
				return;

			_backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
			_backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);

			this.Loaded += new RoutedEventHandler(CrearClient_Loaded);

			// The id is stored before loading because CarregarClient reads _id to decide whether
			// to propose a new code.
			_id = Id;

			// Owners are set before loading; CarregarClient sets them again for each lookup it
			// fills.
			InicialitzarSearching();

            InicialitzarClient(_id, _id_Entitat);
		}

		/// <summary>
		/// Runs on the worker thread, so it touches only the data managers and no controls.
		/// </summary>
		void _backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			if (_arguments == "Saving")
				_saved = _gestorClients.Save();
		}

		/// <summary>
		/// Runs after DoWork, so it can show messages, close the window and reset the busy
		/// indicator.
		/// </summary>
		void _backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			if (_arguments == "Saving")
			{

				if (_saved)
				{

					// A new client consumed the proposed code, so the numbering counter is
					// advanced. The counter is expected to end in digits, because the match is
					// parsed as a number.
					if (_id < 0)
					{
						long i = 1;

						// Captures up to Length trailing digits of the counter. Example: "00041"
						// has length 5, so the match is "00041", which parses to 41 and then
						// becomes 42.
						System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(@"([0-9]{0,"+_gestorNumeracions.FilaNumeracio.Numeracio.Length.ToString()+"})$");

						i = Int64.Parse(rgx.Match(_gestorNumeracions.FilaNumeracio.Numeracio).Value) + 1;

						string numero = string.Empty;

						// Left-pads with zeros back to the original length. For 42 and length 5,
						// three zeros give "00042". When the number gains a digit, as with "999"
						// becoming 1000, no zeros are added and the value grows to "1000".
						while (numero.Length < _gestorNumeracions.FilaNumeracio.Numeracio.Length - i.ToString().Length )
							numero = numero + "0";

						_gestorNumeracions.FilaNumeracio.Numeracio = numero + i.ToString();

						_gestorNumeracions.Save();
					}
					// The saved row now carries its real key; Id_Client exposes it to the caller.
					_id = _gestorClients.FilaClient.Id_Client;
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_crearclient_1, TelleZo.Resources.idiomas.idiomas.mb_informacion, MessageBoxButton.OK, MessageBoxImage.Information);
				}
				else
					MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_crearclient_2, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Warning);

				// The window closes only on success; on failure it stays open with the data intact
				// for correction.
				_loaded = _saved;
				if (_saved)
					this.Close();
			}

			// Runs for any job, so the indicator set in BtAcceptar_Click is always cleared.
			busyIndicator.IsBusy = false;
		}

		private void CrearClient_Loaded(object sender, RoutedEventArgs e)
		{
			// The payment days are copied into the numeric controls by hand before _carregat is
			// set, so the ValueChanged handlers do not write these same values back.
			TxtDiaPago1Client.Value = (double)_gestorClients.FilaClient.DiaPago1;
			TxtDiaPago2Client.Value = (double)_gestorClients.FilaClient.DiaPago2;
			TxtDiaPago3Client.Value = (double)_gestorClients.FilaClient.DiaPago3;
			_carregat = true;
		}
		

		#region Methods
		private void InicialitzarSearching()
		{
			searchingControlComercial1Client.Owner = this;
			searchingControlComercial2Client.Owner = this;
			searchingControlIdiomaClient.Owner = this;
			searchingControlIvaClient.Owner = this;
			searchingControlPagamentClient.Owner = this;
			searchingControlPublicitatClient.Owner = this;
			searchingControlTarifaClient.Owner = this;
			searchingControlTipusClient.Owner = this;
		}

        /// <summary>
        /// Sets _loaded to the result of creating or fetching the client, and binds the controls
        /// only when that succeeded. Otherwise it shows a message and leaves the controls unbound.
        /// </summary>
        private void InicialitzarClient(long Id, long Id_Entitat)
        {
            _id_Entitat = Id_Entitat;
            

            if (Id == -1)
			{
                if (Id_Entitat > 0)
                {
                    _loaded = _gestorClients.CreateFromEntitat(Id_Entitat);
                }
                else
                {
                    _loaded = _gestorClients.CreateNewClientAndEntitat();
                }
			}
			else
			{
				// Existing client: success is read from the manager's Loaded flag after the fill.
				_gestorClients.fillClient(Id);
				if (!_gestorClients.Loaded)
				{
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_crearclient_3);
					_loaded = false;
				}
				else
				{
					_loaded = true;
				}
			}

			if (_loaded)
			{
                CarregarClient();
                InicialitzarDataContextClient();
            }
			else
			{
                MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_crearclient_4);
            }
        } //InicialitzarClient

        /// <summary>
        /// Chooses an address row first, then sets the DataContext of each control to the entity
        /// row, the client row or the address row.
        /// </summary>
        private void InicialitzarDataContextClient()
        {
           
            //Dades ENTITAT
            if (_gestorClients.FilaEntitat != null)
            {
                if (_gestorClients.FilaEntitat.GetEntitatDireccioRows().Length > 0)
                {
                    // The address flagged PerDefecte; when rows exist but none of them is the
                    // default, the first one.
                    _filaDireccio = _gestorClients.FilaEntitat.GetEntitatDireccioRows().Where(direccion => direccion.PerDefecte).FirstOrDefault() ?? _gestorClients.FilaEntitat.GetEntitatDireccioRows().First();
                }
                else
                {
                    // An entity with no address gets a new one. It is taken as the only row and
                    // flagged as the default.
                    _gestorClients.AddNewEntitatDireccio(_gestorClients.FilaEntitat.Id_Entitat);
                    _filaDireccio = _gestorClients.FilaEntitat.GetEntitatDireccioRows().Select(direccion => direccion).First();
                    _filaDireccio.PerDefecte = true;
                }
            }
            // Turns off ADO.NET constraint checking for the whole client DataSet while its rows
            // are edited through the bindings.
            _gestorClients.DataSet.EnforceConstraints = false;
            TxtDNIClient.DataContext = _gestorClients.FilaEntitat;
            TxtNomFiscalClient.DataContext = _gestorClients.FilaEntitat;
            TxtNomComercialClient.DataContext = _gestorClients.FilaEntitat;
			
            TxtWWWClient.DataContext = _gestorClients.FilaEntitat;
            TxtObservacionsClient.DataContext = _gestorClients.FilaEntitat;
			ImatgeClient.DataContext = _gestorClients.FilaEntitat;
			
            //Client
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
            // The block date can be edited only while the blocked checkbox is checked;
            // ChkBloquejatClient_Click keeps this in step.
            TxtDataBloqueigClient.IsEnabled = ChkBloquejatClient.IsChecked == true ? true : false;
            TxtMotiuBloqueigClient.DataContext = _gestorClients.FilaClient;
            TxtDiaPago1Client.DataContext = _gestorClients.FilaClient;
            TxtDiaPago2Client.DataContext = _gestorClients.FilaClient;
            TxtDiaPago3Client.DataContext = _gestorClients.FilaClient;
            TxtComptabilitatClient.DataContext = _gestorClients.FilaClient;
            TxtRetencioClient.DataContext = _gestorClients.FilaClient;
            TxtAnticipoClient.DataContext = _gestorClients.FilaClient;
            TxtRiscClient.DataContext = _gestorClients.FilaClient;

			

			//si existeix la direcció la mostrem als controls
			if (_filaDireccio != null)
			{
				// Address controls are bound only when an address row was chosen, which requires
				// an entity row.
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
        }

		/// <summary>
		/// Proposes a code for a new client. Each lookup then gets the same setup order: fill the
		/// data, set Owner, set RowBinding to the client row and BrowseDataSet, then call
		/// ReBinding. The date and image are set last.
		/// </summary>
		private void CarregarClient()
		{

			if (_id == -1)
			{				
				// Only new clients get a proposed code; existing clients keep theirs.
				_gestorNumeracions.fillAllNumeracions();
				if (_gestorNumeracions.Loaded)
				{
                    if (_gestorNumeracions.DataSet.Numeracions.Where(t => t.RowState != System.Data.DataRowState.Deleted).Count() > 0)
                    {
                        // Takes the non-deleted numbering rows whose document type is Client; the
                        // first one is loaded into FilaNumeracio and is later advanced on save.
                        DSNumeracions.NumeracionsRow[] Rows = _gestorNumeracions.DataSet.Numeracions.Cast<DSNumeracions.NumeracionsRow>().Where(rownum => rownum.RowState != System.Data.DataRowState.Deleted && rownum.TipusDocument == (int)Numeracio.TipusNumeracio.Client).ToArray<DSNumeracions.NumeracionsRow>();
					    if (Rows.Length > 0)
						    _gestorNumeracions.fillNumeracio(Rows[0].Id_Numeracio);
					    if (_gestorNumeracions.Loaded)
					    {
						    // The code is Lletres, then Numeros, then the counter, with null parts
						    // left out. Example: "C", null and "00041" give "C00041".
						    string Numeracio = !_gestorNumeracions.FilaNumeracio.IsLletresNull() ? _gestorNumeracions.FilaNumeracio.Lletres : string.Empty;
						    Numeracio = !_gestorNumeracions.FilaNumeracio.IsNumerosNull() ? Numeracio + _gestorNumeracions.FilaNumeracio.Numeros : Numeracio;
						    Numeracio = Numeracio + _gestorNumeracions.FilaNumeracio.Numeracio;
						    // The proposed code is assigned only when the current CodiClient is
						    // not null.
						    if (_gestorClients.FilaClient.CodiClient != null) _gestorClients.FilaClient.CodiClient = Numeracio;
					    }			
				    }
                }
			}

			using (Tarifa gestorTarifes = new Tarifa())
			{
				gestorTarifes.fillAllTarifes();
				if (gestorTarifes.Loaded)
				{
                    if (gestorTarifes.DataSet.Tarifes.Where(t => t.RowState != System.Data.DataRowState.Deleted).Count() > 0)
					{
                        // Only non-deleted tariffs that are not Cost are offered. They are merged
                        // into a fresh DSTarifes so the browse list holds just those rows.
                        Sys.CoreGestor.DAL.Tarifes.DSTarifes.TarifesRow[] rowTarifas = gestorTarifes.DataSet.Tarifes.Cast<Sys.CoreGestor.DAL.Tarifes.DSTarifes.TarifesRow>().Where(rowtarifa => rowtarifa.RowState != System.Data.DataRowState.Deleted && !rowtarifa.Cost).ToArray();
						Sys.CoreGestor.DAL.Tarifes.DSTarifes DSTarifes = new Sys.CoreGestor.DAL.Tarifes.DSTarifes();
						DSTarifes.Merge(rowTarifas);
						searchingControlTarifaClient.Owner = this;
						searchingControlTarifaClient.RowBinding = _gestorClients.FilaClient;
                        searchingControlTarifaClient.BrowseDataSet = DSTarifes;
						searchingControlTarifaClient.ReBinding();
					}

				}
			}

			using (FormaPagament gestorFormesPagaments = new FormaPagament())
			{
				gestorFormesPagaments.fillAllFormesPagaments();
				if (gestorFormesPagaments.Loaded)
				{
					searchingControlPagamentClient.Owner = this;
					searchingControlPagamentClient.RowBinding = _gestorClients.FilaClient;
					searchingControlPagamentClient.BrowseDataSet = gestorFormesPagaments.DataSet;
					searchingControlPagamentClient.ReBinding();
				}
			}

			using (Comercial gestorComercials = new Comercial())
			{
				gestorComercials.fillAllComercials();
				if (gestorComercials.Loaded)
				{
					searchingControlComercial1Client.Owner = this;
					searchingControlComercial1Client.RowBinding = _gestorClients.FilaClient;
					searchingControlComercial1Client.BrowseDataSet = gestorComercials.DataSet;
					searchingControlComercial1Client.ReBinding();

					searchingControlComercial2Client.Owner = this;
					searchingControlComercial2Client.RowBinding = _gestorClients.FilaClient;
					searchingControlComercial2Client.BrowseDataSet = gestorComercials.DataSet;
					searchingControlComercial2Client.ReBinding();
				}
			}


			using (TipusClient gestorTipusClient = new TipusClient())
			{
				gestorTipusClient.fillAllTipusClient();
				if (gestorTipusClient.Loaded)
				{
					searchingControlTipusClient.Owner = this;
					searchingControlTipusClient.RowBinding = _gestorClients.FilaClient;
					searchingControlTipusClient.BrowseDataSet = gestorTipusClient.DataSet;
					searchingControlTipusClient.ReBinding();
				}
			}

			using (TipusIva gestorIva = new TipusIva())
			{
				gestorIva.fillAllTipusIva();
				if (gestorIva.Loaded)
				{
					searchingControlIvaClient.Owner = this;
					searchingControlIvaClient.RowBinding = _gestorClients.FilaClient;
					searchingControlIvaClient.BrowseDataSet = gestorIva.DataSet;
					searchingControlIvaClient.ReBinding();
				}
			}

			using (Publicitat gestorPublicitat = new Publicitat())
			{
				gestorPublicitat.fillAllPublicitat();
				if (gestorPublicitat.Loaded)
				{
					searchingControlPublicitatClient.Owner = this;
					searchingControlPublicitatClient.RowBinding = _gestorClients.FilaClient;
					searchingControlPublicitatClient.BrowseDataSet = gestorPublicitat.DataSet;
					searchingControlPublicitatClient.ReBinding();
				}
			}

			using (Idioma gestorIdiomes = new Idioma())
			{
				gestorIdiomes.fillAllIdiomes();
				if (gestorIdiomes.Loaded)
				{
					searchingControlIdiomaClient.Owner = this;
					searchingControlIdiomaClient.RowBinding = _gestorClients.FilaClient;
					searchingControlIdiomaClient.BrowseDataSet = gestorIdiomes.DataSet;
					searchingControlIdiomaClient.ReBinding();
				}
			}

			// A new client's registration date defaults to today.
			if (_id < 1)
			{
				TxtDataClient.SelectedDate = DateTime.Today;
			}
			// Shows the stored entity image bytes, or a default person icon when the image is
			// null.
			if (!_gestorClients.FilaEntitat.IsImatgeNull())
			{
				ImatgeClient.Source = Functions.Bytes2Image(_gestorClients.FilaEntitat.Imatge);
			}
			else
            {
				ImatgeClient.Source = new BitmapImage(new Uri(@".\Icons\Clients\Person.png", UriKind.RelativeOrAbsolute));
			}
		}
		#endregion

		#region Eventes

		private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.DragMove();
		}

		/// <summary>
		/// An existing client (_id &gt; 0) skips the code check. A new client's code must not match
		/// any existing client. The client must then pass IsValidClient, and the save starts only
		/// if the worker is idle.
		/// </summary>
		private void BtAcceptar_Click(object sender, RoutedEventArgs e)
		{


			if ((_id > 0 || IsValidCodiClient()))
			{
				if (IsValidClient())
				{
					if (!_backgroundWorker.IsBusy)
					{
                        _arguments = "Saving";
                        // The busy text is built from the fiscal name in the entity row before the
                        // save starts.
                        busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.guardando_cliente + " " + _gestorClients.FilaEntitat.NomFiscal + "...";
						busyIndicator.IsBusy = true;
						_backgroundWorker.RunWorkerAsync();
	
					}
				}
				else
				{
                    // Each missing required lookup (tariff, VAT type, payment method) gets its own
                    // warning. Binding errors on the name fields show no message here.
                    if (searchingControlTarifaClient.SelectedItem == null) MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_crearclient_5, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Warning);
                    if (searchingControlIvaClient.SelectedItem == null) MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_crearclient_6, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Warning);
                    if (searchingControlPagamentClient.SelectedItem == null) MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_crearclient_7, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Warning);
				}
			}
			else
            {
                MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_crearclient_8 + Environment.NewLine + TelleZo.Resources.idiomas.idiomas.mb_crearclient_9 + TxtNomFiscalClient.Text + ".", TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Warning);
				// The code is already in use, so focus moves to the number field.
				TxtNumClient.Focus();
            }

        }

		private void BtCancelar_Click(object sender, RoutedEventArgs e)
		{
			// Cancel leaves GoodClosed false, whatever the loading set it to.
			_loaded = false;
			this.Close();
		}

		private void BtFoto_Click(object sender, RoutedEventArgs e)
		{
			System.Windows.Forms.OpenFileDialog openFileDlg = new System.Windows.Forms.OpenFileDialog();

			openFileDlg.Filter = "Arxivos de imagen (*.jpg;*.png)|*.jpg;*.png";

			if (openFileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				// The chosen file is shown as the preview. The entity row instead stores the bytes
				// returned by ImageFunctions.ResizeImage with 500 and 500.
				BitmapImage bsource = new BitmapImage(new Uri(openFileDlg.FileName));
				ImatgeClient.Source = bsource;


                _gestorClients.FilaEntitat.Imatge = ImageFunctions.ResizeImage(openFileDlg.FileName, 500, 500);

			}
		}

		private void ChkBloquejatClient_Click(object sender, RoutedEventArgs e)
		{
			// After loading, checking the box stamps today's date into both the picker and the
			// row, and unchecking it sets DataBloqueig to null.
			TxtDataBloqueigClient.IsEnabled = ChkBloquejatClient.IsChecked == true ? true : false;
			if (_carregat && ChkBloquejatClient.IsChecked == true)
			{
				TxtDataBloqueigClient.SelectedDate = DateTime.Today;

				_gestorClients.FilaClient.DataBloqueig = DateTime.Today;
			}
			else
			{
				if (_carregat && ChkBloquejatClient.IsChecked == false)
				{
					_gestorClients.FilaClient.SetDataBloqueigNull();
				}
			}
		}

       

		private void TxtDataBloqueigClient_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The picker value is copied to the row only when a previous selection was replaced
			// and a value is present.
			if (_carregat && e.RemovedItems.Count > 0 && TxtDataBloqueigClient.SelectedValue.HasValue)
			{
				_gestorClients.FilaClient.DataBloqueig = (DateTime)TxtDataBloqueigClient.SelectedValue;

			}
		}

		/// <summary>
		/// Copies a changed registration date into DataAlta under the same conditions as the block
		/// date.
		/// </summary>
		private void TxtDataClient_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{

			if (_carregat && e.RemovedItems.Count > 0 && TxtDataClient.SelectedValue.HasValue)
			{
				_gestorClients.FilaClient.DataAlta = (DateTime)TxtDataClient.SelectedValue;

			}
		}

		

		/// <summary>
		/// The double is cast to Int16, which truncates (15.7 becomes 15). The row is written only
		/// when the truncated value differs from what it holds.
		/// </summary>
		private void TxtDiaPago1Client_ValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
		{
			if(_carregat && TxtDiaPago1Client.Value.HasValue && _gestorClients.FilaClient.DiaPago1 != (Int16)TxtDiaPago1Client.Value.Value)
				_gestorClients.FilaClient.DiaPago1 = (Int16)TxtDiaPago1Client.Value.Value;
		}

		private void TxtDiaPago2Client_ValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
		{
			if (_carregat && TxtDiaPago2Client.Value.HasValue && _gestorClients.FilaClient.DiaPago2 != (Int16)TxtDiaPago2Client.Value.Value)
				_gestorClients.FilaClient.DiaPago2 = (Int16)TxtDiaPago2Client.Value.Value;
		}

		private void TxtDiaPago3Client_ValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
		{
			if (_carregat && TxtDiaPago3Client.Value.HasValue && _gestorClients.FilaClient.DiaPago3 != (Int16)TxtDiaPago3Client.Value.Value)
				_gestorClients.FilaClient.DiaPago3 = (Int16)TxtDiaPago3Client.Value.Value;
		}
		#endregion

		#region Validacions

		/// <summary>
		/// UpdateSource pushes the current text into the bound row before HasError is read, so
		/// validation checks what is on screen. Then the tariff, VAT type and payment method must
		/// each have a selection.
		/// </summary>
		private Boolean IsValidClient()
		{
			Boolean IsValid = true;

			TxtNomFiscalClient.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			IsValid = !TxtNomFiscalClient.GetBindingExpression(TextBox.TextProperty).HasError;
			TxtNumClient.GetBindingExpression(TextBox.TextProperty).UpdateSource();
			IsValid = IsValid && !TxtNumClient.GetBindingExpression(TextBox.TextProperty).HasError;
			IsValid = IsValid && searchingControlTarifaClient.SelectedItem != null;
			IsValid = IsValid && searchingControlIvaClient.SelectedItem != null;
			IsValid = IsValid && searchingControlPagamentClient.SelectedItem != null;
			return IsValid;
		}

		/// <summary>
		/// The code is valid when looking it up with a separate Client manager finds no client;
		/// that manager is disposed afterwards.
		/// </summary>
		private Boolean IsValidCodiClient()
		{
			Boolean IsValid = false;
			using (Client gestorComprova = new Client())
			{
				gestorComprova.fillClientByCodi(TxtCodiClient.Text);
				IsValid = !gestorComprova.Loaded;
			}
			return IsValid;
		}

		/// <summary>
		/// Same check as IsValidCodiClient, applied to the DNI text through the NIF lookup.
		/// </summary>
		private Boolean IsValidNIFClient()
		{
			Boolean IsValid = false;
			using (Client gestorComprova = new Client())
			{
				gestorComprova.fillClientByNIF(TxtDNIClient.Text);
				IsValid = !gestorComprova.Loaded;
			}
			return IsValid;
		}

		#endregion



        private bool disposed = false;


        public void Dispose() //publico
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing true, releases the worker and both data managers and drops the address
        /// row reference. The disposed flag makes later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    _backgroundWorker.Dispose();
                    _gestorClients.Dispose();
                    _gestorNumeracions.Dispose();

                    _filaDireccio = null;
                }

            }
            disposed = true;
        }
        
	}
}
