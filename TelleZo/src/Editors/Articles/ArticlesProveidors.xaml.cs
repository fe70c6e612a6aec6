#region Using Directives

//------------------------------------------------------------------------------
//******************************************************************************
#region Using System
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using System.Data;
using System.Security.Cryptography;
using System.Xml;
#endregion

#region Using Sys Controls
using TelleZo.Resources.idiomas;
using Telerik.Windows.Controls.GridView;
using TelleZo.Validators;
using TelleZo.Controls;
using TelleZo.Editors.Series;
using TelleZo.Editors.Articles;
using Sys.CoreGestor.XMLClasses;
#endregion

#region Using Sys Classes
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.BLL.Proveidors;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.Series;
using Sys.CoreGestor.BLL.Series;
#endregion

#endregion

//------------------------------------------------------------------------------
//******************************************************************************
namespace TelleZo.Editors.Articles
{
	/// <summary>
	/// Lógica de interacción para ArticlesProveidors.xaml
	/// </summary>
	public partial class ArticlesProveidors : Window
	{
		/// <summary>
		/// The article manager's DataSet, taken in the constructor, so every add, edit and delete
		/// made here lands directly in the caller's data rather than in a private copy.
		/// </summary>
		DSFamiliesArticles _dsSeries;

		/// <summary>
		/// Supplier row the dialog works on; its Id_ArticleProveidor selects which series rows are
		/// listed and is stamped on every new series row.
		/// </summary>
		DSFamiliesArticles.ArticlesProveidorsRow _editingRow;

		/// <summary>
		/// Article manager whose FilaArticle supplies the material type, calculation type,
		/// dimensions and image that decide column visibility, the default-series rule and the
		/// sizes passed to the series editor.
		/// </summary>
		Article _gestorArticles;

		#region Variables y Propiedades Privadas
		#region FormResult
		/// <summary>
		/// True only after Accept passes IsValidForm; Cancel and closing the window otherwise leave
		/// it false.
		/// </summary>
		public bool FormResult
		{
			get {  return _formResult; }
		}
		private bool _formResult = false;
		#endregion

		#region Modifing
		/// <summary>
		/// True when an existing supplier row is being edited: the supplier search is then locked
		/// and Cancel may roll back series changes.
		/// </summary>
		private bool _modifing = false;
		#endregion

		#region CanRejectChanges
		/// <summary>
		/// Set in the constructor only when editing a supplier row whose RowState is not already
		/// Modified; in that case Cancel rolls back series rows.
		/// </summary>
		private bool _canRejectChanges = false;

		// Series rows already holding pending changes when the dialog opened.
		private System.Collections.Generic.HashSet<DataRow> _seriesPendents;
		#endregion
		#endregion

		#region Constructores

		/// <summary>
		/// Fields are assigned before InicialitzarSearching and InitGestorsAndControls run because
		/// both read _editingRow and _gestorArticles; calling them earlier would bind controls to
		/// null.
		/// </summary>
		public ArticlesProveidors(DSFamiliesArticles.ArticlesProveidorsRow row, bool modifing, Article gestorArticles)
		{
			InitializeComponent();

			_gestorArticles		= gestorArticles;

			_dsSeries			= _gestorArticles.DataSet;

			_editingRow			= row;

			_modifing			= modifing;

			if (_modifing)
			{
                // Example: a supplier row that is Unchanged gives true, so Cancel may roll back;
                // one already Modified gives false, so Cancel rolls nothing back.
                _canRejectChanges = row.RowState != DataRowState.Modified;
				// The snapshot is taken before any button can touch the series table, so later
				// additions are not in it and Cancel can tell them apart.
				_seriesPendents = new System.Collections.Generic.HashSet<DataRow>(_dsSeries.ArticleProveidorSerie.Where(t => t.RowState != DataRowState.Unchanged));
				searchingControlProveidor.IsEnabled = false;
			}

			InicialitzarSearching();

			InitGestorsAndControls();
		}

		/// <summary>
		/// InitGestorsAndControls sets the same Owner again, so this call only matters if that
		/// later one is changed.
		/// </summary>
		private void InicialitzarSearching()
		{
			searchingControlProveidor.Owner = this;
		}
		#endregion

