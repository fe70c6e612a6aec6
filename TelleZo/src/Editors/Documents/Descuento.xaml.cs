/*
 * Dialog that asks for a discount percentage and tells the caller whether it was accepted. On load
 * it shows the stored percent and puts focus in the box. Accept saves the typed value, sets the
 * accepted flag and closes; Cancel clears the flag and closes. After closing, callers read
 * GoodClosed and then Dto.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Telerik.Windows.Data;
using Telerik.Windows.Controls;
using System.Data.SqlClient;


namespace TelleZo.Editors.Documents
{
    /// <summary>
    /// Lógica de interacción para descuento.xaml
    /// </summary>
    public partial class Descuento : Window, IDisposable
    {
        #region Declaraciones

        /// <summary>
        /// Becomes true only in the Accept handler, so closing the window any other way leaves it
        /// false.
        /// </summary>
        private bool _goodClosed = false;
        /// <summary>
        /// Percent as typed, so 15 means 15%; it stays 0 until Accept stores a value.
        /// </summary>
        private decimal _descompte = 0;
        #endregion

        #region Propiedades


        public bool GoodClosed
        {
            get { return _goodClosed; }
        }

        /// <summary>
        /// The percent typed, as the fraction every discount is held in: 10 gives 0.10.
        /// </summary>
        public decimal Dto
        {
            get { return _descompte / 100; }
        }
        #endregion


        public Descuento()
        {
            this.InitializeComponent();
            TxtPercentatge.DataContext = this;
        }

        #region Gestión Formulario

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Shows the last stored percent, which is 0 on first open.
            TxtPercentatge.Value = _descompte;
            TxtPercentatge.Focus();
        }

        #endregion

        #region Gestión controles

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            // Goes through the value's text form, so typing 12.5 stores 12.5 and Dto then returns
            // 0.125.
            _descompte = decimal.Parse(TxtPercentatge.Value.ToString());
            _goodClosed = true;
            this.Close();

        }


        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            _goodClosed = false;
            this.Close();

        }




        #endregion

        #region IDisposable
        private bool disposed = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeated calls do nothing beyond the first.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                }
            }

            disposed = true;
        }
        #endregion

    }

}
