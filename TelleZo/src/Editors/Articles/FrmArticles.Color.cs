/*
 * Releases what the articles editor holds once it is closed. It disposes the background worker and
 * articles manager, drops the row table and clears the drawing canvas. It then removes data
 * bindings from the form's text blocks, combo boxes and grid columns, and detaches the grid,
 * family-selector and worker event handlers so none of them keeps the form reachable. It also
 * defines a private colour record with two kinds of identifier, a long one and an int one, and an
 * equality check driven by whichever identifier is set.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace TelleZo.Editors.Articles
{
    /// <summary>
    /// Interaction logic for FrmArticles.xaml
    /// </summary>
    public partial class FrmArticles : Grid, IDisposable
    {

        /// <summary>
        /// Representa el metode de disposición de l'objecte
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(Boolean disposing)
        {
            // After the first call the flag is set, so any later call skips all the release steps.
            if (!disposed)
            {
                // Managed objects are touched only when disposing is true; with false, the method
                // just records that it has been disposed.
                if (disposing)
                {
                    if (_backgroundWorker != null)
                        _backgroundWorker.Dispose();

                    if (_gestorArticles != null)
                        _gestorArticles.Dispose();

                    // Dropping the reference lets the table be collected. The canvas clearing that
                    // follows goes through the Dispatcher, so it is queued to run on the UI thread
                    // at Normal priority after this method returns.
                    if (_rowTable != null)
                        _rowTable = null;
                    //Netejem el Canvas i els objectes creats
                    Dispatcher.BeginInvoke(new Action(() => CanvasDibuix.Children.Clear()),
                       System.Windows.Threading.DispatcherPriority.Normal,
                       new object[] { }
                   );


                    //Netejem els bindings
                    #region OTROS
                    BindingOperations.ClearBinding(TxtReferencia, TextBlock.TextProperty);
                    // Clearing each binding detaches the control from its source object, so the
                    // source no longer updates this form and the form does not hold the source
                    // alive.
                    BindingOperations.ClearBinding(TxtDescripcio, TextBlock.TextProperty);
                    BindingOperations.ClearBinding(TxtNumFulles, TextBlock.TextProperty);
                    BindingOperations.ClearBinding(TxtDescripcio, TextBlock.TextProperty);
                    BindingOperations.ClearBinding(TxtGruixVidre, TextBlock.TextProperty);
                    BindingOperations.ClearBinding(TxtLlarg, TextBlock.TextProperty);
                    BindingOperations.ClearBinding(TxtKg, TextBlock.TextProperty);
                    BindingOperations.ClearBinding(TxtAlt, TextBlock.TextProperty);
                    BindingOperations.ClearBinding(TxtProfunditat, TextBlock.TextProperty);
                    BindingOperations.ClearBinding(CmbTipusMaterial, ComboBox.SelectedValueProperty);
                    // The family selector is disposed here, in the middle of the binding cleanup;
                    // its ValueChanged handler is detached further down.
                    selectorFamilia.Dispose();
                    BindingOperations.ClearBinding(CmbTipusCalcul, ComboBox.SelectedValueProperty);
                    BindingOperations.ClearBinding(CmbPartida, ComboBox.SelectedValueProperty);
                    BindingOperations.ClearBinding(TxtPressupost, TextBlock.TextProperty);

                    // These bindings belong to the supplier grid columns; the groups below cover
                    // the price columns and the price-table columns.
                    BindingOperations.ClearBinding(Id_ArticleProveidor, TextBlock.TextProperty);
                    BindingOperations.ClearBinding(ColIdProveidor, TextBlock.TextProperty);
                    BindingOperations.ClearBinding(ColPerDefecte, ToggleButton.IsCheckedProperty);
                    BindingOperations.ClearBinding(ColProveidor, Selector.SelectedValueProperty);

                    BindingOperations.ClearBinding(ColProveedor, Selector.SelectedValueProperty);
                    BindingOperations.ClearBinding(ColSerie, Selector.SelectedValueProperty);
                    BindingOperations.ClearBinding(ColTarifa, Selector.SelectedValueProperty);
                    BindingOperations.ClearBinding(ColGrupColors, Selector.SelectedValueProperty);
                    BindingOperations.ClearBinding(ColPrecioCoste, TextBlock.TextProperty);
                    BindingOperations.ClearBinding(ColDto, TextBlock.TextProperty);
                    BindingOperations.ClearBinding(ColGrupColorsBase, Selector.SelectedValueProperty);
                    BindingOperations.ClearBinding(ColDif, TextBlock.TextProperty);

                    BindingOperations.ClearBinding(Id_Proveidor, TextBlock.TextProperty);
                    BindingOperations.ClearBinding(Id_Serie, Selector.SelectedValueProperty);
                    BindingOperations.ClearBinding(Id_Tarifa, Selector.SelectedValueProperty);
                    BindingOperations.ClearBinding(ColGrupColors2, Selector.SelectedValueProperty);
                    BindingOperations.ClearBinding(Id_GrupColorBase, Selector.SelectedValueProperty);
                    BindingOperations.ClearBinding(Diferencial, TextBlock.TextProperty);

                    #endregion

                    //Netejem events
                    RadGridPreus.Items.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ItemsPreus_CollectionChanged);
                    // Removing a handler through a newly built delegate works because delegates
                    // compare equal by target and method. Without these removals the grids would
                    // keep references to this form's handlers.
                    RadGridPreus.DataLoading -= new EventHandler<GridViewDataLoadingEventArgs>(RadGridPreus_DataLoading);
                    RadGridPreus.SelectionChanged -= new EventHandler<SelectionChangeEventArgs>(RadGridPreus_SelectionChanged);
                    RadGridPreus.MouseDoubleClick -= new MouseButtonEventHandler(RadGridPreus_MouseDoubleClick);


                    RadGridTablaPrecios.Items.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ItemsTaules_CollectionChanged);

                    RadGridProveidors.DataLoading -= new EventHandler<GridViewDataLoadingEventArgs>(RadGridProveidors_DataLoading);
                    RadGridProveidors.MouseDoubleClick -= new MouseButtonEventHandler(RadGridProveidors_MouseDoubleClick);
                    RadGridProveidors.RowLoaded -= new EventHandler<RowLoadedEventArgs>(RadGridProveidors_RowLoaded);
                    RadGridProveidors.SelectionChanged -= new EventHandler<SelectionChangeEventArgs>(RadGridProveidors_SelectionChanged);

                    RadGridTablas.DataLoading -= new EventHandler<GridViewDataLoadingEventArgs>(RadGridTablas_DataLoading);
                    RadGridTablas.MouseDoubleClick -= new MouseButtonEventHandler(RadGridTablas_MouseDoubleClick);
                    RadGridTablas.SelectionChanged -= new EventHandler<SelectionChangeEventArgs>(RadGridTablas_SelectionChanged);

                    selectorFamilia.ValueChanged -= new TelleZo.Controls.FamiliesTree.ValueChangedEventHandler(selectorFamilia_ValueChanged);

                    // The worker's handlers are detached after the worker itself was disposed
                    // above.
                    _backgroundWorker.DoWork -= _backgroundWorker_DoWork;
                    _backgroundWorker.RunWorkerCompleted -= _backgroundWorker_RunWorkerCompleted;
                }
            }

            // Set whether or not disposing was true, which is why a second call does nothing.
            disposed = true;
        }

        /// <summary>
        /// A failed image load is handled here with no action, so the failure stops at this
        /// handler.
        /// </summary>
        private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {

        }

        /// <summary>
        /// Holds one colour entry, identified either by a long Id or by an int Id_Int. The unused
        /// identifier stays at -1, and Equals relies on that.
        /// </summary>
        private class Color
        {
            private long _id;
            public long Id { get { return _id; } set { _id = value; } }

            private int _id_int;
            public int Id_Int { get { return _id_int; } set { _id_int = value; } }

            private int _id_Color;
            public int Id_Color { get { return _id_Color; } set { _id_Color = value; } }

            private bool _perDefecte;
            public bool PerDefecte { get { return _perDefecte; } set { _perDefecte = value; } }

            private string _nom;
            public string Nom { get { return _nom; } set { _nom = value; } }

            private string _descripcio;
            public string Descripcio { get { return _descripcio; } set { _descripcio = value; } }

            private string _rGB;
            public string RGB { get { return _rGB; } set { _rGB = value; } }

            /// <summary>
            /// With both ids at -1, Equals finds neither id set and returns false, even when the
            /// object is compared with itself.
            /// </summary>
            public Color()
            {
                _id = -1; _id_int = -1; _id_Color = -1; _perDefecte = false; _nom = ""; _descripcio = ""; _rGB = "";

            }

            /// <summary>
            /// The compiler chooses this overload or the int one from the static type of the first
            /// argument. A long variable lands here and sets Id while Id_Int stays -1.
            /// </summary>
            public Color(long id, int id_Color, bool perDefecte, string nom, string descripcio, string rGB)
            {
                _id = id; _id_int = -1; _id_Color = id_Color; _perDefecte = perDefecte; _nom = nom; _descripcio = descripcio; _rGB = rGB;
            }
            /// <summary>
            /// An int argument such as the literal 5 picks this overload: Id_Int becomes 5 and Id
            /// stays -1.
            /// </summary>
            public Color(int id, int id_Color, bool perDefecte, string nom, string descripcio, string rGB)
            {
                _id = -1; _id_int = id; _id_Color = id_Color; _perDefecte = perDefecte; _nom = nom; _descripcio = descripcio; _rGB = rGB;
            }

            public override bool Equals(object obj)
            {
                // Starts as false, so any exception caught below, or an object with neither id
                // set, gives "not equal".
                bool iguals = false;
                try
                {
                    // A non-Color argument throws InvalidCastException. A null argument casts to
                    // null, and its first property read throws NullReferenceException. A null
                    // name, description or RGB in this object also throws. The catch turns each of
                    // these into false.
                    Color c = (Color)obj;
                    // The long Id wins when it is set. The int Id_Int is checked only when Id is
                    // -1. Both branches also compare Id_Color, PerDefecte, Nom, Descripcio and
                    // RGB.
                    if (_id > -1)
                        iguals = _id.Equals(c.Id) && _id_Color.Equals(c.Id_Color) && _perDefecte.Equals(c.PerDefecte) &&
                                _nom.Equals(c.Nom) && _descripcio.Equals(c.Descripcio) && _rGB.Equals(c.RGB);
                    else
                        if (_id_int > -1)
                        iguals = _id_int.Equals(c.Id_Int) && _id_Color.Equals(c.Id_Color) && _perDefecte.Equals(c.PerDefecte) &&
                                _nom.Equals(c.Nom) && _descripcio.Equals(c.Descripcio) && _rGB.Equals(c.RGB);
                }
                catch
                {

                }

                return iguals;
            }

            public override Int32 GetHashCode()
            {
                return base.GetHashCode();
            }


            /// <summary>
            /// Returns the default type-name text, not any field value.
            /// </summary>
            public override String ToString()
            {
                return base.ToString();
            }
        }

    }
}