		#region GestorAndControls
		/// <summary>
		/// Buttons start disabled because the grid has no selection yet; the selection handlers
		/// enable them. The supplier search is filled with every supplier name and bound to
		/// _editingRow, then the grid is filled last through RefreshSeries once columns are set up.
		/// </summary>
		private void InitGestorsAndControls()
		{
			BtEditarSerie.IsEnabled		= false;

			BtEliminarSerie.IsEnabled	= false;

			// The Proveidor manager is disposed when the block ends, after its DataSet has been
			// handed to the search control as browse data.
			using (var proveidors = new Proveidor())
			{
				proveidors.fillAllProveidorsNom();

				searchingControlProveidor.Owner				= this;
				
                searchingControlProveidor.RowBinding		= _editingRow;

                searchingControlProveidor.BrowseDataSet		= proveidors.DataSet;

				searchingControlProveidor.ReBinding();
			}

			chkPredeterminat.DataContext	= _editingRow;
			
			chkPredeterminat.Visibility		= Visibility.Visible;


            #region Serie
			// The Serie manager loads every series so the grid's series column can show names; it
			// is disposed at the end of this method while ColSerie.ItemsSource still points at its
			// Series table.
			var serie = new Serie();

			serie.fillAllSeries();

			ColSerie.DataContext	= serie;

			ColSerie.ItemsSource	= serie.DataSet.Series;


			// The width and height limit columns show for every material type, unlike the columns
			// below.
			ColAltoMax.IsVisible				= true;
			ColAltoMin.IsVisible				= true;
			ColAnchoMax.IsVisible				= true;
			ColAnchoMin.IsVisible				= true;
			// The glass limit, discount and default columns apply only to material type Model. The
			// minimum-to-invoice column shows only for calculation types Superficie and Metros.
			ColCristalMax.IsVisible				= _gestorArticles.FilaArticle.Id_TipusMaterial == (int)Article.TipusMaterial.Model;
			ColCristalMin.IsVisible				= _gestorArticles.FilaArticle.Id_TipusMaterial == (int)Article.TipusMaterial.Model;
			ColDescuentoAlto.IsVisible			= _gestorArticles.FilaArticle.Id_TipusMaterial == (int)Article.TipusMaterial.Model;
			ColDescuentoAncho.IsVisible			= _gestorArticles.FilaArticle.Id_TipusMaterial == (int)Article.TipusMaterial.Model;
			ColPredeterminada.IsVisible			= _gestorArticles.FilaArticle.Id_TipusMaterial == (int)Article.TipusMaterial.Model;
            // The row id column stays hidden; edits and deletes use it internally to find the
            // matching row in _dsSeries.
            ColId_ArticleProveidorSerie.IsVisible = false;
			// Example: an article with Id_TipusCalcul equal to Superficie or Metros shows the
			// minimum-to-invoice column; any other calculation type hides it.
			ColMinimoAFacturar.IsVisible		= _gestorArticles.FilaArticle.Id_TipusCalcul == (int)Article.TipoCalculo.Superficie || _gestorArticles.FilaArticle.Id_TipusCalcul == (int)Article.TipoCalculo.Metros;
			
			RefreshSeries();

			serie.Dispose();
            #endregion
        }


		/// <summary>
		/// Selects the non-deleted series rows of this supplier from the shared table and merges
		/// them into a fresh DataSet that the grid binds to. The grid therefore shows copies:
		/// selecting and editing works on the copy, which is why edit and delete look up the
		/// matching row in _dsSeries by Id_ArticleProveidorSerie instead of using the selected row.
		/// </summary>
		public void RefreshSeries()
		{
			var regles = (from ser in _dsSeries.ArticleProveidorSerie.Cast<DSFamiliesArticles.ArticleProveidorSerieRow>()
						 where		ser.RowState != System.Data.DataRowState.Deleted
								&&	ser.Id_ArticleProveidor		== _editingRow.Id_ArticleProveidor
						 select ser).ToArray();

			using (var dsOrigen = new DSFamiliesArticles())
			{
				// Merge keeps each row's values and RowState, so added and modified rows appear as
				// they are in the shared table.
				dsOrigen.Merge(regles);

				RadGridSeries.DataContext		= dsOrigen;

				RadGridSeries.ItemsSource		= dsOrigen.ArticleProveidorSerie;
			}
		}
		#endregion

