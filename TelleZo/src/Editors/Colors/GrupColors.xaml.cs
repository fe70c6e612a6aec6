/*
 * A window edits one GrupColors record through a business-layer gestor object that holds the
 * record in a DataSet. The constructor creates a new record when given -1, or else loads the one
 * with the given id, and binds the TxtNom box to the record's row. Accept pushes the box's text
 * into the row, checks the binding for errors, then saves and closes only if the save succeeds.
 * Cancel closes with FormResult false. On the window's second Unloaded event the user is asked
 * whether to save any pending changes. Dispose releases the gestor, event handlers, bindings and
 * button images.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace TelleZo.Editors.Colors
{
    public partial class GrupColors : Window
    {
        #region Atributs

        /// <summary>
        /// Set true only when an existing record loads. It stays false on the new-record path, and
        /// EstaCarregat reads it.
        /// </summary>
        private bool _loaded;
        private bool _carregat;
        private bool _formResult = false;
        private bool _canRejectChanges = false;
        private int _idGrupColors;
        /// <summary>
        /// Counts Unloaded events so that the save prompt runs on exactly the second one.
        /// </summary>
        private short _count = 0;
        private Sys.CoreGestor.BLL.GrupColors.GrupColors _gestorGrupColors = new Sys.CoreGestor.BLL.GrupColors.GrupColors();

        #endregion

        #region Propietats

        public bool FormResult
        {
            get { return _formResult;}
            set { _formResult = value; }
        }
        public bool EstaCarregat
        {
            get { return _loaded; }
            set { _loaded = value; }
        }

        
        #endregion

        #region Constructor
        /// <summary>
        /// With a positive id whose load fails, a message is shown and no DataContext is assigned,
        /// so TxtNom has no source row.
        /// </summary>
        public GrupColors(int IdGrupColors)
        {
            InitializeComponent();

            //Eventos ventana
             this.Unloaded += new RoutedEventHandler(GrupColors_Unloaded);
             this.Loaded += new RoutedEventHandler(GrupColors_Loaded);

            //INICIALIZAR ENTORNO DESDE EL CONSTRUCTOR
            _idGrupColors = IdGrupColors;

            //Comprueba si estamos modificando o creando un nieuvo registro
            if (_idGrupColors == -1)
            {
                //Crear nieuvo registro
                _gestorGrupColors.CreateNewMainObject();
                InicialitzarDataContext();
            }
            else
            {
                //Carga un registro existente
                _gestorGrupColors.fillGrupColors(_idGrupColors);
                if ((!_gestorGrupColors.Loaded))
                {
                    System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_grupcolors_1);
                    _loaded = false;
                }
                else
                {
                    _loaded = true;
                    InicialitzarDataContext();
                }
            }
        }
        #endregion

        #region Eventos

        private void GrupColors_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_carregat)
            {
                
            }
            _carregat=true;
        }
        /// <summary>
        /// The prompt only appears when _count reaches exactly 2. A third or later unload never
        /// asks again. Answering No leaves the changes unsaved in the DataSet.
        /// </summary>
        private void GrupColors_Unloaded(object sender, RoutedEventArgs e)
        {
            _count++;

            
            if (_count == 2)
            {
                // HasChanges covers the whole DataSet, not only TxtNom, so any modified table
                // triggers the question.
                if (_gestorGrupColors.DataSet.HasChanges())
                {
                    MessageBoxResult result = System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_grupcolors_2 + _gestorGrupColors.FilaGrupColors.Nom + TelleZo.Resources.idiomas.idiomas.mb_quieres_guardar_los_cambios, TelleZo.Resources.idiomas.idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                    if (result == MessageBoxResult.Yes)
                    {
                        _gestorGrupColors.Save();
                    }
                }
            }
        }
        /// <summary>
        /// Only TxtNom receives the row as its DataContext. The property it binds to is set in
        /// markup.
        /// </summary>
        private void InicialitzarDataContext()
        {
            //INICIALIZAR DATACONTEXT
            TxtNom.DataContext = _gestorGrupColors.FilaGrupColors;
        }

        /// <summary>
        /// UpdateSource writes the current text into the row now, so any binding validation runs
        /// before HasError is read. For example, a rejected value makes HasError true, and Accept
        /// then neither saves nor closes.
        /// </summary>
        private bool IsValidForm()
        { 
            bool valid =true;

             TxtNom.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            valid = !TxtNom.GetBindingExpression(TextBox.TextProperty).HasError;


            return valid; 
        }
 

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())
            {
                // If Save returns false the window stays open and FormResult stays false, so the
                // user can retry or cancel.
                _formResult = _gestorGrupColors.Save();
                if(_formResult) this.Close();
            }
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            if (_canRejectChanges) _gestorGrupColors.FilaGrupColors.RejectChanges();
            // The caller can read FormResult after the window closes to tell a save from a cancel.
            FormResult = false;
            this.Close();
        }

         public void Dispose()
        {
               // Runs the full cleanup path, then requests a garbage collection.
               Dispose(true);
               GC.Collect();
        }

        #region IDisposable Members
        private bool disposed = false;
        /// <summary>
        /// The disposed flag makes repeat calls do nothing. Cleanup only happens when disposing is
        /// true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Guards against a null gestor before releasing it.
                    if (_gestorGrupColors != null)
                        _gestorGrupColors.Dispose();

                    //elimina controladores de eventos para liberar posibles asignaciones de memoria

                    //BTNS
                    BtAcceptar.Click -= new RoutedEventHandler(BtAcceptar_Click);
                    BtCancelar.Click -= new RoutedEventHandler(BtCancelar_Click);

                    //FORM
                    this.MouseLeftButtonDown -= new MouseButtonEventHandler(Window_MouseLeftButtonDown);

                    //elimina atributos bindings
                    //LABELS
                    BindingOperations.ClearBinding(LbTitol, TextBlock.TextProperty);
                    BindingOperations.ClearBinding(LbNom, TextBlock.TextProperty);
                    //TEXTBOXES
                    BindingOperations.ClearBinding(TxtNom, TextBox.TextProperty);

                    //BUTTONS
                    BindingOperations.ClearBinding(BtAcceptarText, TextBlock.TextProperty);
                    BindingOperations.ClearBinding(BtCancelarText, TextBlock.TextProperty);

                    //elimina imagenes para liberar memoria
                    BtAcceptarImage.Source = null;
                    BtCancelarImage.Source = null;
                                    

                }
            }
            // Set even when disposing is false, so later calls skip all cleanup.
            disposed = true;
        }
        #endregion
        #endregion
    
    }
}
