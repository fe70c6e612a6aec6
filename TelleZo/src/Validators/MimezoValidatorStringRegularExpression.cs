using System;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.ComponentModel;


namespace TelleZo.Validators
{
    /// <summary>
    /// Summary description for MimezoValidatorStringRegularExpression.
    /// </summary>
    public class MimezoValidatorStringRegularExpression : ValidationRule
    {
        /// <summary>
        /// Delegado principal para el método Validate de los validatos
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        public delegate bool PostValidationEventHandler(MimezoValidatorStringRegularExpression sender, System.EventArgs e);
        
        string _name = string.Empty;
        private string _errorMessage;
        private string _regExpDefinition;
        private bool _nullable;
        private object _value;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public bool Nullable
        {
            get { return _nullable; }
            set { _nullable = value; }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }

        public string RegularExpressionDefinition
        {
            get { return _regExpDefinition; }
            set { _regExpDefinition = value; }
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
        /// When Nullable is true, the base check accepts any value, including text the pattern does
        /// not match. Otherwise blank text fails before the pattern is tried.
        /// </summary>
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            // The pattern is compiled on every call. A null RegularExpressionDefinition throws
            // here, even when Nullable is true.
            Regex exp = new Regex(_regExpDefinition);
            ValidationResult vr = new ValidationResult(true, null);

            string _value = (value ?? string.Empty).ToString();
            // IsMatch succeeds if the pattern matches anywhere in the text. Anchor the pattern
            // with ^ and $ to require the whole value to match.
            if ((!_nullable) && ((_value.Trim().Length == 0) || !exp.IsMatch(_value)))
            {
                vr = new ValidationResult(false, ErrorMessage);
            }

            this._value = value;
            // PostValidation can only add a failure. With several subscribers, the last handler's
            // result decides.
            if (PostValidation != null && (!PostValidation(this, new EventArgs())))
            {
                vr = new ValidationResult(false, ErrorMessage);
            }

            return vr;
        }

        /// <summary>
        /// Valida que el Valor sea del tipo que le digamos
        /// </summary>
        /// <param name="value">Objeto a validar</param>
        /// <param name="regExpPattern">Tipo de Validación a Procesar</param>
        /// <param name="Nullable">Indica si es nullable</param>
        /// <returns></returns>
        public static bool IsValid(object value, string regExpPattern, bool Nullable)
        {
            Regex exp = new Regex(regExpPattern);
            bool vr = true;

            string _value = (value ?? string.Empty).ToString();
            if ((!Nullable) && ((_value.Trim().Length == 0) || !exp.IsMatch(_value)))
            {
                vr = false;
            }

            return vr;
        }
    }
}