		#region Métodos
		/// <summary>
		/// Only the supplier name text is checked; the initial true is always overwritten by the
		/// validator's answer.
		/// </summary>
		private bool IsValidForm()
		{
			bool isValid		= true;

			isValid				= MimezoValidatorNotNull.IsValid(searchingControlProveidor.txtNoms.Text);

			return isValid;
		}
		#endregion

		#region Eventos
		/// <summary>
		/// DragMove lets the window be moved by pressing the left button anywhere on it, since WPF
		/// requires the button to be down when it is called.
		/// </summary>
		private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.DragMove();
		}

		/// <summary>
		/// Accept writes nothing further: series changes were already applied to _dsSeries by the
		/// series buttons, so only FormResult tells the caller to keep them.
		/// </summary>
		private void BtAcceptar_Click(object sender, RoutedEventArgs e)
		{
			if (IsValidForm())
			{
				_formResult			= true;

				Close();
			}
			else
			{
				MessageBox.Show(idiomas.mb_ArticlesProveidors_1, idiomas.mb_error_de_validacion, MessageBoxButton.OK, MessageBoxImage.Stop);
			}
		}

		private void BtCancelar_Click(object sender, RoutedEventArgs e)
		{
			// The rollback covers only the series rows that had no pending change when the dialog
			// opened, so changes from earlier accepted dialogs are kept. A new supplier (not
			// _modifing) never rolls back here.
			if (_modifing  && _canRejectChanges)
			{
				// ToArray takes a snapshot first because RejectChanges on an Added row removes it
				// from the table, which would change the collection during enumeration; Deleted
				// rows are restored and Modified rows get their original values back.
				foreach (var rowSerie in _dsSeries.ArticleProveidorSerie.Where(t => !_seriesPendents.Contains(t)).ToArray())
					rowSerie.RejectChanges();
			}

			_formResult			= false;

			Close();
		}


