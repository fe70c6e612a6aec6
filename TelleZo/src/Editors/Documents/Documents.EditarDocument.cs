/*
 * Opens a quote, order, delivery-note or invoice editor as a docked tab, and edits one quote line.
 * EditarDocument uses TipusDocument to pick a search key, a header text and a colour. It then
 * either selects the tab that Functions.BuscarDocument reports as already open, or wraps this grid
 * in a new RadDocumentPane. EditLinePressupost reads the chosen tariff and client, then opens a
 * modal dialog: an Assistent when the line's Wizard flag is true, otherwise a MaterialDocument.
 * Only when that dialog reports GoodClosed are the line's values written to the row in
 * _gestorPressupost.DataSet, ImportLinia recomputed, and the drawings, line grid and total
 * refreshed. The main window is disabled while either dialog is shown and is re-enabled at the
 * end, whatever the outcome.
 */
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.DAL.Documents;
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;
using Rep = TelleZo.Reports;
using TelleZo.Controls;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Controls;

namespace TelleZo.Editors.Documents
{
    /// <summary>
    /// Lógica de interacción para Documents.xaml
    /// </summary>
    public partial class Documents : Grid
    {
        #region Metodes

        /// <summary>
        /// Mètode que ens determina el tipus de document, crida als metodes adients perque es solapin els tipus de documents i en definitiva es mostri el document asociat
        /// </summary>
        public void EditarDocument()
        {
            //en aquesta variable tindrem l'índex del tab itá
            Int32 itabocupat = 0;

            // If TipusDocument matches no case, DocName stays empty and itabocupat stays 0, so a
            // new tab is always created, with only the number as header.
            String DocName = "";
            System.Windows.Media.BrushConverter converter = new System.Windows.Media.BrushConverter();

            // Black is kept only when no case matches; each case replaces it with its own colour.
            SolidColorBrush color = (converter.ConvertFromString("Black") as SolidColorBrush);

            // TipusDocument is an Int32, so each case compares it with the Document.TipusDocument
            // value cast to Int32.
            switch (TipusDocument)
            {
                // Each case searches with a fixed word plus the id, e.g. "Presupuesto" + 15 gives
                // "Presupuesto15". A new tab is named from the localized DocName instead, so an
                // open tab is found again only when that header text equals the fixed word.
                case (Int32)Document.TipusDocument.Pressupost:
                    //primer mirem si ja hi ha un tab d'aquest document obert, si no es aixi senoamoem id tipus de document i l'additem
                    itabocupat = Functions.BuscarDocument(this.RadPaneGroup, "Presupuesto" + this.Id_Document);
                    // DocName comes from the localized resources and is used for both the tab Name
                    // and its Header.
                    DocName = TelleZo.Resources.idiomas.idiomas.Document_Header_Presupuesto;
                    color = (converter.ConvertFromString("Blue") as SolidColorBrush);
                    break;
                case (Int32)Document.TipusDocument.Comanda:
                    //primer mirem si ja hi ha un tab d'aquest document obert, si no es aixi senoamoem id tipus de document i l'additem
                    itabocupat = Functions.BuscarDocument(this.RadPaneGroup, "Pedido" + this.Id_Document);
                    DocName = TelleZo.Resources.idiomas.idiomas.Document_Header_Pedido;
                    color = (converter.ConvertFromString("Gray") as SolidColorBrush);
                    break;
                case (Int32)Document.TipusDocument.Albara:
                    //primer mirem si ja hi ha un tab d'aquest document obert, si no es aixi senoamoem id tipus de document i l'additem
                    itabocupat = Functions.BuscarDocument(this.RadPaneGroup, "Albaran" + this.Id_Document);
                    DocName = TelleZo.Resources.idiomas.idiomas.Document_Header_Albaran;
                    color = (converter.ConvertFromString("Green") as SolidColorBrush);
                    break;
                case (Int32)Document.TipusDocument.Factura:
                    //primer mirem si ja hi ha un tab d'aquest document obert, si no es aixi senoamoem id tipus de document i l'additem
                    itabocupat = Functions.BuscarDocument(this.RadPaneGroup, "Factura" + this.Id_Document);
                    DocName = TelleZo.Resources.idiomas.idiomas.Document_Header_Factura;
                    color = (converter.ConvertFromString("Red") as SolidColorBrush);
                    break;
            }
            // BuscarDocument's result is used as an index into RadPaneGroup.Items; any value of 0
            // or less is taken to mean no matching tab is open.
            if (!(itabocupat > 0)) //en el cas que no estigui ocupat el tab el creem
            {
                // The pane cannot be closed, floated or pinned by the user, so it stays docked in
                // the group.
                RadDocumentPane tabPresupuesto = new RadDocumentPane();

                tabPresupuesto.CanUserClose = false;
                tabPresupuesto.CanFloat = false;
                tabPresupuesto.CanUserPin = false;

                // A saved document (Id_Document > 0) gets a name such as header + 15; a new
                // document with id 0 or less gets only the header, so any two new documents of one
                // type share the same name.
                if (Id_Document > 0)
                    tabPresupuesto.Name = DocName + Id_Document;
                else
                    tabPresupuesto.Name = DocName;

                // The visible header is the localized type plus the document number, e.g. header +
                // " " + NumeroDocument.
                tabPresupuesto.Header = DocName + " " + this.NumeroDocument;
                tabPresupuesto.Foreground = color;
                // This grid itself becomes the pane content, so the editor lives inside the tab it
                // creates.
                tabPresupuesto.Content = this;

                // The new pane is docked at the top of RadPaneGroup.
                RadPaneGroup.AddItem(tabPresupuesto, Telerik.Windows.Controls.Docking.DockPosition.Top);

            }
            else
            {
                // The existing tab is brought to front instead of being opened twice.
                this.RadPaneGroup.SelectedItem = this.RadPaneGroup.Items[itabocupat];
                
            }
      
        }

