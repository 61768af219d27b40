using System;

using AE.RalreLia.IdCard.Internal;

namespace AE.RalreLia.IdCard
{
    /// <summary>
    /// This is a class for any exceptions returned by the Toolkit.
    /// </summary>
    public class ToolkitException : Exception
    {
        /// <summary>
        /// -1 marks attempts left as unknown. ToolkitAssert tests for the same value.
        /// </summary>
        const int UNDEFINED = -1;

        ExceptionType _exceptionType;

        // Holds value of Response element of Toolkit response TLV
        string _vgResponse;

        // This is the error code returned from the Toolkit.
        int _code = ErrorCodes.E_UNSPECIFIED_ERROR;
        // This holds the Pin verification attempts left if pin is not verified.
        int _attemptsLeft = UNDEFINED;

        public ToolkitException() : base() { }

        public ToolkitException(string message) : base(message) { }

        /// <summary>
        /// The message comes from ErrorCodes, so a code outside its table reads "Unknown exception
        /// occurred".
        /// </summary>
        public ToolkitException(int code) : base(ErrorCodes.GetErrorMessage(code)) { this._code = code; }

        /// <summary>
        /// Code keeps its default, E_UNSPECIFIED_ERROR, and the original exception becomes
        /// InnerException.
        /// </summary>
        public ToolkitException(Exception ex) : base(ex.Message, ex) { }

        public ToolkitException(string message, int code) : this(message) { this._code = code; }

        public ToolkitException(string message, int code, string response) : this(message, code) { this._vgResponse = response; }

        public ToolkitException(string message, int code, int attemptsLeft)
            : base(message)
        {
            _code = code;
            // Only a defined count sets CardPinError. Otherwise ExceptionType keeps the enum's
            // default value.
            if (attemptsLeft != UNDEFINED)
            {
                _attemptsLeft = attemptsLeft;
                _exceptionType = ExceptionType.CardPinError;
            }
        }

        public ToolkitException(string message, int code, int attemptsLeft, string response)
            : this(message, code, attemptsLeft)
        {
            _vgResponse = response;
        }

        public int Code
        {
            get
            {
                return this._code;
            }
        }

        public int AttemptsLeft
        {
            get
            {
                return this._attemptsLeft;
            }
        }

        public ExceptionType ExceptionType
        {
            get
            {
                return this._exceptionType;
            }
        }

        public string VGResponse
        {
            get
            {
                return this._vgResponse;
            }
        }
    }
}