		/// <summary>
		/// Builds a new detached series row for this supplier with zeroed limits, lets
		/// ArticlesProveidorsSeries fill it, then adds it to _dsSeries only if the dialog was
		/// accepted and the supplier has no non-deleted row for the same series.
		/// </summary>
		private void BtAfegirSerie_Click(object sender, RoutedEventArgs e)
		{
			var rowEditing		= _dsSeries.ArticleProveidorSerie.NewArticleProveidorSerieRow();

			rowEditing.Id_ArticleProveidor	= _editingRow.Id_ArticleProveidor;

			rowEditing.AltMaxim		= 0;

            rowEditing.AltMinim = 0;

            rowEditing.AmpleMaxim = 0;

            rowEditing.AmpleMinim = 0;

            rowEditing.DescompteAlt = 0;

            rowEditing.DescompteAmple = 0;

            rowEditing.VidreMaxim = 0;

            rowEditing.VidreMinim = 0;

			rowEditing.MinimAFacturar = 0;

            rowEditing.Predeterminat = false;

			// Width and height passed to the editor come from the article's Ample and Alt fields;
			// either stays 0 when the field is null.
			decimal ample		= 0, alt = 0;
			
			if (_gestorArticles.FilaArticle.IsAmpleNull() == false)
				ample			= _gestorArticles.FilaArticle.Ample;

			if (_gestorArticles.FilaArticle.IsAltNull() == false)
				alt				= _gestorArticles.FilaArticle.Alt;

			// The second argument is false here and true in BtEditarSerie; the third says whether
			// the article is material type Model, followed by its calculation type and the width
			// and height above.
			var formEditing		= new ArticlesProveidorsSeries(rowEditing, false, _gestorArticles.FilaArticle.Id_TipusMaterial == (int)Article.TipusMaterial.Model, (Article.TipoCalculo)_gestorArticles.FilaArticle.Id_TipusCalcul, ample, alt);

			// The owner window is disabled while the modal editor is open and re-enabled after it
			// closes, whatever its result.
			this.IsEnabled = false;

			formEditing.Owner				= this;

			formEditing.ShowInTaskbar		= false;

			formEditing.ShowDialog();

			if (formEditing.FormResult)
			{
                // Duplicate check against the shared table: the detached rowEditing is not in the
                // table yet, so any match is an existing row for the same supplier and series.
                var predeterminat = _dsSeries.ArticleProveidorSerie.Where(articleproveidor => articleproveidor.RowState != DataRowState.Deleted
                                                                    && articleproveidor.Id_ArticleProveidor == rowEditing.Id_ArticleProveidor 
                                                                    && articleproveidor.Id_Serie == rowEditing.Id_Serie).AsQueryable();

                var isExists = predeterminat.Count() > 0;

                if (!isExists)
                {
                    // The single-default rule applies only to material type Model, the same condition
                    // that shows the default column.
                    if(_gestorArticles.FilaArticle.Id_TipusMaterial == (int)Article.TipusMaterial.Model)
                    {
                        if (rowEditing.Predeterminat)
                        {//Só puede haber una predeterminada
                            // The filter is not restricted to this supplier, and only the first
                            // match is cleared. Example: with Id_Serie 7 the filter reads
                            // "Predeterminat = 1 AND Id_Serie <> 7".
                            var results = (DSFamiliesArticles.ArticleProveidorSerieRow[])_gestorArticles.DataSet.ArticleProveidorSerie.Select("Predeterminat = 1 AND Id_Serie <> " + rowEditing.Id_Serie);

                            if (results.Count() > 0)
                                results[0].Predeterminat = false;
                        }
                        else
                        {//si no hay ninguna predeterminada, añade una predeterminada
                            // If no other row is marked as default, the new series becomes the
                            // default, so the first series added for material type Model is always the
                            // default.
                            var results = (DSFamiliesArticles.ArticleProveidorSerieRow[])_gestorArticles.DataSet.ArticleProveidorSerie.Select("Predeterminat = 1 AND Id_Serie <> " + rowEditing.Id_Serie);

                            if (results.Count() == 0)
                                rowEditing.Predeterminat = true;
                        }
                    }

                    // When the editor produced no model XML, the image is stored as null instead
                    // of whatever rowEditing held.
                    if (formEditing.XmlModel == null)
                        rowEditing.SetImatgeNull();

                    // Only here does the new row join _dsSeries; a refused or duplicate row stays
                    // detached and is dropped.
                    _dsSeries.ArticleProveidorSerie.AddArticleProveidorSerieRow(rowEditing);
                }
                else
                    MessageBox.Show(idiomas.mb_ArticlesProveidors_2 + Environment.NewLine + idiomas.mb_no_se_agregara_el_registro,
                                    idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Warning);       
			}
			
			this.IsEnabled = true;
			
			formEditing.Dispose();
			
			// The grid is rebuilt from _dsSeries whether or not a row was added.
			RefreshSeries();
		}

        /// <summary>
        /// Hands a new detached row for this supplier and the article manager to ArticlesSeries;
        /// this method does not add the row itself and refreshes the grid only when that dialog
        /// returns FormResult true.
        /// </summary>
        private void BtAfegirSeries_Click(object sender, RoutedEventArgs e)
        {
            var rowEditing = _dsSeries.ArticleProveidorSerie.NewArticleProveidorSerieRow();

            rowEditing.Id_ArticleProveidor = _editingRow.Id_ArticleProveidor;

            var formEditing = new ArticlesSeries(rowEditing, false, _gestorArticles);

            this.IsEnabled = false;

            formEditing.Owner = this;

            formEditing.ShowInTaskbar = false;

            formEditing.ShowDialog();

            this.IsEnabled = true;

            if (formEditing.FormResult)
                RefreshSeries();

            formEditing.Dispose();
        }

