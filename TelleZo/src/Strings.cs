using System;
using System.Globalization;
using System.Text;

namespace TelleZo
{
    /// <summary>
    /// VB-style string helpers. They do no range or null checks. Left, Right and Mid use Substring,
    /// so a length or start beyond the string, or a negative one, throws
    /// ArgumentOutOfRangeException. A null string throws NullReferenceException. For example,
    /// Right("abc", 5) computes start 3 - 5 = -2 and throws. IsNumeric reads the value with
    /// invariant culture and NumberStyles.Any. That accepts a '.' decimal point, ',' as a thousands
    /// separator, surrounding spaces, a sign, parentheses, an exponent and a currency symbol. So
    /// "1,000.5" and "(3)" count as numeric, while "1,5" is read as 15. A null argument becomes an
    /// empty string and returns false. Asc encodes with ISO-8859-1, which is one byte per
    /// character, so the result is the code of the first character. Characters above 255 have no
    /// Latin-1 byte and come back as the fallback '?' code. Asc with a null or empty string yields
    /// no bytes, and indexing [0] throws IndexOutOfRangeException.
    /// </summary>
    class Strings
    {
        //
        // Summary:
        //     Returns the left part of a string.
        //
        // Parameters:
        //   param:
        //     String expression from which the left part is returned.
        //
        //   length:
        //     Numeric expression indicating how many characters to return. If 0, a zero-length
        //     string is returned.
        //
        // Returns:
        //     Returns a string containing a specified number of characters from the left side
        //     of a string.
        public static string Left(string param, int length)
        {
            //we start at 0 since we want to get the characters starting from the
            //left and with the specified lenght and assign it to a variable
            string result = param.Substring(0, length);
            //return the result of the operation
            return result;
        }
        //
        // Summary:
        //     Returns a specified number of characters from the right side of a string.
        //
        // Parameters:
        //   param:
        //     String expression from which the rightmost characters are returned.
        //
        //   length:
        //     Numeric expression indicating how many characters to return. If 0, a zero-length
        //     string is returned.
        //
        // Returns:
        //     Returns a string containing a specified number of characters from the right
        //     side of a string.
        public static string Right(string param, int length)
        {
            //start at the index based on the lenght of the sting minus
            //the specified lenght and assign it a variable
            string result = param.Substring(param.Length - length, length);
            //return the result of the operation
            return result;
        }
        //
        // Summary:
        //     Returns a specific number of characters from a string.
        //
        // Parameters:
        //   param:
        //     String expression from which characters are returned.
        //
        //   startIndex:
        //     Numeric expression of type Integer. Zero based char position in param at which
        //     the part to be taken begins.
        //
        //   length:
        //     Numeric expression. Number of characters to return.
        //
        // Returns:
        //     Returns a string containing a specified number of characters from a string.
        public static string Mid(string param, int startIndex, int length)
        {
            //start at the specified index in the string ang get N number of
            //characters depending on the lenght and assign it to a variable
            string result = param.Substring(startIndex, length);
            //return the result of the operation
            return result;
        }
        //
        // Summary:
        //     Returns a string containing all characters from a string starting at a position.
        //
        // Parameters:
        //   param:
        //     String expression from which characters are returned.
        //
        //   startIndex:
        //     Numeric expression of type Integer. Zero based char position in param at which
        //     the part to be taken begins.
        //
        // Returns:
        //     Returns a string containing the characters from the start position to the end
        //     of the string.
        public static string Mid(string param, int startIndex)
        {
            //start at the specified index and return all characters after it
            //and assign it to a variable
            string result = param.Substring(startIndex);
            //return the result of the operation
            return result;
        }
        //
        // Summary:
        //     Returns a string holding the character whose Unicode value is the specified value.
        //
        // Parameters:
        //   n:
        //     Required. An integer from 0 through 65535 representing the code point of a character.
        //
        // Returns:
        //     Returns a string holding the character whose Unicode value is the specified value.
        public static string Chr(int n)
        {
            //return the character with the specified code
            string result = ((char)n).ToString();
            // The cast keeps only the low 16 bits in an unchecked context, so Chr(65601) gives "A"
            // (65601 - 65536 = 65) and negative values wrap around.
            return result;
        }
        //
        // Summary:
        //     Indicates whether an expression evaluates to a numeric value.
        //
        // Parameters:
        //   Expression:
        //     Required. An Object. Any Object expression.
        //
        // Returns:
        //     True if the whole of Expression can be parsed as a number; otherwise, False.
        public static bool IsNumeric(object Expression)
        {
            //we assume that the expression is double
            //so we use the double.TryParse method to it will properly
            //result as double and compare with our assumption of the object
            var isNum = double.TryParse(Convert.ToString(Expression),
                                        NumberStyles.Any, NumberFormatInfo.InvariantInfo, out double retNum);
            //return the result of the operation
            return isNum;
        }

        //
        // Summary:
        //     Returns the character code corresponding to a character.
        //
        // Parameters:
        //   src:
        //     Required. Any valid Char.
        //for CONTROLS CODE, please see https://docs.microsoft.com/en-us/cpp/c-language/ascii-chart?view=vs-2019
        // Returns:
        //     Returns the character code corresponding to a character.
        public static byte Asc(char src)
        {
            //return the byte representation of the char.
            return System.Text.ASCIIEncoding.GetEncoding("iso-8859-1").GetBytes(src.ToString() ?? "")[0];
        }
        //
        // Summary:
        //     Returns the character code corresponding to the first character of a string.
        //
        // Parameters:
        //   src:
        //     Required. Any valid String expression. Doesn't accept string with more 
        //     than 1 character (chars).
        //for CONTROLS CODE, please see https://docs.microsoft.com/en-us/cpp/c-language/ascii-chart?view=vs-2019
        // Returns:
        //     Returns the character code corresponding to a character.
        public static byte Asc(string src)
        {
            //simply returns the first value in the byte representation of a string
            //the string is expected to have a lenght of 1
            return System.Text.ASCIIEncoding.GetEncoding("iso-8859-1").GetBytes(src ?? "")[0];
        }
    }
}
