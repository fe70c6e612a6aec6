using System;
using System.Globalization;

namespace TelleZo.Validators
{
    /// <summary>
    /// Valida que el valor sea un número entero dentro de un rango.
    /// </summary>
    public static class MimezoValidatorIntegerValidator
    {
        /// <summary>
        /// Valida que el Valor sea un entero entre minimum y maximum (ambos incluidos)
        /// </summary>
        /// <param name="value">Objeto a validar (null o DBNull cuentan como vacío)</param>
        /// <param name="Nullable">Indica si un valor vacío es válido</param>
        public static bool IsValid(object value, bool Nullable, int minimum, int maximum)
        {
            string _value = (value == null || value == DBNull.Value) ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
            if (_value.Trim().Length == 0) return Nullable;
            int result;
            return int.TryParse(_value, NumberStyles.Integer, CultureInfo.CurrentCulture, out result) && result >= minimum && result <= maximum;
        }
    }
}