		/// <summary>
		/// Edits the selected grid row, which is a copy made by RefreshSeries, then copies the
		/// accepted values back field by field to the row in _dsSeries with the same
		/// Id_ArticleProveidorSerie.
		/// </summary>
		private void BtEditarSerie_Click(object sender, RoutedEventArgs e)
		{
			if (RadGridSeries.Items.Count > 0)
			{
				if (RadGridSeries.SelectedItem != null)
				{
					var rowEditing	= (DSFamiliesArticles.ArticleProveidorSerieRow)RadGridSeries.SelectedItem;

					if (rowEditing != null)
					{
						decimal ample	= 0, alt = 0;

						// Unlike the add path, width and height come from the Dimensiones X and Y
						// of the article's image XML, deserialized as Desing.Modelo; with no image
						// both stay 0.
						if (_gestorArticles.FilaArticle.IsImatgeNull() == false)
						{
							XmlDocument xmlDoc				= new XmlDocument();
							xmlDoc.LoadXml(_gestorArticles.FilaArticle.Imatge.ToString());
                            var modelo = (Desing.Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(Desing.Modelo), xmlDoc.DocumentElement);
							ample							= (decimal)modelo.Dimensiones.X;
							alt								= (decimal)modelo.Dimensiones.Y;
						}

						var formEditing		= new ArticlesProveidorsSeries(rowEditing, true, _gestorArticles.FilaArticle.Id_TipusMaterial == (int)Article.TipusMaterial.Model, (Article.TipoCalculo)_gestorArticles.FilaArticle.Id_TipusCalcul, ample, alt);

						this.IsEnabled = false;

						formEditing.Owner				= this;

						formEditing.ShowInTaskbar		= false;

						formEditing.ShowDialog();
						
						if (formEditing.FormResult)
						{
                            // Joins series rows to supplier rows so the check covers every
                            // supplier of this article: it yields the non-deleted default series
                            // rows in _dsSeries whose series differs from the edited one. The
                            // query is deferred, so each Count and First below runs it again.
                            var predeterminat = from rowSerie in _dsSeries.ArticleProveidorSerie.Cast<DSFamiliesArticles.ArticleProveidorSerieRow>().Where(r => r.RowState != DataRowState.Deleted)
                                                join rowProv in _dsSeries.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>().Where(r => r.RowState != DataRowState.Deleted)
                                                    on rowSerie.Id_ArticleProveidor
                                                    equals rowProv.Id_ArticleProveidor
                                                select new
                                                {
                                                    rowSerie,
                                                    rowProv
                                                } into a
                                                where a.rowSerie.RowState != DataRowState.Deleted
                                                    && a.rowProv.RowState != DataRowState.Deleted
                                                    && a.rowProv.Id_Article == _gestorArticles.FilaArticle.Id_Article
                                                    && a.rowSerie.Predeterminat
                                                    && a.rowSerie.Id_Serie != rowEditing.Id_Serie
                                                select a.rowSerie;

                            // Unlike adding, this default rule runs for every material type.
                            // Example: if the edited row is now default and another series of the
                            // article is default, that other row is cleared; if nothing else is
                            // default, the edited row becomes default.
                            if (rowEditing.Predeterminat)
                            {//Només pot haver una predeterminada
                                if (predeterminat.Count() > 0)
                                    predeterminat.First(t => t.RowState != DataRowState.Deleted).Predeterminat = false;
                            }
                            else
                            {//Si no hay ninguna predeterminada, añade una predeterminada
                                if (predeterminat.Count() == 0)
                                    rowEditing.Predeterminat = true;
                            }

                            // Each First call searches _dsSeries again for the row matching the
                            // copy's id; it throws if that row is missing or deleted.
                            _dsSeries.ArticleProveidorSerie.First(t => t.RowState != DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).AltMaxim = rowEditing.AltMaxim;
                            _dsSeries.ArticleProveidorSerie.First(t => t.RowState != DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).AltMinim = rowEditing.AltMinim;
                            _dsSeries.ArticleProveidorSerie.First(t => t.RowState != DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).AmpleMaxim = rowEditing.AmpleMaxim;
                            _dsSeries.ArticleProveidorSerie.First(t => t.RowState != DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).AmpleMinim = rowEditing.AmpleMinim;
                            // A null minimum-to-invoice on the copy leaves the stored value as it
                            // was.
                            if (!rowEditing.IsMinimAFacturarNull())
                                _dsSeries.ArticleProveidorSerie.First(t => t.RowState != DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).MinimAFacturar = rowEditing.MinimAFacturar;
                            if (formEditing.XmlModel != null)
                                _dsSeries.ArticleProveidorSerie.First(t => t.RowState != DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).Imatge = formEditing.XmlModel.OuterXml;
                            else
                                _dsSeries.ArticleProveidorSerie.First(t => t.RowState != DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).SetImatgeNull();

							// Discounts, glass limits and the default flag are copied back only
							// for material type Model; for other types those fields stay unchanged
							// in _dsSeries.
							if (_gestorArticles.FilaArticle.Id_TipusMaterial == (int)Article.TipusMaterial.Model)
							{
								_dsSeries.ArticleProveidorSerie.First(t => t.RowState != DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).DescompteAlt = rowEditing.DescompteAlt;
								_dsSeries.ArticleProveidorSerie.First(t => t.RowState != DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).DescompteAmple = rowEditing.DescompteAmple;
								_dsSeries.ArticleProveidorSerie.First(t => t.RowState != DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).Predeterminat = rowEditing.Predeterminat;
								_dsSeries.ArticleProveidorSerie.First(t => t.RowState != DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).VidreMaxim = rowEditing.VidreMaxim;
								_dsSeries.ArticleProveidorSerie.First(t => t.RowState != DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).VidreMinim = rowEditing.VidreMinim;
							}
						}
						// Dispose, re-enable and refresh run whether the editor was accepted or
						// cancelled.
						formEditing.Dispose();
						
                        this.IsEnabled = true;
						
                        RefreshSeries();
					}
				}
			}
		}

