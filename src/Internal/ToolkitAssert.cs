using System;
using System.Runtime.InteropServices;

namespace AE.RalreLia.IdCard.Internal
{
    /// <summary>
    /// This class asserts whether the Toolkit operation is successful or not by
    /// checking the return status codes.
    /// </summary>
    public class ToolkitAssert
    {
        /// <summary>
        /// NotNullOrEmpty asserts the string parameter.
        /// </summary>
        /// <param name="argumentValue">Parameter value</param>
        /// <param name="argumentName">Parameter name</param>
        public static void NotNullOrEmpty(string argumentValue, string argumentName)
        {
            // Empty counts the same as null. Both raise E_INVALID_ARGUMENT with the parameter name
            // in the message.
            if (string.IsNullOrEmpty(argumentValue))
            {
                throw new ToolkitException(argumentName + " must not be null or empty",
                    ErrorCodes.E_INVALID_ARGUMENT);
            }
        }

        /// <summary>
        /// NotNegativeOrZero asserts the integer parameter.
        /// </summary>
        /// <param name="argumentValue">Parameter value</param>
        /// <param name="argumentName">Parameter name</param>
        public static void NotNegativeOrZero(int argumentValue, string argumentName)
        {
            // Zero is rejected along with negatives, so 1 is the smallest accepted value.
            if (argumentValue <= 0)
            {
                throw new ToolkitException(argumentName + " value must be greater than zero",
                    ErrorCodes.E_INVALID_ARGUMENT);
            }
        }

        /// <summary>
        /// NotNullOrEmpty asserts the byte[] parameter.
        /// </summary>
        /// <param name="argumentValue">Parameter value</param>
        /// <param name="argumentName">Parameter name</param>
        public static void NotNullOrEmpty(byte[] argumentValue, string argumentName)
        {
            // A zero-length array is rejected the same as null.
            if (argumentValue == null || argumentValue.Length == 0)
            {
                throw new ToolkitException(argumentName + " must not be null or empty",
                    ErrorCodes.E_INVALID_ARGUMENT);
            }
        }

        /// <summary>
        /// NotNull asserts the object parameter.
        /// </summary>
        /// <param name="argumentValue">Parameter value</param>
        /// <param name="argumentName">Parameter name</param>
        public static void NotNull(object argumentValue, string argumentName)
        {
            if (argumentValue == null)
            {
                throw new ToolkitException(argumentName + " must not be null",
                    ErrorCodes.E_INVALID_ARGUMENT);
            }
        }

        /// <summary>
        /// Success checks the operation status and depending on the status
        /// decides whether to throw error or to return on success.
        /// </summary>
        /// <param name="code">Operation status</param>
        public static void Success(int code)
        {
            // Zero is the only success status, and any other value throws. When the native side
            // has no text for a code, the exception carries E_UNSPECIFIED_ERROR and the original
            // code is not kept.
            if (code != 0)
            {
                string message = Toolkit.GetStatusMessage(code);
                if (string.IsNullOrEmpty(message))
                {
                    throw new ToolkitException(ErrorCodes.E_UNSPECIFIED_ERROR);
                }

                throw new ToolkitException(
                    message,
                    code);
            }
        }


        /// <summary>
        /// This method throws the exception with response in it.
        /// </summary>
        /// <param name="code">Response status</param>
        /// <param name="buffer">Response buffer</param>
        /// <param name="bufferLength">Response buffer length</param>
        public static void Success(int code, IntPtr buffer, int bufferLength)
        {
            if (code != 0)
            {
                string message = Toolkit.GetStatusMessage(code);
                if (string.IsNullOrEmpty(message))
                {
                    throw new ToolkitException(ErrorCodes.E_UNSPECIFIED_ERROR);
                }

                string response = null;
                // The response text is copied here, before the caller's finally block frees the
                // buffer.
                if (bufferLength > 0)
                {
                    response = Marshal.PtrToStringAnsi(buffer, bufferLength);
                }

                throw new ToolkitException(message, code, response);
            }
        }

        /// <summary>
        /// This method check the operation status code and throws Toolkit exception.
        /// </summary>
        /// <param name="code">Operation status</param>
        /// <param name="attemptsLeft">Pin verification attempts left</param>
        public static void Success(int code, int attemptsLeft)
        {
            if (code != 0)
            {
                string message = Toolkit.GetStatusMessage(code);
                if (string.IsNullOrEmpty(message))
                {
                    throw new ToolkitException(ErrorCodes.E_UNSPECIFIED_ERROR);
                }

                // -1 matches ToolkitException's undefined marker. Any other value, including 0,
                // makes the exception a CardPinError.
                if (attemptsLeft != -1)
                {
                    throw new ToolkitException(message, code, attemptsLeft);
                }

                throw new ToolkitException(message, code);
            }
        }

        /// <summary>
        /// This method checks operation status code and throws Toolkit exception accordingly.
        /// </summary>
        /// <param name="code">Response status</param>
        /// <param name="isAttemptsLeft">Check whether attempts left parameter is to be
        /// considered or not in the Toolkit exception</param>
        /// <param name="value">Attempts left value or the value whether to consider the exception as AUTHORITY_ENFORCED</param>
        /// <param name="buffer">Response buffer</param>
        /// <param name="bufferLength">Response buffer length</param>
        public static void Success(int code, bool isAttemptsLeft, int value, IntPtr buffer, int bufferLength)
        {
            if (code != 0)
            {
                string message = Toolkit.GetStatusMessage(code);
                if (string.IsNullOrEmpty(message))
                {
                    throw new ToolkitException(ErrorCodes.E_UNSPECIFIED_ERROR);
                }

                // Without attempts, value acts as a flag. A value of 1 with a non-empty buffer
                // makes the buffer text the exception message in place of the status text, and
                // then no VGResponse is set.
                if (!isAttemptsLeft)
                {
                    if (value == 1
                        && bufferLength > 0)
                    {
                        throw new ToolkitException(Marshal.PtrToStringAnsi(buffer, bufferLength), code);
                    }

                    throw new ToolkitException(message, code);
                }

                string response = null;
                // In this branch value carries the PIN attempts left.
                int attemptsLeft = value;

                if (bufferLength > 0)
                {
                    response = Marshal.PtrToStringAnsi(buffer, bufferLength);
                }

                if (attemptsLeft != -1)
                {
                    throw new ToolkitException(message, code, attemptsLeft, response);
                }

                throw new ToolkitException(message, code, response);
            }
        }

        /// <summary>
        /// This method checks whether the given reader is null or not connected and throws an exception if so.
        /// </summary>
        /// <param name="cardReader">Card reader to be in a connected state</param>
        public static void Connected(CardReader cardReader)
        {
            // A null reader and a disconnected one both raise E_CARD_NOT_CONNECTED.
            if (cardReader == null || (!cardReader.IsConnected()))
            {
                throw new ToolkitException(ErrorCodes.E_CARD_NOT_CONNECTED);
            }
        }
    }
}
