using System;
using System.Globalization;

namespace TelleZo.Validators
{
    /// <summary>
    /// Valida que el valor sea un número decimal.
    /// </summary>
    public static class MimezoValidatorDecimalValidator
    {
        /// <summary>
        /// Valida que el Valor sea un número decimal
        /// </summary>
        /// <param name="value">Objeto a validar (null o DBNull cuentan como vacío)</param>
        /// <param name="Nullable">Indica si un valor vacío es válido</param>
        public static bool IsValid(object value, bool Nullable)
        {
            string _value = (value == null || value == DBNull.Value) ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
            if (_value.Trim().Length == 0) return Nullable;
            decimal result;
            return decimal.TryParse(_value, NumberStyles.Number, CultureInfo.CurrentCulture, out result);
        }
    }
}
