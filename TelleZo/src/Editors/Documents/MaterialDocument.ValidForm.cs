/*
 * Validates the material form and lets the user drag the window. IsValidForm checks the enabled
 * search selectors in a fixed order and stops at the first empty one with a warning. When a model
 * is set, it then requires numeric values in whichever of TxtAmple and TxtAlt are shown.
 */
namespace TelleZo.Editors.Documents {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    public partial class MaterialDocument : System.Windows.Window {
        /// <summary>
        /// Returns true only when every check passes. Each failure shows one warning and skips the
        /// later checks, so the user sees one problem at a time.
        /// </summary>
        private bool IsValidForm() {
            bool valido = true;

            // A disabled selector is not required. A missing proveidor reports
            // mb_materialdocument_3, and serie and color are then never checked.
            if (searchingControlProveidor.IsEnabled) valido = valido && searchingControlProveidor.SelectedItem != null;
            if (valido) {
                // Reached only if proveidor passed. A missing serie reports mb_materialdocument_2.
                if (searchingControlSerie.IsEnabled) valido = valido && searchingControlSerie.SelectedItem != null;
                if (valido) {
                    // Reached only if serie passed. A missing color reports mb_materialdocument_1.
                    if (searchingControlColor.IsEnabled) valido = valido && searchingControlColor.SelectedItem != null;
                    if (!valido) {
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_materialdocument_1, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                } else {
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_materialdocument_2, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            } else {

                MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_materialdocument_3, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            if (valido) {
                // With _model null, the result depends on the selectors alone.
                if (_model != null) {
                    double double_out;
                    // When TxtAmple is hidden, only TxtAlt is checked, and only if it is visible.
                    if (TxtAmple.Visibility == Visibility.Hidden) {
                        if (TxtAlt.Visibility == Visibility.Visible) {
                            // The value must be non-null and its text must parse as a double in
                            // the current culture. For example, 2.5 passes and non-numeric text
                            // fails.
                            valido = TxtAlt.Visibility == Visibility.Visible && TxtAlt.Value != null && double.TryParse(TxtAlt.Value.ToString(), out double_out);
                            if (!valido) MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_materialdocument_falta_alto, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    } else {

                        // TxtAmple is checked first, and TxtAlt is checked only once TxtAmple
                        // passes.
                        valido = (TxtAmple.Visibility == Visibility.Visible && TxtAmple.Value != null && double.TryParse(TxtAmple.Value.ToString(), out double_out));
                        if (!valido) {
                            MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_materialdocument_falta_ancho, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Hand);
                        } else {
                            if (TxtAlt.Visibility == Visibility.Visible) {
                                valido = TxtAlt.Visibility == Visibility.Visible && TxtAlt.Value != null && double.TryParse(TxtAlt.Value.ToString(), out double_out);
                                if (!valido) MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_materialdocument_falta_alto, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                        }
                    }
                }
            }
            return valido;
        }
        /// <summary>
        /// DragMove needs the left button held, which this handler ensures. It moves the window
        /// when the user presses on any part that does not handle the click itself.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            this.DragMove();
        }
    }
}
