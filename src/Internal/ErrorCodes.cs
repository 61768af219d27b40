using System.Collections.Generic;

namespace AE.RalreLia.IdCard.Internal
{
    /// <summary>
    /// This class holds all the common Toolkit infrastructure error codes.
    /// </summary>
    public class ErrorCodes
    {
        /// <summary>
        /// Built lazily on the first read of Messages and stays null until then.
        /// </summary>
        private static Dictionary<int, string> messages;

        public const int E_UNSPECIFIED_ERROR = 1000;
        public const int E_INVALID_ARGUMENT = 1001;
        public const int E_INVALID_XML_FORMAT = 1002;
        public const int E_CARD_NOT_CONNECTED = 1003;

        /// <summary>
        /// Only the four codes declared here have entries. Native status codes are not in this
        /// table.
        /// </summary>
        protected static Dictionary<int, string> Messages
        {
            get
            {
                if (messages == null)
                {
                    messages = new Dictionary<int, string>();
                    messages.Add(E_UNSPECIFIED_ERROR, "Unspecified error");
                    messages.Add(E_INVALID_ARGUMENT, "Invalid argument provided");
                    messages.Add(E_INVALID_XML_FORMAT, "Invalid Toolkit response XML format");
                    messages.Add(E_CARD_NOT_CONNECTED, "Card not connected");
                }

                return messages;
            }
        }

        /// <summary>
        /// This method returns common error message corresponding to the given code.
        /// </summary>
        /// <param name="code">Error code</param>
        /// <returns>Toolkit error message</returns>
        public static string GetErrorMessage(int code)
        {
            string message = null;

            if (Messages.TryGetValue(code, out message))
            {
                return message;
            }

            // Any code missing from the table gets this fixed text, never an exception.
            return "Unknown exception occurred";
        }
    }
}