		/// <summary>
		/// Deletes the selected series only if nothing references it for this article and the
		/// selected supplier: length and quantity tables or price tariffs in _dsSeries, plus lines
		/// and line contents of sales quotes, delivery notes and invoices loaded by series.
		/// </summary>
		private void BtEliminarSerie_Click(object sender, RoutedEventArgs e)
		{
			if (RadGridSeries.Items.Count > 0)
			{
				if (RadGridSeries.SelectedItem != null)
				{
					if (MessageBox.Show(this, idiomas.mb_ArticlesProveidors_4, idiomas.mb_confirmacion, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
					{
						var rowDeleting												= (DSFamiliesArticles.ArticleProveidorSerieRow)RadGridSeries.SelectedItem;


						#region Comprovació per saber si s'està utilitzant el article en presupostos
						// Each document manager loads only the lines of this series; the queries
						// below narrow them further by article and supplier.
						var gestPressupost											= new PressupostVenda();

						gestPressupost.fillPressupostosLiniesBySerie(rowDeleting.Id_Serie);

						#endregion

						#region Comprovació per saber si s'està utilitzant el article en albarans 
						var gestAlbara												= new AlbaraVenda();

						gestAlbara.fillAlbaransLiniesBySerie(rowDeleting.Id_Serie);

						#endregion

						#region Comprovació per saber si s'està utilitzant el article en factures 
						var gestFactura												= new FacturaVenda();

						gestFactura.fillFacturesLiniesBySerie(rowDeleting.Id_Serie);
						#endregion

                        #region Event Calcul sense Combinari
                        int numRegistres = 0;

                        // Calculation type Taula counts length and quantity tables. Every other type
                        // counts price tariffs, where a null Id_Serie means the tariff is not tied
                        // to a series.
                        if (_gestorArticles.FilaArticle.Id_TipusCalcul == (int)Article.TipoCalculo.Taula)
                        {
                            #region Comprovació per saber si s'està utilitzant el article en taules de longituds i quantitats 
                            // The supplier id is read from the search control's SelectedItem as a
                            // long, so this path needs a supplier selected in that control.
                            numRegistres = (from rowTaula in _dsSeries.Taules.Cast<DSFamiliesArticles.TaulesRow>()
                                            where rowTaula.RowState != DataRowState.Deleted
                                                        && rowTaula.Id_Article == _gestorArticles.FilaArticle.Id_Article
                                            && rowTaula.Id_Proveidor == (long)searchingControlProveidor.SelectedItem
                                            && rowTaula.Id_Serie == rowDeleting.Id_Serie
                                            select rowTaula).Count(); 
                            #endregion
                        }
                        else
                        {
                            numRegistres = (from rowTaula in _dsSeries.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>()
                                           where rowTaula.RowState != DataRowState.Deleted
                                                       && rowTaula.Id_Article == _gestorArticles.FilaArticle.Id_Article
                                           && rowTaula.Id_Proveidor == (long)searchingControlProveidor.SelectedItem
                                           && !rowTaula.IsId_SerieNull()
                                           && rowTaula.Id_Serie == rowDeleting.Id_Serie
                                           select rowTaula).Count(); 
                        }
                        #endregion

                        // Each of the six document queries adds its count to the running total;
                        // any non-zero total blocks the deletion.
                        numRegistres = numRegistres + (from rowDoc in gestPressupost.DataSet.PressupostosVendaLinies.Cast<DSDocuments.PressupostosVendaLiniesRow>()
                                                        where rowDoc.RowState != DataRowState.Deleted
                                                              && !rowDoc.IsId_ArticleNull() && rowDoc.Id_Article == _gestorArticles.FilaArticle.Id_Article
                                                              && !rowDoc.IsId_ProveidorNull() && rowDoc.Id_Proveidor == (long)searchingControlProveidor.SelectedItem
                                                              && !rowDoc.IsId_SerieNull() && rowDoc.Id_Serie == rowDeleting.Id_Serie
                                                        select rowDoc).Count();

                        numRegistres = numRegistres + (from rowDoc in gestPressupost.DataSet.PressupostosVendaLiniesContent.Cast<DSDocuments.PressupostosVendaLiniesContentRow>()
                                                       where rowDoc.RowState != DataRowState.Deleted
                                                             && rowDoc.Id_Article == _gestorArticles.FilaArticle.Id_Article
                                                             && !rowDoc.IsId_ProveidorNull() && rowDoc.Id_Proveidor == (long)searchingControlProveidor.SelectedItem
                                                             && !rowDoc.IsId_SerieNull() && rowDoc.Id_Serie == rowDeleting.Id_Serie
                                                       select rowDoc).Count();

                        numRegistres = numRegistres + (from rowDoc in gestAlbara.DataSet.AlbaransVendaLinies.Cast<DSDocuments.AlbaransVendaLiniesRow>()
                                                       where rowDoc.RowState != DataRowState.Deleted
                                                             && !rowDoc.IsId_ArticleNull() && rowDoc.Id_Article == _gestorArticles.FilaArticle.Id_Article
                                                             && !rowDoc.IsId_ProveidorNull() && rowDoc.Id_Proveidor == (long)searchingControlProveidor.SelectedItem
                                                             && !rowDoc.IsId_SerieNull() && rowDoc.Id_Serie == rowDeleting.Id_Serie
                                                       select rowDoc).Count();

                        numRegistres = numRegistres + (from rowDoc in gestAlbara.DataSet.AlbaransVendaLiniesContent.Cast<DSDocuments.AlbaransVendaLiniesContentRow>()
                                                       where rowDoc.RowState != DataRowState.Deleted
                                                             && rowDoc.Id_Article == _gestorArticles.FilaArticle.Id_Article
                                                             && !rowDoc.IsId_ProveidorNull() && rowDoc.Id_Proveidor == (long)searchingControlProveidor.SelectedItem
                                                             && !rowDoc.IsId_SerieNull() && rowDoc.Id_Serie == rowDeleting.Id_Serie
                                                       select rowDoc).Count();

                        numRegistres = numRegistres + (from rowDoc in gestFactura.DataSet.FacturesVendaLinies.Cast<DSDocuments.FacturesVendaLiniesRow>()
                                                       where rowDoc.RowState != DataRowState.Deleted
                                                             && !rowDoc.IsId_ArticleNull() && rowDoc.Id_Article == _gestorArticles.FilaArticle.Id_Article
                                                             && !rowDoc.IsId_ProveidorNull() && rowDoc.Id_Proveidor == (long)searchingControlProveidor.SelectedItem
                                                             && !rowDoc.IsId_SerieNull() && rowDoc.Id_Serie == rowDeleting.Id_Serie
                                                       select rowDoc).Count();

                        numRegistres = numRegistres + (from rowDoc in gestFactura.DataSet.FacturesVendaLiniesContent.Cast<DSDocuments.FacturesVendaLiniesContentRow>()
                                                       where rowDoc.RowState != DataRowState.Deleted
                                                             && rowDoc.Id_Article == _gestorArticles.FilaArticle.Id_Article
                                                             && !rowDoc.IsId_ProveidorNull() && rowDoc.Id_Proveidor == (long)searchingControlProveidor.SelectedItem
                                                             && !rowDoc.IsId_SerieNull() && rowDoc.Id_Serie == rowDeleting.Id_Serie
                                                       select rowDoc).Count();


						// Example: one delivery note line using this article, supplier and series
						// gives numRegistres 1, so the stop message appears and nothing is
						// deleted.
						if (numRegistres == 0)
						{
                            // When the default series is removed, the first non-default row of
                            // another series in the table becomes default; the filter does not
                            // restrict by supplier, and with no such row nothing becomes default.
                            if (rowDeleting.Predeterminat)
                            {
                                var results = (DSFamiliesArticles.ArticleProveidorSerieRow[])_gestorArticles.DataSet.ArticleProveidorSerie.Select("Id_Serie <> " + rowDeleting.Id_Serie + " AND Predeterminat = 0");

                                if (results.Count() > 0)
                                    results[0].Predeterminat = true;
                            }

                            // El first para que coja el editado del conjunto y no de las rows del dataset
                            _dsSeries.ArticleProveidorSerie.First(t => t.RowState != DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowDeleting.Id_ArticleProveidorSerie).Delete();
							// Delete on an Added row removes it at once, while on an existing row
							// it marks it Deleted, which RefreshSeries then filters out.
							RefreshSeries();
						}
						else
							MessageBox.Show(idiomas.mb_ArticlesProveidors_5, idiomas.mb_eliminacion_registro, MessageBoxButton.OK, MessageBoxImage.Stop);
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Passing null event args is harmless because the edit handler ignores them and checks the
		/// selection itself.
		/// </summary>
		private void RadGridSeries_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			this.BtEditarSerie_Click(sender,null);
		}

		/// <summary>
		/// Edit and delete are enabled only while a grid row is selected; the selection change
		/// handler below keeps the same rule.
		/// </summary>
		private void RadGridSeries_MouseDown(object sender, MouseButtonEventArgs e)
		{
			var ok = RadGridSeries.SelectedItem != null;

			BtEditarSerie.IsEnabled = ok;
			
			BtEliminarSerie.IsEnabled = ok;
		}

		private void RadGridSeries_SelectionChanged(object sender, SelectionChangeEventArgs e)
		{
			var ok = RadGridSeries.SelectedItem != null;

			BtEditarSerie.IsEnabled = ok;
			
			BtEliminarSerie.IsEnabled = ok;
		}

		#region Dispose
		//--------------------------------------------------------------------------
		public void Dispose()
		{
			// GC.Collect runs after the managed resources are released.
			Dispose(true);

			GC.Collect();
		}

		bool disposed = false;

		/// <summary>
		/// The disposing branch disposes the DataSet and the article manager that the caller passed
		/// in, so the caller's objects are released too. It then unhooks five handlers; the
		/// delegates compare equal to the ones attached, so the removals take effect. The disposed
		/// flag makes repeated calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					if (_dsSeries != null)
						_dsSeries.Dispose();

					if (_editingRow != null)
						_editingRow = null;

					if (_gestorArticles != null)
						_gestorArticles.Dispose();

					#region removeevents
					BtAcceptar.Click -= new RoutedEventHandler(BtAcceptar_Click);

					BtCancelar.Click -= new RoutedEventHandler(BtCancelar_Click);

					BtAfegirSerie.Click -= new RoutedEventHandler(BtAfegirSerie_Click);

					BtEditarSerie.Click -= new RoutedEventHandler(BtEditarSerie_Click);

					this.MouseLeftButtonDown -= new MouseButtonEventHandler(Window_MouseLeftButtonDown);
					#endregion
				}
			}
			this.disposed = true;
		}

		#endregion
	}
}
