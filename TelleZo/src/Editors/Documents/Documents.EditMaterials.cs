/*
 * Opens a modal material editor for the quote line or delivery-note line being edited, then writes
 * the editor's results back into the manager's DataSet. Each method reads the selected rate and
 * client, builds a MaterialDocument in the shared _mat field from the matching _editingRow field,
 * and shows it with the main window disabled. Only when the editor reports GoodClosed are the
 * row's non-null fields copied onto the table row with the same Id, after which drawings, the line
 * list and totals are refreshed in that order. Disposal, re-enabling the main window and clearing
 * busyIndicator happen whether or not the edit was accepted.
 */
using Sys.CoreGestor.DAL.Documents;
using System.Windows;
using System.Windows.Controls;
using TelleZo.Controls;
using System.Windows.Threading;
using Telerik.Windows.Controls;

namespace TelleZo.Editors.Documents
{
    /// <summary>
    /// Lógica de interacción para Documents.xaml
    /// </summary>
    public partial class Documents : Grid
    {
        #region IniciControlPressupost
        /// <summary>
        /// Abre el editor de material para la línea del presupuesto y aplica los cambios a la línea
        /// </summary>
        private void EditMatPressupost()
        {
            // Both values stay null when nothing is selected in the rate or client search
            // controls, and the editor then receives null for them.
            int? tarifaId = null;
            long? clientId = null;

            // The unboxing cast assumes the rate control's SelectedItem holds a boxed int; a boxed
            // value of any other type would make the cast throw InvalidCastException.
            if (searchingControlTarifa.SelectedItem != null)
                tarifaId = (int)searchingControlTarifa.SelectedItem;
            // Same rule for the client control: SelectedItem must hold a boxed long for this cast
            // to succeed.
            if (searchingControlClients.SelectedItem != null)
                clientId = (long)searchingControlClients.SelectedItem;

            // The editor works on _editingRowPressupost, so that field must be set before this
            // method runs. The last argument is the Tancat value of the manager's current quote
            // row, whereas the albarán version always passes false in that position.
            _mat = new MaterialDocument(_editingRowPressupost, Sys.CoreGestor.BLL.Documents.Document.TipusDocument.Pressupost, tarifaId, clientId, false, _gestorPressupost.FilaPressupost.Tancat);
            // The main window stays disabled for the whole time the editor is open and is only
            // enabled again near the end of this method.
            Application.Current.MainWindow.IsEnabled = false;

            // Owner and ShowInTaskbar are set before ShowDialog so that they are already in effect
            // when the dialog window opens.
            _mat.Owner = Application.Current.MainWindow;
            _mat.ShowInTaskbar = false;
            // ShowDialog blocks until the editor closes, so every line after it sees the row
            // exactly as the editor left it.
            _mat.ShowDialog();
            // GoodClosed gates all write-back and refresh work. When it is false nothing is copied
            // or redrawn, but the dialog is still disposed and the window is still re-enabled
            // below.
            if (_mat.GoodClosed)
            {
                // Runs only for an accepted edit, and it runs before any field is copied back.
                ModificarEstat();
                // Each field is copied only when it is non-null in the edited row, so a null never
                // overwrites the stored value. For example, if the editor sets Quantitat to 3 and
                // leaves Descompte null, the table row gets Quantitat 3 and keeps its earlier
                // Descompte. Every assignment looks up the row again by Id_PressupostVendaLinia.
                // That Id must exist in PressupostosVendaLinies, because a typed FindBy returns
                // null when the Id is not found.
                if (!_editingRowPressupost.IsAltNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).Alt = _editingRowPressupost.Alt;
                if (!_editingRowPressupost.IsAlternativaNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).Alternativa = _editingRowPressupost.Alternativa;
                if (!_editingRowPressupost.IsAmpleNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).Ample = _editingRowPressupost.Ample;
                if (!_editingRowPressupost.IsAprobadNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).Aprobad = _editingRowPressupost.Aprobad;
                if (!_editingRowPressupost.IsDescompteNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).Descompte = _editingRowPressupost.Descompte;
                if (!_editingRowPressupost.IsDescripcioNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).Descripcio = _editingRowPressupost.Descripcio;
                if (!_editingRowPressupost.IsId_ArticleNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).Id_Article = _editingRowPressupost.Id_Article;
                if (!_editingRowPressupost.IsId_ColorNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).Id_Color = _editingRowPressupost.Id_Color;
                if (!_editingRowPressupost.IsId_ProveidorNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).Id_Proveidor = _editingRowPressupost.Id_Proveidor;
                if (!_editingRowPressupost.IsId_SerieNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).Id_Serie = _editingRowPressupost.Id_Serie;
                if (!_editingRowPressupost.IsImagenSourceNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).ImagenSource = _editingRowPressupost.ImagenSource;
                if (!_editingRowPressupost.IsImatgeNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).Imatge = _editingRowPressupost.Imatge;
                if (!_editingRowPressupost.IsImportCostOriginalNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).ImportCostOriginal = _editingRowPressupost.ImportCostOriginal;
                if (!_editingRowPressupost.IsImportDescompteNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).ImportDescompte = _editingRowPressupost.ImportDescompte;
                if (!_editingRowPressupost.IsImportIvaNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).ImportIva = _editingRowPressupost.ImportIva;
                if (!_editingRowPressupost.IsImportLiniaNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).ImportLinia = _editingRowPressupost.ImportLinia;
                if (!_editingRowPressupost.IsImportModelNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).ImportModel = _editingRowPressupost.ImportModel;
                if (!_editingRowPressupost.IsImportModelOriginalNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).ImportModelOriginal = _editingRowPressupost.ImportModelOriginal;
                if (!_editingRowPressupost.IsImportUnitariNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).ImportUnitari = _editingRowPressupost.ImportUnitari;
                if (!_editingRowPressupost.IsImportUnitariOriginalNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).ImportUnitariOriginal = _editingRowPressupost.ImportUnitariOriginal;
                if (!_editingRowPressupost.IsIvaPercentatgeNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).IvaPercentatge = _editingRowPressupost.IvaPercentatge;
                // Posicio is the only field here copied without a null check, so reading it
                // assumes the edited row holds a value. A null column read through a typed DataSet
                // accessor throws StrongTypingException.
                _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).Posicio = _editingRowPressupost.Posicio;
                if (!_editingRowPressupost.IsQuantitatNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).Quantitat = _editingRowPressupost.Quantitat;
                if (!_editingRowPressupost.IsReferenciaArticleNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).ReferenciaArticle = _editingRowPressupost.ReferenciaArticle;
                if (!_editingRowPressupost.IsUbicacioNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).Ubicacio = _editingRowPressupost.Ubicacio;
                if (!_editingRowPressupost.IsWizardNull())
                    _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).Wizard = _editingRowPressupost.Wizard;