        #region Pressupost

        /// <summary>
        /// Mètode que edita les línies del pressupost
        /// </summary>
        private void EditLinePressupost()
        {
            // A Wizard value of null, or false, sends the line to the material editor below; only
            // an explicit true uses the assistant.
            if (!this._editingRowPressupost.IsWizardNull() && this._editingRowPressupost.Wizard)
            {
                // Both ids stay null when nothing is selected in the search controls, and are
                // passed on as null.
                Int32? Id_Tarifa = null;
                Int64? Id_Persona = null;

                // The unbox cast expects SelectedItem to hold exactly an Int32; any other boxed
                // type throws InvalidCastException.
                if (this.searchingControlTarifa.SelectedItem != null)
                    Id_Tarifa = (Int32)this.searchingControlTarifa.SelectedItem;

                // Same rule as the tariff: SelectedItem must be a boxed Int64 here.
                if (this.searchingControlClients.SelectedItem != null)
                    Id_Persona = (Int64)this.searchingControlClients.SelectedItem;

                // The assistant gets the whole quote DataSet plus the quote and line ids, so it
                // works on the dataset rows rather than on _editingRowPressupost.
                this._asist = new TelleZo.Assistent(this._gestorPressupost.DataSet, Document.TipusDocument.Pressupost, this._gestorPressupost.FilaPressupost.Id_PressupostVenda, _editingRowPressupost.Id_PressupostVendaLinia, Id_Tarifa, Id_Persona);
                // The quote button is hidden, and the continue button's tooltip is set to the
                // localized accept text.
                this._asist.BtnPressupost.Visibility = System.Windows.Visibility.Hidden;
                this._asist.BtnContinuar.ToolTip = TelleZo.Resources.idiomas.idiomas.aceptar;
                String NewClient = string.Empty;
                // The client name shown in the assistant is the text typed in the client search
                // box, even when no client is selected.
                NewClient = this.searchingControlClients.txtNoms.Text;
                this._asist.LbClient.Text = NewClient;
                this._asist.Id_Tarifa = Id_Tarifa;

                //para ocultar la principal
                App.Current.MainWindow.IsEnabled = false;

                // With the main window as Owner and disabled beforehand, ShowDialog blocks here
                // until the assistant closes.
                this._asist.Owner = App.Current.MainWindow;
                this._asist.ShowInTaskbar = false;

                this._asist.ShowDialog();

                // Cancelling or closing the assistant without GoodClosed leaves the dataset row
                // and totals untouched.
                if (this._asist.GoodClosed)
                {
                    //aqui indicamos que se ha modificado el presupuesto
                    this.ModificarEstat();

                    //calculamos el importe de la nueva línea
                    if (!this._editingRowPressupost.IsDescompteLiniaNull())
                    {
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).DescompteLinia = this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).DescompteLinia;
                        // ImportLinia is recomputed from the dataset row's own values, with
                        // DescompteLinia as a fraction. Example: 100 × (1 − 0.15) × 3 = 255.00.
                        // decimal.Round to two places uses banker's rounding, so 10.125 becomes
                        // 10.12. FindById returns null when no row has that id, and the assignment
                        // then throws.
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).ImportLinia = decimal.Round(this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).ImportUnitari * (decimal.One - this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).DescompteLinia) * this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).Quantitat, 2);
                    }

                    //para que nos muestre los dibujos actualizados del width o height si ha cambiado
                    this.DibuixosPressupost();

                    //refrescamos el grid de líneas del presupuesto
                    this.RefreshLiniesPressupost();

                    //refrescamos el total
                    this.RefreshTotalPressupost(this._asist.ChangedPrice);
                }

                // The assistant is disposed whether or not it closed with GoodClosed.
                this._asist.Dispose();

            }
            else
            {
                //abrimos el material de aluminio
                Int32? Id_Tarifa = null;
                // Tariff and client are read with the same unbox rules as in the wizard branch.
                Int64? Id_Persona = null;

                if (this.searchingControlTarifa.SelectedItem != null)
                    Id_Tarifa = (Int32)this.searchingControlTarifa.SelectedItem;

                if (this.searchingControlClients.SelectedItem != null)
                    Id_Persona = (Int64)this.searchingControlClients.SelectedItem;

                // The material editor receives the editing row itself, not the dataset, so any
                // change it makes lands on _editingRowPressupost and must be copied back below.
                this._mat = new TelleZo.Editors.Documents.MaterialDocument(this._editingRowPressupost, Document.TipusDocument.Pressupost, Id_Tarifa, Id_Persona, false, false);

                //para ocultar la principal
                App.Current.MainWindow.IsEnabled = false;
                this._mat.Owner = App.Current.MainWindow;
                this._mat.ShowInTaskbar = false;
                // Modal, like the assistant: execution resumes only once the material editor
                // closes.
                this._mat.ShowDialog();

                // On a good close, each non-null field of the editing row is copied onto the
                // dataset row with the same Id_PressupostVendaLinia. A null field leaves the
                // existing value as it was, so a field cleared in the editor is not cleared in the
                // dataset.
                if (this._mat.GoodClosed)
                {
                    this._mat.Dispose();

                    //aqui indicamos que se ha modificado el presupuesto
                    this.ModificarEstat();

                    //actualizamos detelle de linea pressupost, todos los campos excepto los que estan dentro de calculosLinea
                    if (!this._editingRowPressupost.IsAltNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).Alt = this._editingRowPressupost.Alt;

                    // Every assignment repeats the FindById lookup by primary key; a missing row
                    // gives null and throws on the first assignment.
                    if (!this._editingRowPressupost.IsAlternativaNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).Alternativa = this._editingRowPressupost.Alternativa;

                    if (!this._editingRowPressupost.IsAmpleNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).Ample = this._editingRowPressupost.Ample;

                    if (!this._editingRowPressupost.IsAprobadNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).Aprobad = this._editingRowPressupost.Aprobad;

                    if (!this._editingRowPressupost.IsDescompteNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).Descompte = this._editingRowPressupost.Descompte;

                    if (!this._editingRowPressupost.IsDescripcioNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).Descripcio = this._editingRowPressupost.Descripcio;

                    if (!this._editingRowPressupost.IsId_ArticleNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).Id_Article = this._editingRowPressupost.Id_Article;

                    if (!this._editingRowPressupost.IsId_ColorNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).Id_Color = this._editingRowPressupost.Id_Color;

                    if (!this._editingRowPressupost.IsId_ProveidorNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).Id_Proveidor = this._editingRowPressupost.Id_Proveidor;

                    if (!this._editingRowPressupost.IsId_SerieNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).Id_Serie = this._editingRowPressupost.Id_Serie;

                    // ImagenSource and Imatge are copied separately, so both must be kept in step
                    // whenever one of them changes.
                    if (!this._editingRowPressupost.IsImagenSourceNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).ImagenSource = this._editingRowPressupost.ImagenSource;

                    if (!this._editingRowPressupost.IsImatgeNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).Imatge = this._editingRowPressupost.Imatge;

                    if (!this._editingRowPressupost.IsImportCostOriginalNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).ImportCostOriginal = this._editingRowPressupost.ImportCostOriginal;

                    if (!this._editingRowPressupost.IsImportDescompteNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).ImportDescompte = this._editingRowPressupost.ImportDescompte;

                    if (!this._editingRowPressupost.IsImportIvaNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).ImportIva = this._editingRowPressupost.ImportIva;

                    if (!this._editingRowPressupost.IsImportLiniaNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).ImportLinia = this._editingRowPressupost.ImportLinia;

                    if (!this._editingRowPressupost.IsImportModelNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).ImportModel = this._editingRowPressupost.ImportModel;

                    if (!this._editingRowPressupost.IsImportModelOriginalNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).ImportModelOriginal = this._editingRowPressupost.ImportModelOriginal;

                    if (!this._editingRowPressupost.IsImportUnitariNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).ImportUnitari = this._editingRowPressupost.ImportUnitari;

                    if (!this._editingRowPressupost.IsImportUnitariOriginalNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).ImportUnitariOriginal = this._editingRowPressupost.ImportUnitariOriginal;

                    if (!this._editingRowPressupost.IsIvaPercentatgeNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).IvaPercentatge = this._editingRowPressupost.IvaPercentatge;

                    // Posicio is copied with no null check, unlike the other fields.
                    this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).Posicio = this._editingRowPressupost.Posicio;

                    if (!this._editingRowPressupost.IsQuantitatNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).Quantitat = this._editingRowPressupost.Quantitat;

                    if (!this._editingRowPressupost.IsReferenciaArticleNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).ReferenciaArticle = this._editingRowPressupost.ReferenciaArticle;

                    if (!this._editingRowPressupost.IsUbicacioNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).Ubicacio = this._editingRowPressupost.Ubicacio;

                    // Copying Wizard means the next edit of this line takes whichever branch the
                    // copied flag selects.
                    if (!this._editingRowPressupost.IsWizardNull())
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).Wizard = this._editingRowPressupost.Wizard;

                    // DescompteLinia is copied first, then ImportLinia is computed from the
                    // editing row's values, overwriting the ImportLinia copied above. Example:
                    // unit 40, discount 0.1, quantity 2 gives 40 × 0.9 × 2 = 72.00. ImportUnitari
                    // and Quantitat are read here without a null check.
                    if (!this._editingRowPressupost.IsDescompteLiniaNull())
                    {
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).DescompteLinia = this._editingRowPressupost.DescompteLinia;
                        this._gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(this._editingRowPressupost.Id_PressupostVendaLinia).ImportLinia = decimal.Round(this._editingRowPressupost.ImportUnitari * (decimal.One - this._editingRowPressupost.DescompteLinia) * this._editingRowPressupost.Quantitat, 2);
                    }

                    //para que nos muestre los dibujos actualizados del width o height si ha cambiado
                    this.DibuixosPressupost();

                    //refrescamos el grid de líneas del presupuesto
                    this.RefreshLiniesPressupost();

                    //refrescamos el total
                    this.RefreshTotalPressupost(this._mat.ChangedPrice);
                }
              // The material editor is disposed after either outcome.
              this._mat.Dispose();
            }

            //volvemos a activar la ventan principal porque sino falla al minimizar y restaurar
            App.Current.MainWindow.IsEnabled = true;
            // The busy indicator is cleared after both branches, after the main window is enabled
            // again.
            busyIndicator.IsBusy = false;
        }

       

        #endregion

        #endregion
    }
}
