using System;
using System.Windows.Controls;
using System.ComponentModel;

namespace TelleZo.Validators
{
    /// <summary>
    /// Summary description for MimezoValidatorNotNullComboBox.
    /// </summary>
    public class MimezoValidatorNotNullComboBox : ValidationRule
    {
        /// <summary>
        /// Delegado principal para el método Validate de los validatos
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public delegate bool PostValidationEventHandler(MimezoValidatorNotNullComboBox sender, System.EventArgs e);

        string _name = string.Empty;
        private string _errorMessage;
        private object _value;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }

        public object Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Evento de control de validación, se ejecuta como una opcion de validación externa
        /// </summary>
        [Description("Evento de control de validación, se ejecuta como una opcion de validación externa")]
        [Browsable(true)]
        [Category("MimezoEventsValidators")]
        public event PostValidationEventHandler PostValidation;

        /// <summary>
        /// Null, blank text, or "-1" (after trimming) counts as no selection and fails.
        /// PostValidation can then only turn a pass into a failure.
        /// </summary>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            ValidationResult vr = new ValidationResult(true, null);

            string _value = (value ?? string.Empty).ToString();
            if ((_value.Trim().Length == 0) || (_value.Trim() == "-1"))
            {
                vr = new ValidationResult(false, ErrorMessage);
            }

            // Set before raising PostValidation so handlers can read the value being validated.
            this._value = value;
            // With several subscribers, only the last handler's return value counts.
            if (PostValidation != null && (!PostValidation(this, new EventArgs())))
            {
                vr = new ValidationResult(false, ErrorMessage);
            }

            return vr;
        }

        /// <summary>
        /// Valida que el Valor no se null
        /// </summary>
        /// <param name="value">Objeto a validar</param>
        /// <returns></returns>
        public static bool IsValid(object value)
        {
            bool vr = true;

            string _value = (value ?? string.Empty).ToString();
            if ((_value.Trim().Length == 0) || (_value.Trim() == "-1"))
            {
                vr = false;
            }

            return vr;
        }
    }
}
