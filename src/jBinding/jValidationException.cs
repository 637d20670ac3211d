/*
 * Exception for validation failures that carries a jValidationResultType along with the message,
 * set to Error when only a message is given.
 */
using System;

namespace solbeBex.Client.Presentation.jBinding
{
    /// <summary>
    /// Ошибка валидации, если значение входного параметра для валидации кидает ошибку.
    /// </summary>
    public class jValidationException : Exception
    {
        private readonly jValidationResultType _type;
        private readonly string _message;

        public jValidationException(string message)
            : this(jValidationResultType.Error, message)
        {
        }

        public jValidationException(jValidationResultType type, string message)
        {
            _type = type;
            _message = message;
        }

        public jValidationResultType Type { get { return _type; } }

        /// <summary>
        /// Hides Exception.Message instead of overriding it. Through an Exception reference,
        /// Message gives the base class text, because the message is never passed to the base
        /// constructor; ToString returns this one.
        /// </summary>
        public string Message { get { return _message; } }

        #region Overrides of Exception

        public override string ToString()
        {
            return Message;
        }

        #endregion
    }
}
