using System;
using System.Windows;
using System.Windows.Controls;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.BLL.Security;
using TelleZo.Resources.idiomas;
using Sys.CoreGestor.BLL.Documents;

namespace TelleZo.Editors.Documents
{
    /// <summary>
    /// Makes the next document of an order (a delivery note or an invoice) or of a delivery note
    /// (an invoice): the user picks the kind, then its numbering and number in SeleccioNumeracio.
    /// FormResult is true when the new document was created; its id, type, numbering and number
    /// are then given to the editor that opens it.
    /// </summary>
    public class GenerarDocument : Window, IDisposable
    {
        private readonly int _tipusDocument;
        private readonly long _id_Document;

        public bool FormResult { get; private set; }
        public long Id_DocumentNou { get; private set; }
        public int Id_TipusDocumentNou { get; private set; }
        public int Id_Numeracio { get; private set; }
        public string NumeroDocument { get; private set; }

        /// <param name="tipusDocument">2 for an order, 3 for a delivery note.</param>
        public GenerarDocument(int tipusDocument, long id_Document)
        {
            _tipusDocument = tipusDocument;
            _id_Document = id_Document;

            Title = idiomas.generar_documento;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(10) };
            if (tipusDocument == (int)Document.TipusDocument.Comanda) panel.Children.Add(Boto(idiomas.albaran, 3));
            panel.Children.Add(Boto(idiomas.factura, 4));
            Button cancelar = new Button { Content = idiomas.cancelar, Margin = new Thickness(4), MinWidth = 100, IsCancel = true };
            cancelar.Click += (s, e) => Close();
            panel.Children.Add(cancelar);
            Content = panel;
        }

        private Button Boto(string text, int tipusNou)
        {
            Button boto = new Button { Content = text, Margin = new Thickness(4), MinWidth = 100 };
            boto.Click += (s, e) => Generar(tipusNou);
            return boto;
        }

        /// <summary>Asks for the numbering of the new document, creates it from this one and closes.</summary>
        private void Generar(int tipusNou)
        {
            SeleccioNumeracio seleccio = new SeleccioNumeracio(tipusNou);
            seleccio.Owner = this;
            seleccio.ShowDialog();
            bool numerat = seleccio.FormResult;
            int id_Numeracio = seleccio.Id_Numeracio;
            string numero = seleccio.NumeroDocument;
            seleccio.Dispose();
            if (!numerat) return;

            long id_Usuari = UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa;
            bool creat;
            long id_Nou = 0;
            if (tipusNou == 3)
            {
                using (AlbaraVenda albara = new AlbaraVenda())
                {
                    creat = albara.CreateNewAlbaranFromComanda(_id_Document, id_Usuari, id_Numeracio, numero);
                    if (creat) id_Nou = albara.FilaDocument.Id_Document;
                }
            }
            else
            {
                using (FacturaVenda factura = new FacturaVenda())
                {
                    creat = _tipusDocument == (int)Document.TipusDocument.Albara
                        ? factura.CreateNewFacturaFromAlbaran(_id_Document, id_Usuari, id_Numeracio, numero)
                        : factura.CreateNewFacturaFromComanda(_id_Document, id_Usuari, id_Numeracio, numero);
                    if (creat) id_Nou = factura.FilaDocument.Id_Document;
                }
            }

            if (!creat)
            {
                MessageBox.Show(idiomas.mb_documents_15, idiomas.mb_generar, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            FormResult = true;
            Id_DocumentNou = id_Nou;
            Id_TipusDocumentNou = tipusNou;
            Id_Numeracio = id_Numeracio;
            NumeroDocument = numero;
            Close();
        }

        public void Dispose()
        {
            Content = null;
        }
    }
}
