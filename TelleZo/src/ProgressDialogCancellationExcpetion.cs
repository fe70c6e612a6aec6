/*
 * A serializable Exception subclass with the usual constructors, plus one that builds its message
 * through string.Format.
 */
namespace TelleZo {
    using System;
    using System.Runtime.Serialization;
    [Serializable()]
    class ProgressDialogCancellationExcpetion : Exception
    {
        public ProgressDialogCancellationExcpetion(): base() { }
        public ProgressDialogCancellationExcpetion(string message): base(message) { }
        public ProgressDialogCancellationExcpetion(string message, Exception innerException): base(message, innerException) { }
        /// <summary>
        /// The message is string.Format(format, arg). A placeholder index beyond the supplied
        /// arguments makes string.Format throw FormatException.
        /// </summary>
        public ProgressDialogCancellationExcpetion(string format, params string[] arg): base(string.Format(format, arg)) { }
        protected ProgressDialogCancellationExcpetion(SerializationInfo info, StreamingContext context): base(info, context) { }
    }
}
