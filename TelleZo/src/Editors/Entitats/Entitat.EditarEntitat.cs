using TelleZo.Resources.idiomas;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.FormesPagaments;
using Sys.CoreGestor.BLL.Projectes;
using Sys.CoreGestor.BLL.Tarifes;
using Sys.CoreGestor.DAL.FormesPagaments;
using Sys.CoreGestor.DAL.Projectes;
using Sys.CoreGestor.DAL.Tarifes;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace TelleZo.Editors.Entitats
{
    public partial class Entitat : Grid
    {
        /// <summary>
        /// S'encarrega de mirar si ja esta obert
        /// </summary>
        public void EditarEntitat()
        {
            int aux = 0;
            string titol = "";
            string tag = "";

            switch (_tipusentitat)
            {
                case (int)FunctionsMimezo.TipusEntitat.Client:
                    // The record is loaded before the title is built, because the title reads
                    // NomFiscal from the freshly filled FilaEntitat row.
                    _gestorClients.fillClient(_id);
                    // The searched name is the type prefix plus Id, and it must match the pane
                    // Name built further down from tag + Id. If either side changes, the open tab
                    // is never found and a duplicate opens on every call.
                    aux = Functions.BuscarDocument(RadPaneGroup, "Client" + Id);
                    titol = TelleZo.Resources.idiomas.idiomas.cliente + " " + _gestorClients.FilaEntitat.NomFiscal;
                    tag = "Client";
                    break;
                case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                    _gestorProveidors.fillProveidor(_id);
                    aux = Functions.BuscarDocument(RadPaneGroup, "Proveidor" + Id);
                    titol = TelleZo.Resources.idiomas.idiomas.proveedor + " " + _gestorProveidors.FilaEntitat.NomFiscal;
                    tag = "Proveidor";
                    break;
                case (int)FunctionsMimezo.TipusEntitat.Comercial:
                    _gestorComercials.fillComercial(_id);
                    aux = Functions.BuscarDocument(RadPaneGroup, "Comercial" + Id);
                    titol = TelleZo.Resources.idiomas.idiomas.comercial + " " + _gestorComercials.FilaEntitat.NomFiscal;
                    tag = "Comercial";
                    break;
                case (int)FunctionsMimezo.TipusEntitat.Banc:
                    // Banks are loaded with an int key, so _id is cast here, unlike the other
                    // three entity types.
                    _gestorBancs.fillBanc((int)_id);
                    aux = Functions.BuscarDocument(RadPaneGroup, "Banc" + Id);
                    titol = TelleZo.Resources.idiomas.idiomas.banco + " " + _gestorBancs.FilaEntitat.NomFiscal;
                    tag = "Banc";
                    break;
            }

            // A result of zero or less counts as "not open", so a new pane is built; any positive
            // value is used as a position in RadPaneGroup.Items.
            if (aux <= 0)
            {
                #region 2n
                RadDocumentPane documentPane2 = new RadDocumentPane();
                // The new editor is given the same RadPaneGroup, so its own EditarEntitat calls
                // search and add tabs in this group rather than a separate one.
                Entitat ed = new TelleZo.Editors.Entitats.Entitat(Id, _id_Entitat, TipusEntitat);
                ed.RadPaneGroup = RadPaneGroup;

                // The pane is locked in the centre dock, so it can't be closed, floated or pinned
                // by the user.
                documentPane2.CanUserClose = false; //Indico que el RadDocumentPane no es pugui tancar per pantalla
                documentPane2.CanFloat = false; //Indico que el RadDocumentPane no es pugui moure per pantalla esl serveixa per bloquejar-lo i que estigi com té que estar
                documentPane2.CanUserPin = false; //No premiteixo que es pugui movel
                documentPane2.Header = titol; //li poso un Header

                // This Name is the key later searched by BuscarDocument, for example "Client" and
                // Id 12 give "Client12". The tag values must stay equal to the prefixes passed in
                // the switch above.
                documentPane2.Name = tag + Id.ToString(); //Li poso nom
                documentPane2.Content = ed; //Contingut

                // The pane is docked at the centre of the document group, next to any other open
                // entity tabs.
                RadPaneGroup.AddItem(documentPane2, Telerik.Windows.Controls.Docking.DockPosition.Center); //L'afageixo
                #endregion

            }
            else
            {
                // aux is used directly as an index into Items, so it has to be the position that
                // BuscarDocument found in this same group.
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[aux];
            }
        }

        /// <summary>
        /// Omplo tots els Combos de les Columnes
        /// </summary>
        private void InitializeColumnsDocument()
        {
            //Projectes
            using (Projecte projectes = new Projecte())
            {
                projectes.fillAllProjectes();
                // One Projectes table feeds the project lookup columns of the quotes, orders and
                // delivery notes grids. A single load serves all three.
                PresProjecte.ItemsSource = ((DSProjectes)projectes.DataSet).Projectes;
                PedProjecte.ItemsSource = ((DSProjectes)projectes.DataSet).Projectes;
                AlbProjecte.ItemsSource = ((DSProjectes)projectes.DataSet).Projectes;
            }

            //Tarifes
            using (Tarifa tarifa = new Tarifa())
            {
                tarifa.fillAllTarifes();
                PresId_Tarifa.ItemsSource = tarifa.DataSet.Tarifes;
                // "Nom" and "Id_Tarifa" must match the column names of the Tarifes table.
                // Otherwise the combo shows no text, or stores no value in the row.
                PresId_Tarifa.DisplayMemberPath = "Nom";
                PresId_Tarifa.SelectedValueMemberPath = "Id_Tarifa";

                PedId_Tarifa.ItemsSource = tarifa.DataSet.Tarifes;
                PedId_Tarifa.DisplayMemberPath = "Nom";
                PedId_Tarifa.SelectedValueMemberPath = "Id_Tarifa";

                AlbId_Tarifa.ItemsSource = tarifa.DataSet.Tarifes;
                AlbId_Tarifa.DisplayMemberPath = "Nom";
                AlbId_Tarifa.SelectedValueMemberPath = "Id_Tarifa";
            }

            //FormaPagament
            using (FormaPagament formaPagament = new FormaPagament())
            {
                formaPagament.fillAllFormesPagaments();
                PresId_FormaPagament.ItemsSource = formaPagament.DataSet.FormesPagaments;
                // "NomFormaPagament" and "Id_FormaPagament" must match the FormesPagaments table
                // columns. The selected value is the id that gets written to the document row.
                PresId_FormaPagament.DisplayMemberPath = "NomFormaPagament";
                PresId_FormaPagament.SelectedValueMemberPath = "Id_FormaPagament";

                PedId_FormaPagament.ItemsSource = formaPagament.DataSet.FormesPagaments;
                PedId_FormaPagament.DisplayMemberPath = "NomFormaPagament";
                PedId_FormaPagament.SelectedValueMemberPath = "Id_FormaPagament";

                AlbId_FormaPagament.ItemsSource = formaPagament.DataSet.FormesPagaments;
                AlbId_FormaPagament.DisplayMemberPath = "NomFormaPagament";
                AlbId_FormaPagament.SelectedValueMemberPath = "Id_FormaPagament";
            }

            //EstatRebut
            EstatRebutPendent.ItemsSource = Document.getListEstatRebut();
            EstatRebutPendent.DisplayMemberPath = "Nom";
            // Rows store the receipt state in "EstatRebut", and "Nom" is only the displayed text.
            EstatRebutPendent.SelectedValueMemberPath = "EstatRebut";

            EstatRebutPagat.ItemsSource = Document.getListEstatRebut();
            EstatRebutPagat.DisplayMemberPath = "Nom";
            EstatRebutPagat.SelectedValueMemberPath = "EstatRebut";
        }

        /// <summary>
        /// Creo els AggregateFunctions per totes les columnes que necisiten dades de tipus MONEDA
        /// </summary>
        private void InicialitzarFooters()
        {
            #region ImportBaseModificat
            //ImportBaseModificat
            SumFunction sumaImportBase = new SumFunction();
            // The sum reads the field as decimal, so the bound column must hold decimal values for
            // the total to be computed.
            sumaImportBase.SourceFieldType = typeof(decimal);//Indico el tipu de dada de la columna
            // "{0:c}" formats the total as currency in the current culture. For example 1234.5 is
            // shown with that culture's currency symbol and decimals.
            sumaImportBase.ResultFormatString = "{0:c}";//Indico el tipo de salida
            // SourceField names the row field to sum, not the column. Every grid that shares this
            // function must expose a field called "ImportBaseModificat".
            sumaImportBase.SourceField = "ImportBaseModificat";//Indico la columna que ha de fer la Agregatefunction

            PresImportBase.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            // The collection is cleared before adding, so calling this method again leaves one sum
            // per footer instead of stacking repeated totals.
            PresImportBase.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            // The same SumFunction instance is added to the columns of several grids. Changing its
            // properties changes the footer of all of them.
            PresImportBase.AggregateFunctions.Add(sumaImportBase); //Li poso la SumFunction

            PedImportBase.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            PedImportBase.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            PedImportBase.AggregateFunctions.Add(sumaImportBase); //Li poso la SumFunction

            AlbImportBase.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            AlbImportBase.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            AlbImportBase.AggregateFunctions.Add(sumaImportBase); //Li poso la SumFunction

            FacImportBase.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            FacImportBase.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            FacImportBase.AggregateFunctions.Add(sumaImportBase); //Li poso la SumFunction

            // The paid invoices column also sums "ImportBaseModificat", so its footer is the base
            // amount total of the rows in that grid.
            FacImportBasePagada.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            FacImportBasePagada.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            FacImportBasePagada.AggregateFunctions.Add(sumaImportBase); //Li poso la SumFunction
            #endregion

            #region ImportIva
            //ImportIva
            SumFunction sumaIva = new SumFunction();
            sumaIva.SourceFieldType = typeof(decimal);//Indico el tipu de dada de la columna
            sumaIva.ResultFormatString = "{0:c}";//Indico el tipo de salida
            // "ImportIva" must exist on the rows of all five grids that use this function.
            sumaIva.SourceField = "ImportIva";//Indico la columna que ha de fer la Agregatefunction

            PresImportIva.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            PresImportIva.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            PresImportIva.AggregateFunctions.Add(sumaIva); //Li poso la SumFunction

            PedImportIva.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            PedImportIva.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            PedImportIva.AggregateFunctions.Add(sumaIva); //Li poso la SumFunction

            AlbImportIva.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            AlbImportIva.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            AlbImportIva.AggregateFunctions.Add(sumaIva); //Li poso la SumFunction

            FacImportIva.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            FacImportIva.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            FacImportIva.AggregateFunctions.Add(sumaIva); //Li poso la SumFunction

            FacImportIvaPagada.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            FacImportIvaPagada.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            FacImportIvaPagada.AggregateFunctions.Add(sumaIva); //Li poso la SumFunction
            #endregion

            #region ImportRetencio
            //ImportRetencio
            SumFunction sumaRetencio = new SumFunction();
            sumaRetencio.SourceFieldType = typeof(decimal);//Indico el tipu de dada de la columna
            sumaRetencio.ResultFormatString = "{0:c}";//Indico el tipo de salida
            // The retention columns are named ...Retencio, but they sum the "ImportRetencio" field
            // of each row.
            sumaRetencio.SourceField = "ImportRetencio";//Indico la columna que ha de fer la Agregatefunction

            PresRetencio.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            PresRetencio.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            PresRetencio.AggregateFunctions.Add(sumaRetencio); //Li poso la SumFunction

            PedRetencio.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            PedRetencio.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            PedRetencio.AggregateFunctions.Add(sumaRetencio); //Li poso la SumFunction

            AlbRetencio.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            AlbRetencio.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            AlbRetencio.AggregateFunctions.Add(sumaRetencio); //Li poso la SumFunction

            FacRetencio.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            FacRetencio.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            FacRetencio.AggregateFunctions.Add(sumaRetencio); //Li poso la SumFunction

            FacRetencioPagada.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            FacRetencioPagada.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            FacRetencioPagada.AggregateFunctions.Add(sumaRetencio); //Li poso la SumFunction
            #endregion

            #region Import
            //Import
            SumFunction sumaImport = new SumFunction();
            sumaImport.SourceFieldType = typeof(decimal);//Indico el tipu de dada de la columna
            sumaImport.ResultFormatString = "{0:c}";//Indico el tipo de salida
            // "Import" is the field summed in every total column below, including the pending and
            // paid receipt grids.
            sumaImport.SourceField = "Import";//Indico la columna que ha de fer la Agregatefunction

            PresImport.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            PresImport.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            PresImport.AggregateFunctions.Add(sumaImport); //Li poso la SumFunction

            PedImport.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            PedImport.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            PedImport.AggregateFunctions.Add(sumaImport); //Li poso la SumFunction

            AlbImport.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            AlbImport.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            AlbImport.AggregateFunctions.Add(sumaImport); //Li poso la SumFunction

            FacImport.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            FacImport.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            FacImport.AggregateFunctions.Add(sumaImport); //Li poso la SumFunction

            FacImportPagada.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            FacImportPagada.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            FacImportPagada.AggregateFunctions.Add(sumaImport); //Li poso la SumFunction

            // The pending receipts footer shows the total "Import" of the rows currently in that
            // grid.
            ImportPendent.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            ImportPendent.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            ImportPendent.AggregateFunctions.Add(sumaImport); //Li poso la SumFunction

            ImportPagat.FooterTextAlignment = TextAlignment.Right; //Li indico l'alineament del text a la dreta
            ImportPagat.AggregateFunctions.Clear(); //Esborro totel les funcions que pugui tenir
            ImportPagat.AggregateFunctions.Add(sumaImport); //Li poso la SumFunction
            #endregion
        }
    }
}
