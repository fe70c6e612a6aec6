/*
 * Dialog that records one payment against a receipt by editing a typed RebutsPagaments row in
 * place. The constructor opens an edit on the row and fills the amount and dates, either from the
 * receipt's open balance for a new payment or from the row when editing. The date pickers write to
 * the row as soon as they change, while the amount is written only on Acceptar. Acceptar commits
 * the row edit and sets GoodClosed, and Cancelar rolls the row back. DataGenerat, DataPagat and
 * Import expose the chosen values once the window has closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Sys.CoreGestor.DAL.Documents;
using Telerik.Windows.Controls;

namespace TelleZo.Editors.Documents
{
    /// <summary>
    /// Interaction logic for RebutsImport.xaml
    /// </summary>
    public partial class RebutsImport : Window, IComponentConnector
    {

        #region Public Properties

        #region GoodClosed

        /// <summary>
        /// True only after Acceptar has committed the row, and set false by Cancelar, so it tells
        /// the two button exits apart once the window is closed.
        /// </summary>
        public bool GoodClosed
        {
            set
            {
                _goodClosed = value;
            }

            get
            {
                return _goodClosed;
            }
        }
        #endregion GoodClosed
#region DataGenerat

        public DateTime DataGenerat
        {
            set
            {
                _dataGenerat = value;
            }

            get
            {
                return _dataGenerat;
            }
        }
        #endregion DataGenerat
#region DataPagat

        public DateTime DataPagat
        {
            set
            {
                _dataPagat = value;
            }

            get
            {
                return _dataPagat;
            }
        }
        #endregion DataPagat
#region Import

        public decimal Import
        {
            set
            {
                _import = value;
            }

            get
            {
                return _import;
            }
        }
        #endregion Import

        #endregion Public Properties

        #region Private Properties

        #endregion Private Properties

        #region Private Members

        private DSDocuments.RebutsPagamentsRow _rowPagament = null;
        /// <summary>
        /// _importRebut is the receipt total and _importRebuts is what has already been paid
        /// against it. Their difference is the open balance, used both as the default amount and as
        /// the cap.
        /// </summary>
        private decimal _importRebut = 0;
        private decimal _importRebuts = 0;
        private Boolean _editing = false;

        private bool _goodClosed = false;
        /// <summary>
        /// The generation date starts at today and follows the first date picker. _dataPagat stays
        /// at default(DateTime) until a payment date is picked.
        /// </summary>
        private DateTime _dataGenerat = DateTime.Today;
        private DateTime _dataPagat;
        private decimal _import = 0;
        private Boolean disposed = false;
        #endregion Private Members

        #region Private Methods

        #endregion Private Methods

        #region Events
        #endregion Events

        #region Public Methods

        #endregion Public Methods

        #region Internal Methods
        public RebutsImport(
            DSDocuments.RebutsPagamentsRow rowPagament,
            decimal ImportRebut,
            decimal ImportRebuts,
            Boolean editing)
        {
            this.InitializeComponent();

            _importRebut = ImportRebut;
            _importRebuts = ImportRebuts;
            _rowPagament = rowPagament;
            // The edit begun here is closed by EndEdit in Acceptar or by CancelEdit in Cancelar,
            // so the dates written to the row in the meantime can still be rolled back.
            _rowPagament.BeginEdit();
            _editing = editing;

            if (!editing)
            {
                // A new payment defaults to the receipt's open balance, e.g. receipt 100 with 60
                // already received gives 40.
                TxtPreu.Value = _importRebut - _importRebuts;
                TxtData.SelectedDate = DateTime.Today;
            }
            else
            {
                TxtPreu.Value = rowPagament.Import;
                TxtData.SelectedDate = rowPagament.DataPagament;
                // The paid-date column may be null, and the typed getter throws on a null value,
                // so the picker is filled only when a date exists.
                if (!rowPagament.IsDataPagatNull()) TxtDataPagat.SelectedDate = rowPagament.DataPagat;

            }
        }

        #endregion Internal Methods

        #region Control & Window Events

        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void TxtPreu_ValueChanged(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            // The handler is detached while it may reassign Value, so the cap doesn't re-enter
            // this handler. It is reattached at the end.
            TxtPreu.ValueChanged -= TxtPreu_ValueChanged;
            if (!_editing)
            {
                // Only new payments are capped. With a total of 100 and 60 already paid, entering
                // 55 is reset to 40. Edited payments keep whatever amount is entered.
                if (Convert.ToDecimal(TxtPreu.Value) > _importRebut - _importRebuts) TxtPreu.Value = _importRebut - _importRebuts;
            }
            TxtPreu.ValueChanged += TxtPreu_ValueChanged;
        }

        private void TxtData_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared picker leaves both the row and the stored date unchanged.
            if (!TxtData.SelectedDate.HasValue) return;
            _rowPagament.DataPagament = TxtData.SelectedDate.Value;
            _dataGenerat = TxtData.SelectedDate.Value;
           
        }

        private void TxtDataPagat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same rule as the generation date: clearing the picker keeps the previous paid date.
            if (!TxtDataPagat.SelectedDate.HasValue) return;
            _rowPagament.DataPagat = TxtDataPagat.SelectedDate.Value;
            _dataPagat = TxtDataPagat.SelectedDate.Value;

        }
        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {

            _import = Convert.ToDecimal(TxtPreu.Value);
            // Without a generation date, the row and _dataGenerat keep their last value.
            if (TxtData.SelectedDate.HasValue) _rowPagament.DataPagament = TxtData.SelectedDate.Value;
            if (TxtData.SelectedDate.HasValue) _dataGenerat = TxtData.SelectedDate.Value;
            if (TxtDataPagat.SelectedDate.HasValue) _dataPagat = TxtDataPagat.SelectedDate.Value;
            // The amount reaches the row only here, and EndEdit then commits every change made
            // since the constructor's BeginEdit.
            _rowPagament.Import = Convert.ToDecimal(TxtPreu.Value);

            _rowPagament.EndEdit();

                _goodClosed = true;
                this.Close();
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            // Restores the row's values from before BeginEdit, including any dates already written
            // by the picker handlers.
            _rowPagament.CancelEdit();
            _goodClosed = false;
            this.Close();
        }
        #endregion Control & Window Events


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(Boolean disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                }


            }

            this.disposed = true;
        }

        
    }
}
