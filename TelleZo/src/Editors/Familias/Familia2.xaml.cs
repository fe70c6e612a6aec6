/*
 * Window for creating or editing an article family through gestorFamilias, with a search control
 * for picking the parent family from a list loaded into gestorFamiliasPare. The two-argument
 * constructor first starts a new family or loads an existing one, then binds the name box and the
 * parent search control to the same family row. Save checks the name binding and asks the manager
 * to persist. Cancel asks for confirmation only when the family dataset holds changes.
 */
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelleZo.Editors.Familias
{
    /// <summary>
    /// Lógica de interacción para Familia2.xaml
    /// </summary>
    public partial class Familia2 : Window
    {

        private Sys.CoreGestor.BLL.Families.Familia gestorFamilias = new Sys.CoreGestor.BLL.Families.Familia();
        private Sys.CoreGestor.BLL.Families.Familia gestorFamiliasPare = new Sys.CoreGestor.BLL.Families.Familia();

        /// <summary>
        /// Set only when an existing family was actually loaded; if loading fails,
        /// InitGestorsAndControls takes the new-family path.
        /// </summary>
        bool _modifing = false;

        /// <summary>
        /// Constructor sense paràmetres
        /// per a donar d'alta famílies
        /// </summary>
        public Familia2()
        {
            // Only builds the UI: no family row is created or bound by this constructor, so both
            // managers stay empty.
            InitializeComponent();
        }

        /// <summary>
        /// An Id_Familia of -1 starts a new family, with Id_FamiliaPare as its parent unless that
        /// is also -1; any other value loads that family for editing.
        /// </summary>
        public Familia2(long Id_Familia, long Id_FamiliaPare)
        {
            InitializeComponent();

            //Comprovem si Id_Familia=-1 (alta) o no és -1 (modificació)
            if (Id_Familia == -1)
                NewFamilia(Id_FamiliaPare);
            else
                ChangeFamilia(Id_Familia);

            InicialitzarSearching();

            // Must run after NewFamilia or ChangeFamilia, since it reads _modifing and binds to
            // gestorFamilias.FilaFamilia.
            InitGestorsAndControls();

        }

        /// <summary>
        /// Intenta una nova família filla de la que li ve passada per paràmetre
        /// </summary>
        /// <param name="Id_FamiliaPare"></param>
        private void NewFamilia(long Id_FamiliaPare)
        {
            //Inicialitzem el dataset de la familia i afegim dades bàsiques
            if (gestorFamilias.CreateNewMainObject())
            {
                //Comprovem si tenim paràmetre de familia pare i l'assignem
                if (Id_FamiliaPare != -1) gestorFamilias.FilaFamilia.Id_FamiliaPare = Id_FamiliaPare;
            }
        }

        /// <summary>
        /// Intenta posar la familia indicada per paràmetre
        /// </summary>
        /// <param name="Id_Familia"></param>
        private void ChangeFamilia(long Id_Familia)
        {
            gestorFamilias.fillFamilia(Id_Familia);
            if (gestorFamilias.Loaded) _modifing = true;
        }

        private void InicialitzarSearching()
        {
            searchingControlParent.Owner = this;
        }

        private void InitGestorsAndControls()
        {
            gestorFamiliasPare.SenseHerencia = true;
            gestorFamiliasPare.fillAllFamilies();


            Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles ds = new Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles();
            // When editing, the family's own row is filtered out of the parent list so it is not
            // offered as its own parent; e.g. editing Id_Familia 7 merges every row whose
            // Id_Familia is not 7.
            if (_modifing)
                ds.Merge(gestorFamiliasPare.DataSet.FamiliesVista.Select("Id_Familia <> " + gestorFamilias.FilaFamilia.Id_Familia) as Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.FamiliesVistaRow[]);
            else
                ds.Merge(gestorFamiliasPare.DataSet.FamiliesVista);

            txtNomFamilia.DataContext = gestorFamilias.FilaFamilia;


            searchingControlParent.Owner = this;
            searchingControlParent.BrowseDataSet = ds;
            searchingControlParent.RowBinding = gestorFamilias.FilaFamilia;
            searchingControlParent.ReBinding();

            // Discards any changes recorded on the loaded family while binding, so HasChanges in
            // BtnCancelar_Click reflects only what the user edits afterwards.
            if (_modifing) gestorFamilias.DataSet.RejectChanges();

        }
        #region Interior del Window

        /// <summary>
        /// First Validation!!!
        /// </summary>
        /// <returns>Validation Result</returns>
        private bool IsValidForm()
        {
            bool retVal = true;

            // Pushes the current text into the row first, so HasError reflects the binding's
            // validation of what is typed now rather than a stale value.
            txtNomFamilia.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            retVal = !txtNomFamilia.GetBindingExpression(TextBox.TextProperty).HasError;

            return retVal;
        }
        #endregion
        #region Eventos

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())
            {
                // Closes only when the manager reports a successful save; otherwise the window
                // stays open with the entered data intact.
                if (gestorFamilias.Save()) Close();
                else
                    //Missatge de no s'ha pogut desar...
                    MessageBox.Show(this, TelleZo.Resources.idiomas.idiomas.mb_familia_1);
            }
            else
            {
                MessageBox.Show(this, TelleZo.Resources.idiomas.idiomas.mb_familia_2);
            }
        }

        private void BtnCancelar_Click(object sender, RoutedEventArgs e)
        {
            // Unsaved changes need an OK before closing; the changes are not rejected here, the
            // window simply closes.
            if (gestorFamilias.DataSet.HasChanges())
            {
                if (MessageBox.Show(this, TelleZo.Resources.idiomas.idiomas.mb_familia_3, TelleZo.Resources.idiomas.idiomas.mb_confirmacion, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    Close();
                }
            }
            else Close();
        }

        #endregion

    }
}