                // The refreshes run only after every field has been copied, so the drawings and
                // the line list are rebuilt from the updated table row.
                DibuixosPressupost();
                RefreshLiniesPressupost();

                // The totals refresh comes last and receives the editor's ChangedPrice value
                // unchanged.
                RefreshTotalPressupost(_mat.ChangedPrice);

            }
            // Disposes the editor on both the accepted and the rejected path. The _mat field still
            // references the disposed instance afterwards.
            _mat.Dispose();
            // Re-enables the main window that was disabled before the dialog was shown.
            Application.Current.MainWindow.IsEnabled = true;

            // This method clears busyIndicator but never sets it; clearing happens only after the
            // dialog has closed and the main window is enabled again.
            busyIndicator.IsBusy = false;
        }
        #endregion

        #region IniciControlAlbara
        /// <summary>
        /// Abre el editor de material para la línea del albarán y aplica los cambios a la línea
        /// </summary>
        private void EditMatAlbara()
        {
            // Same rate and client lookup as the quote version: both values stay null when their
            // search control has no selection, and the casts require a boxed int and a boxed long.
            int? tarifaId = null;
            long? clientId = null;

            if (searchingControlTarifa.SelectedItem != null)
                tarifaId = (int)searchingControlTarifa.SelectedItem;
            if (searchingControlClients.SelectedItem != null)
                clientId = (long)searchingControlClients.SelectedItem;

            // Uses _editingRowAlbara with document type Albara, so that field must be set before
            // the call. The last argument is the constant false, not a value read from the
            // document row.
            _mat = new MaterialDocument(_editingRowAlbara, Sys.CoreGestor.BLL.Documents.Document.TipusDocument.Albara, tarifaId, clientId, false, false);
            // The main window is disabled here and only enabled again near the end of the method.
            Application.Current.MainWindow.IsEnabled = false;

            _mat.Owner = Application.Current.MainWindow;
            _mat.ShowInTaskbar = false;
            // ShowDialog blocks until the editor closes, so the copy below always reads the row
            // after editing.
            _mat.ShowDialog();
            // Without GoodClosed the albarán table is left unchanged and no refresh runs, but
            // cleanup still follows.
            if (_mat.GoodClosed)
            {
                // Called before the field copy, and only when the edit was accepted.
                ModificarEstat();
                // Non-null fields are copied onto the AlbaransVendaLinies row found again by
                // Id_AlbaranVendaLinia each time, so that Id must exist in the table. Compared
                // with the quote version, Alternativa and Aprobad are not copied here.
                if (!_editingRowAlbara.IsAltNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Alt = _editingRowAlbara.Alt;
                if (!_editingRowAlbara.IsAmpleNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Ample = _editingRowAlbara.Ample;
                if (!_editingRowAlbara.IsDescompteNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Descompte = _editingRowAlbara.Descompte;
                if (!_editingRowAlbara.IsDescripcioNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Descripcio = _editingRowAlbara.Descripcio;
                if (!_editingRowAlbara.IsId_ArticleNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Id_Article = _editingRowAlbara.Id_Article;
                if (!_editingRowAlbara.IsId_ColorNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Id_Color = _editingRowAlbara.Id_Color;
                if (!_editingRowAlbara.IsId_ProveidorNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Id_Proveidor = _editingRowAlbara.Id_Proveidor;
                if (!_editingRowAlbara.IsId_SerieNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Id_Serie = _editingRowAlbara.Id_Serie;
                if (!_editingRowAlbara.IsImagenSourceNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImagenSource = _editingRowAlbara.ImagenSource;
                if (!_editingRowAlbara.IsImatgeNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Imatge = _editingRowAlbara.Imatge;
                if (!_editingRowAlbara.IsImportCostOriginalNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportCostOriginal = _editingRowAlbara.ImportCostOriginal;
                if (!_editingRowAlbara.IsImportDescompteNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportDescompte = _editingRowAlbara.ImportDescompte;
                if (!_editingRowAlbara.IsImportIvaNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportIva = _editingRowAlbara.ImportIva;
                if (!_editingRowAlbara.IsImportLiniaNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportLinia = _editingRowAlbara.ImportLinia;
                if (!_editingRowAlbara.IsImportModelNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportModel = _editingRowAlbara.ImportModel;
                if (!_editingRowAlbara.IsImportModelOriginalNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportModelOriginal = _editingRowAlbara.ImportModelOriginal;
                if (!_editingRowAlbara.IsImportUnitariNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportUnitari = _editingRowAlbara.ImportUnitari;
                if (!_editingRowAlbara.IsImportUnitariOriginalNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportUnitariOriginal = _editingRowAlbara.ImportUnitariOriginal;
                if (!_editingRowAlbara.IsIvaPercentatgeNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).IvaPercentatge = _editingRowAlbara.IvaPercentatge;
                // Unlike the quote version, Posicio is null-checked here, so a null position in
                // the edited row leaves the stored position unchanged.
                if (!_editingRowAlbara.IsPosicioNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Posicio = _editingRowAlbara.Posicio;
                if (!_editingRowAlbara.IsQuantitatNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Quantitat = _editingRowAlbara.Quantitat;
                if (!_editingRowAlbara.IsReferenciaArticleNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ReferenciaArticle = _editingRowAlbara.ReferenciaArticle;
                if (!_editingRowAlbara.IsUbicacioNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Ubicacio = _editingRowAlbara.Ubicacio;
                if (!_editingRowAlbara.IsWizardNull())
                    _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).Wizard = _editingRowAlbara.Wizard;

                // Drawings, then the line list, then totals are refreshed after the copy, the same
                // order used for quotes.
                DibuixosAlbara();
                RefreshLiniesAlbara();

                // Receives the editor's ChangedPrice value unchanged.
                RefreshTotalAlbara(_mat.ChangedPrice);

            }
            // Cleanup runs on both paths: the editor is disposed, but _mat keeps its reference to
            // it.
            _mat.Dispose();
            Application.Current.MainWindow.IsEnabled = true;

            // busyIndicator is cleared only after the main window has been enabled again.
            busyIndicator.IsBusy = false;
        }
        #endregion
    }
}
