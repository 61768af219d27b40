using System;
using System.Globalization;
using System.Runtime.InteropServices;
using AE.RalreLia.IdCard.DataModels;
using AE.RalreLia.IdCard.Internal;

namespace AE.RalreLia.IdCard
{
    /// <summary>
    /// Represents operations on smart card reader.
    /// </summary>
    public class CardReader
    {
        /// <summary>
        /// Name of the card reader.
        /// </summary>
        private readonly string _name;

        /// <summary>
        /// Serial number of the reader.
        /// </summary>
        private readonly string _readerSerialNumber;

        /// <summary>
        /// Handle to reader.
        /// </summary>
        private int _handle;

        /// <summary>
        /// Disconnect handle value.
        /// </summary>
        private const int DISCONNECTED_HANDLE_VALUE = 0;

        /// <summary>
        /// Disconnect error return code.
        /// </summary>
        private const int DISCONNECT_CODE = 245;
        
        /// <summary>
        /// Empty finger data array.
        /// </summary>
        private readonly FingerData[] _emptyFingerDataArray = new FingerData[0];

        /// <summary>
        /// Constructor of CardReader class.
        /// </summary>
        /// <param name="cardReaderName">name of the card reader.</param>
        /// <param name="readerSerialNumber">serial number of the reader (not mandatory).</param>
        internal CardReader(string cardReaderName, string readerSerialNumber = null)
        {
            // A reader cannot be opened without a name, so an empty name is rejected here rather
            // than when the native connect call runs.
            if (string.IsNullOrEmpty(cardReaderName))
            {
                throw new ToolkitException(
                    "cardReaderName must not be null or empty",
                    ErrorCodes.E_INVALID_ARGUMENT);
            }

            _name = cardReaderName;

            // An empty serial number is stored as null, so ReaderSerialNumber is never an empty
            // string.
            if (!string.IsNullOrEmpty(readerSerialNumber))
            {
                _readerSerialNumber = readerSerialNumber;
            }
        }

        /// <summary>
        /// Name of the card reader.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Serial number of the reader.
        /// </summary>
        public string ReaderSerialNumber
        {
            get { return _readerSerialNumber; }
        }

        /// <summary>
        /// Provides connection status of the card manager with card reader.
        /// </summary>
        /// <returns>true if connected.</returns>
        internal bool IsConnected()
        {
            // Zero is the disconnected value (DISCONNECTED_HANDLE_VALUE); any other value counts
            // as an open native handle.
            return (_handle != DISCONNECTED_HANDLE_VALUE);
        }

        /// <summary>
        /// Check and close handle if reader is out.
        /// </summary>
        /// <param name="result">status and error code for checking.</param>
        private void CheckToDisconnectReader(int result)
        {
            // Only this one return code closes the handle; every other failure leaves the
            // connection open.
            if (result == DISCONNECT_CODE)
            {
                // Disconnect asserts a connection and calls native code itself. If either throws,
                // that exception replaces the failure of the original operation.
                Disconnect();
            }
        }

        /// <summary>
        /// Connect to card reader.
        /// </summary>
        /// <exception cref="ToolkitException">thrown when connecting
        /// to card reader fails.</exception>
        public void Connect()
        {
            int cardHandle = 0;

            try
            {
                // Reconnecting closes the previous handle first so it is not left open when the
                // field is overwritten.
                if (IsConnected())
                {
                    Disconnect();
                }

                ToolkitAssert.Success(
                    NativeMethods.ConnectNative( _name, ref cardHandle)
                );
                // The field is assigned only after the native call succeeds. A failed connect
                // after a disconnect therefore leaves the reader disconnected, never holding a
                // partial handle.
                _handle = cardHandle;                
            }
            catch (ToolkitException)
            {
                // ToolkitExceptions are rethrown unchanged so they are not wrapped twice; any
                // other exception is wrapped once below. Every public method here follows this
                // pattern.
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
        }

        /// <summary>
        /// Disconnect from card reader.
        /// </summary>
        /// <exception cref="ToolkitException">thrown when disconnecting
        /// from card reader fails.</exception>
        public void Disconnect()
        {
            try
            {
                ToolkitAssert.Connected(this);

                ToolkitAssert.Success(
                    NativeMethods.DisconnectNative(_handle)
                );

                // The handle is cleared only when the native disconnect succeeds. On failure the
                // reader still reports itself as connected.
                _handle = DISCONNECTED_HANDLE_VALUE;
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
        }

        /// <summary>
        /// Get interface type of the card reader.
        /// 1 for PC/SC interface, 2 for Serial interface.
        /// </summary>
        /// <returns>interface type of the card reader.</returns>
        /// <exception cref="ToolkitException">thrown when querying
        /// for interface type of the card reader fails.</exception>
        public int GetInterfaceType()
        {
            int interfaceType = 0;

            try
            {
                ToolkitAssert.Connected(this);

                int result =
                    NativeMethods.GetInterfaceTypeNative(_handle, ref interfaceType);
                // The reader check runs before Success so a dropped reader is disconnected even
                // though the call then throws.
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result);

                return interfaceType;
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
        }

        /// <summary>
        /// Get the secure messaging mode of the current card and reader.
        /// 0 for Unencrypted, 1 for HTTPS, 2 for CMS enveloping.
        /// </summary>
        /// <returns>Secure messaging mode of the card and reader.</returns>
        /// <exception cref="ToolkitException">thrown when querying
        /// for Secure messaging mode of the card fails.</exception>
        public int GetSMMode()
        {
            int smMode = 0;

            try
            {
                // This query takes no reader handle, so it does not require a connection.
                ToolkitAssert.Success(NativeMethods.GetSMModeNative(ref smMode));

                return smMode;
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
        }

        /// <summary>
        /// Set Nfc Authentication Parameters CNMRZ.
        /// </summary>
        /// <param name="mrzData">mrz data</param>
        /// <exception cref="ToolkitException">thrown when setting
        /// NFC authentication parameters fails.</exception>
        public void SetNfcAuthenticationParameters(string mrzData)
        {
            try
            {
                ToolkitAssert.NotNullOrEmpty(mrzData, "mrzData");
                ToolkitAssert.Connected(this);

                // The card number, birth date and expiry date parameters are passed as null so the
                // native side uses only the MRZ string.
                int result = 
                    NativeMethods.SetNfcAuthenticationParametersNative(_handle, null, null, null, mrzData);
                CheckToDisconnectReader(result);

                ToolkitAssert.Success(result);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
        }

        /// <summary>
        /// Set Nfc Authentication Parameters C=N,DOB,DOE.
        /// </summary>
        /// <param name="cardNumber">card number</param>
        /// <param name="dateOfBirth">date of birth</param>
        /// <param name="expiryDate">card expiry date</param>
        /// <exception cref="ToolkitException">thrown when setting
        /// NFC authentication parameters fails.</exception>
        public void SetNfcAuthenticationParameters(string cardNumber, string dateOfBirth, string expiryDate)
        {
            try
            {
                ToolkitAssert.NotNullOrEmpty(cardNumber, "cardNumber");
                ToolkitAssert.NotNullOrEmpty(dateOfBirth, "dateOfBirth");
                ToolkitAssert.NotNullOrEmpty(expiryDate, "expiryDate");
                ToolkitAssert.Connected(this);

                // The MRZ parameter is passed as null so the native side uses only the three
                // separate fields.
                int result = 
                    NativeMethods.SetNfcAuthenticationParametersNative(_handle, cardNumber, dateOfBirth, expiryDate, null);
                CheckToDisconnectReader(result);

                ToolkitAssert.Success(result);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
        }

        /// <summary>
        /// Check to see whether the Card is genuine AE Card or Not.
        /// </summary>
        /// <param name="requestId">unique request id for this operation</param>
        /// <returns>Toolkit response</returns>
        /// <exception cref="ToolkitException">thrown when card is not genuine</exception>
        public ToolkitResponse CheckCardStatus(string requestId)
        {
            string apiResponse = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;

            try
            {
                ToolkitAssert.NotNullOrEmpty(requestId, "requestId");
                ToolkitAssert.Connected(this);

                int result = NativeMethods.CheckCardStatusNative(
                    _handle, requestId, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                // The response pointer and length are passed along so the failure check can use
                // the native response buffer as well as the code.
                ToolkitAssert.Success(result, memPtr, responseLength);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    // The string is read for exactly responseLength bytes, so the native buffer
                    // does not have to be null-terminated. A zero length leaves the response null.
                    apiResponse = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return new ToolkitResponse(apiResponse);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                // Runs on success and on every failure path, so the native response buffer is
                // freed exactly once. This also covers a buffer returned together with an error
                // code.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Read card public data.
        /// </summary>
        /// <param name="requestId">Unique Request Id for this operation.</param>
        /// <param name="readNonModifiableData">Read Non Modifiable Data</param>
        /// <param name="readModifiableData">Read Modifiable Data</param>
        /// <param name="readPhotography">Read Photography</param>
        /// <param name="readSignatureImage">Read Signature Image</param>
        /// <param name="readAddress">Read Address</param>
        /// <returns>Public Data read from card.</returns>
        /// <exception cref="ToolkitException">thrown when reading public data fails.</exception>
        public CardPublicData ReadPublicData(string requestId, bool readNonModifiableData, bool readModifiableData, bool readPhotography, bool readSignatureImage, bool readAddress)
        {
            string publicData = null;
            IntPtr memPtr = IntPtr.Zero;
            int length = 0;

            try
            {
                ToolkitAssert.NotNullOrEmpty(requestId, "requestId");
                ToolkitAssert.Connected(this);

                // Each flag is sent to native code as 0 or 1.
                int result = NativeMethods.ReadPublicDataNative(_handle, requestId,
                    Convert.ToInt32(readNonModifiableData),
                    Convert.ToInt32(readModifiableData),
                    Convert.ToInt32(readPhotography),
                    Convert.ToInt32(readSignatureImage),
                    Convert.ToInt32(readAddress),
                    ref memPtr, ref length);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result, memPtr, length);

				//convert ptr to string buffer
                if (length > 0)
                {
                    publicData = Marshal.PtrToStringAnsi(memPtr, length);
                }

                return new CardPublicData(publicData);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Prepare response if Secure Messaging is enabled.
        /// </summary>
        /// <param name="requestId">Unique Request Id for this operation.</param>
        /// <returns>secured api request</returns>
        /// <exception cref="ToolkitException">thrown when preparing secured request fails.</exception>
        public string PrepareRequest(string requestId)
        {
            string securedRequest = null;
            IntPtr memPtr = IntPtr.Zero;
            int length = 0;

            try
            {
                //Check whether the request id is empty.
                ToolkitAssert.NotNullOrEmpty(requestId, "requestId");
                ToolkitAssert.Connected(this);

                int result =
                    NativeMethods.PrepareRequestNative(_handle, requestId, ref memPtr, ref length);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result);

                // The secured request text is returned only in CMS mode; in every other mode the
                // method returns null. The native buffer is still freed in the finally block.
                if ((int)SecureMessagingType.CMS == GetSMMode())
                {
                    if (length > 0)
                    {
                        securedRequest = Marshal.PtrToStringAnsi(memPtr, length);
                    }                    
                }

                return securedRequest;
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Read PKI Certificates from card.
        /// </summary>
        /// <param name="encodedPin">encoded pin value.</param>
        /// <returns>PKI Certificates read from card.</returns>
        public CardCertificates GetPkiCertificates(string encodedPin)
        {
            string pkiCertificates = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;
            int encodedPinLength = 0;
            // -1 marks that native code has not reported a remaining PIN attempt count. The count
            // is passed into the failure check below.
            int remainingAttempts = -1;

            try
            {
                ToolkitAssert.NotNullOrEmpty(encodedPin, "encodedPin");
                ToolkitAssert.Connected(this);

                //Calculate optbuf length to pass to native method.
                encodedPinLength = encodedPin.Length;

                int result = NativeMethods.GetPkiCertificatesNative(encodedPin, encodedPinLength, 
                   ref remainingAttempts, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result, true, remainingAttempts, memPtr, responseLength);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    pkiCertificates = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return new CardCertificates(pkiCertificates);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Authenticate PKI on card.
        /// </summary>
        /// <param name="encodedPin">PIN value.</param>
        /// <returns>Response of the ToolkitResponse type.</returns>
        /// <exception cref="ToolkitException">thrown when authenticating PKI fails.</exception>
        public ToolkitResponse AuthenticatePki(string encodedPin)
        {
            string apiResponse = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;
            int encodedPinLength = 0;
            int remainingAttempts = -1;

            try
            {
                ToolkitAssert.NotNullOrEmpty(encodedPin, "encodedPin");
                ToolkitAssert.Connected(this);

                //Calculate optbuf length to pass to native method.
                encodedPinLength = encodedPin.Length;

                int result = NativeMethods.AuthenticatePkiNative(encodedPin, encodedPinLength,
                    ref remainingAttempts, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result, true, remainingAttempts, memPtr, responseLength);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    apiResponse = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return new ToolkitResponse(apiResponse);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Sign data hash/data with PIN.
        /// </summary>
        /// <param name="input">input byte array either hash or data.</param>
        /// <param name="isInputHash">boolean value to indicate
        /// whether input byte array is hash code or not.</param>
        /// <param name="encodedPin">pin of the card.</param>
        /// <returns>Signature Response including signature value.</returns>
        /// <exception cref="ToolkitException">thrown when signing data fails.</exception>
        public SignatureResponse SignData(
            byte[] input, bool isInputHash, string encodedPin)
        {
            string apiResponse = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;
            int inputLength = 0;
            int bcdPinLength = 0;
            int remainingAttempts = -1;

            try
            {
                // Empty input or an empty PIN is rejected before any native call is made.
                ToolkitAssert.NotNullOrEmpty(input, "input");
                ToolkitAssert.NotNullOrEmpty(encodedPin, "encodedPin");
                ToolkitAssert.Connected(this);

                //Calculate optbuf length to pass to native method.
                inputLength = input.Length;
                bcdPinLength = encodedPin.Length;

                int result = NativeMethods.SignDataNative(input, inputLength, isInputHash, encodedPin, 
                    bcdPinLength, ref remainingAttempts, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result, true, remainingAttempts, memPtr, responseLength);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    apiResponse = Marshal.PtrToStringAnsi(memPtr, responseLength);                    
                }

                return new SignatureResponse(apiResponse);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Sign data hash/data with PIN for challenge based verification process
        /// </summary>
        /// <param name="input">input byte array either hash or data.</param>
        /// <param name="isInputHash">boolean value to indicate
        /// whether input byte array is hash code or not.</param>
        /// <param name="encodedPin">pin of the card.</param>
        /// <returns>Signature Response including signature value.</returns>
        /// <exception cref="ToolkitException">thrown when signing data fails.</exception>
        public SignatureResponse SignChallenge(
            byte[] input, bool isInputHash, string encodedPin)
        {
            string apiResponse = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;
            int inputLength = 0;
            int bcdPinLength = 0;
            int remainingAttempts = -1;

            try
            {
                ToolkitAssert.NotNullOrEmpty(input, "input");
                ToolkitAssert.NotNullOrEmpty(encodedPin, "encodedPin");
                ToolkitAssert.Connected(this);

                //Calculate optbuf length to pass to native method.
                inputLength = input.Length;
                bcdPinLength = encodedPin.Length;

                int result = NativeMethods.SignChallengeNative(input, inputLength, isInputHash, encodedPin,
                    bcdPinLength, ref remainingAttempts, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result, true, remainingAttempts, memPtr, responseLength);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    apiResponse = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return new SignatureResponse(apiResponse);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Get all four finger indices in a finger data array.
        /// </summary>
        /// <returns>finger data array.</returns>
        /// <exception cref="ToolkitException">thrown when getting finger indices fails.</exception>
        public FingerData[] GetFingerData()
        {
            // Native code fills exactly four index bytes; a zero byte means no value.
            var fingerIndex = new byte[4];

            try
            {
                ToolkitAssert.Connected(this);

                int result =
                    NativeMethods.GetFingerIndexNative(_handle, ref fingerIndex[0], ref fingerIndex[1], 
                                                      ref fingerIndex[2], ref fingerIndex[3]);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result);

                //Convert to a string for result parsing                
                string finalFingerData = "";
                // Zero bytes are skipped. For example, {3,7,0,9} gives "3,7,9,", and {3,7,8,2}
                // gives "3,7,8,2,".
                foreach (var f in fingerIndex)
                {
                    if (f != 0)
                    {
                        finalFingerData += Convert.ToString(f, CultureInfo.InvariantCulture);
                        finalFingerData += ",";
                    }
                }
                //Tokenize to get back indices 
                var words = finalFingerData.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // All four values must be non-zero. Fewer, as in the three-value example, yields
                // the shared empty array rather than an exception.
                if (words.Length != 4)
                {
                    return _emptyFingerDataArray;
                }

                // The values are paired in order as (index, id). For example, {3,7,8,2} becomes
                // FingerData(3,7) and FingerData(8,2).
                var fingerData = new FingerData[2];
                fingerData[0] = new FingerData(Convert.ToInt32(words[0], CultureInfo.InvariantCulture),
                                              Convert.ToInt32(words[1], CultureInfo.InvariantCulture));

                fingerData[1] = new FingerData(Convert.ToInt32(words[2], CultureInfo.InvariantCulture),
                                              Convert.ToInt32(words[3], CultureInfo.InvariantCulture));

                return fingerData;                
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }            
        }

        
        /// <summary>
        /// To Check whether the card inserted is genuine
        /// </summary>
        /// <param name="requestId">Unique Request Id for this operation</param>
        /// <returns>API Response</returns>
        public ToolkitResponse IsCardGenuine(string requestId)
        {
            string apiResponse = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;
            int remainingAttempts = -1;

            try
            {
                ToolkitAssert.NotNullOrEmpty(requestId, "requestId");
                ToolkitAssert.Connected(this);

                int result = NativeMethods.IsCardGenuineNative(_handle, requestId, ref remainingAttempts, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current operation is valid.
                ToolkitAssert.Success(result, remainingAttempts);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    apiResponse = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return new ToolkitResponse(apiResponse);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Authenticate a person by fingerprints against biometric server.
        /// </summary>
        /// <param name="requestId">Unique Request Id for this operation.</param>
        /// <param name="fingerIndex">Finger index to use for authentication.</param>
        /// <param name="sensorTimeout">Fingerprint sensor timeout in seconds.</param>
        /// <returns>
        /// Received response of the <code>Response</code> type.
        /// </returns>
        /// <exception cref="ToolkitException">thrown when this operation fails.</exception>
        public ToolkitResponse AuthenticateBiometricOnServer(string requestId, FingerIndex fingerIndex, int sensorTimeout)
        {
            string apiResponse = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;

            try
            {
                ToolkitAssert.NotNullOrEmpty(requestId, "requestId");
                // A timeout of zero or less is rejected before the sensor is used.
                ToolkitAssert.NotNegativeOrZero(sensorTimeout, "sensorTimeout");
                ToolkitAssert.Connected(this);

                int result =
                    NativeMethods.AuthenticateBiometricOnServerNative(_handle, requestId, (int)fingerIndex,
                                                                    sensorTimeout, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);
                
                //Check whether the current operation is valid.
                ToolkitAssert.Success(result, memPtr, responseLength);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    apiResponse = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return new ToolkitResponse(apiResponse);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Authenticate a person by fingerprints against ICC.
        /// </summary>
        /// <param name="requestId">Unique Request Id for this operation.</param>
        /// <param name="fingerData">Finger data to use for authentication.</param>
        /// <param name="sensorTimeout">Fingerprint sensor timeout in seconds.</param>
        /// <returns>
        /// Response of the <code>ToolkitResponse</code> containing XML message with the status of verification if
        /// success; Response containing error code otherwise.
        /// </returns>
        /// <exception cref="ToolkitException">thrown when this operation fails.</exception>
        public ToolkitResponse AuthenticateBiometricOnCard(string requestId, FingerData fingerData, int sensorTimeout)
        {
            string apiResponse = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;
            int remainingAttempts = -1;

            try
            {
                ToolkitAssert.NotNullOrEmpty(requestId, "requestId");
                ToolkitAssert.NotNull(fingerData, "fingerData");
                ToolkitAssert.NotNegativeOrZero(sensorTimeout, "sensorTimeout");
                ToolkitAssert.Connected(this);

                int result =
                    NativeMethods.AuthenticateBiometricOnCardNative(_handle, requestId,
                          (int)fingerData.FingerIndex, fingerData.FingerId, sensorTimeout, ref remainingAttempts, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current operation is valid.
                ToolkitAssert.Success(result, remainingAttempts);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    apiResponse = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return new ToolkitResponse(apiResponse);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Read family book.
        /// </summary>
        /// <param name="encodedPin">encoded pin value.</param>
        /// <returns>Family book data read from card.</returns>
        /// <exception cref="ToolkitException">thrown when reading family book data fails.</exception>
        public CardFamilyBookData ReadFamilyBookData(string encodedPin)
        {
            string familyBookData = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;
            int encodedPinLength = 0;
            int remainingAttempts = -1;

            try
            {
                ToolkitAssert.NotNullOrEmpty(encodedPin, "encodedPin");
                ToolkitAssert.Connected(this);

                //Calculate optbuf length to pass to native method.
                encodedPinLength = encodedPin.Length;

                int result = NativeMethods.ReadFamilyBookDataNative(encodedPin, encodedPinLength,
                    ref remainingAttempts, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result, true, remainingAttempts, memPtr, responseLength);

                if (responseLength > 0)
                {
                    familyBookData = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return new CardFamilyBookData(familyBookData);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Verify the Signature for the given Input format.
        /// </summary>
        /// <param name="input">verification input.</param>
        /// <param name="isInputHash">boolean value to indicate
        /// whether input byte array is hash code or not.</param>
        /// <param name="signature">byte array containing the signed value.</param>
        /// <param name="certificate">byte array containing the certificate.</param>
        /// <exception cref="ToolkitException">thrown when verification fails.</exception>
        public void VerifySignature(
            byte[] input, bool isInputHash, byte[] signature, byte[] certificate)
        {
            int inputLength = 0;
            int signatureLength = 0;
            int certificateLength = 0;

            try
            {
                ToolkitAssert.NotNullOrEmpty(input, "input");
                ToolkitAssert.NotNullOrEmpty(signature, "signature");
                ToolkitAssert.NotNullOrEmpty(certificate, "certificate");
                
                ToolkitAssert.Connected(this);

                //Avoid extra native call on byte array's length property.
                inputLength = input.Length;
                signatureLength = signature.Length;
                certificateLength = certificate.Length;

                int result =
                    NativeMethods.VerifySignatureNative(input, inputLength, signature, signatureLength,
                        certificate, certificateLength, isInputHash);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
        }

        /// <summary>
        /// Pades sign for the given input PDF file.
        /// </summary>
        /// <param name="signingContext">The file type which is to be Pades signed.</param>
        /// <param name="pdfFilePath">Input unsigned PDF file path.</param>
        /// <param name="signedPdfFilePath">Path for generated signed PDF file.</param>
        /// <param name="padesParams">PAdES signing params</param>
        /// <returns>Response in <code>ToolkitResponse</code> containing Signing Time.</returns>
        /// <exception cref="ToolkitException">thrown when pades(pkcs7) signing fails.</exception>
        public ToolkitResponse PadesSign(SigningContext signingContext, String pdfFilePath, 
            String signedPdfFilePath, PadesSignParams padesParams)
        {
            var apiResponse = string.Empty;
            var memPtr = IntPtr.Zero;
            int responseLength = 0;
            int remainingAttempts = -1;

            try
            {
                ToolkitAssert.NotNullOrEmpty(pdfFilePath, "pdfFilePath");
                ToolkitAssert.NotNullOrEmpty(signedPdfFilePath, "signedPdfFilePath");
                
                ToolkitAssert.Connected(this);

                // The context and params structs are passed by ref to native code.
                int result = 
                    NativeMethods.PadesSignNative(ref signingContext, pdfFilePath, signedPdfFilePath, 
                        ref padesParams, ref remainingAttempts, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result, true, remainingAttempts, memPtr, responseLength);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    apiResponse = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                //Returns null when optional param SigningTime is disabled;
                //in this case, there is no need to create API Response object.
                return string.IsNullOrEmpty(apiResponse) 
                    ? new ToolkitResponse() : new ToolkitResponse(apiResponse);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Pades verify for the given input PDF file.
        /// </summary>
        /// <param name="verificationContext">The verification context to validate trusted CA and signing cert.</param>
        /// <param name="signedPdfFilePath">Input PDF file path.</param>
        /// <returns>Signing Time if success; null otherwise.</returns>
        /// <exception cref="ToolkitException">thrown when pades(pkcs7) verification fails.</exception>
        public String PadesVerify(VerificationContext verificationContext, String signedPdfFilePath)
        {
            String signingTime = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;

            try
            {
                ToolkitAssert.NotNullOrEmpty(signedPdfFilePath, "signedPdfFilePath");

                ToolkitAssert.Connected(this);

                int result = NativeMethods.PadesVerifyNative(ref verificationContext, signedPdfFilePath, 
                    ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    signingTime = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return signingTime;
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
		/// Xades sign for the given input XMl file.
		/// </summary>
        /// <param name="signingContext">The file type which is to be xades signed.</param>
        /// <param name="xmlFilePath">Input unsigned XML file path.</param>
        /// <param name="signedXmlFilePath">Path for generated signed XML file.</param>
		/// <returns>Response in <code>ToolkitResponse</code> containing Signature if the Packaging mode is Detached
        /// or Signing Time if the Packaging mode is Enveloped.</returns>
		/// <exception cref="ToolkitException">thrown when xades signing fails.</exception>
        public ToolkitResponse XadesSign(SigningContext signingContext, string xmlFilePath, string signedXmlFilePath)
        {
            var apiResponse = string.Empty;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;
            byte[] detachedSignature = null;
            IntPtr detachedSignaturePointer = IntPtr.Zero;
            int detachedSignatureLength = 0;
            int remainingAttempts = -1;

            try
            {
                ToolkitAssert.NotNullOrEmpty(xmlFilePath, "xmlFilePath");

                //Avoid invalid params for Enveloping/Enveloped mode
                if (PackagingMode.Detached != signingContext.PackagingMode)
                {
                    ToolkitAssert.NotNullOrEmpty(signedXmlFilePath, "signedXmlFilePath");
                }

                ToolkitAssert.Connected(this);

                int result =
                    NativeMethods.XadesSignNative(ref signingContext, xmlFilePath, signedXmlFilePath,
                        ref detachedSignaturePointer, ref detachedSignatureLength, ref remainingAttempts, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result, true, remainingAttempts, memPtr, responseLength);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    apiResponse = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                //Response with detached signature will be returned only for DETACHED Packaging mode
                if (PackagingMode.Detached == signingContext.PackagingMode)
                {
                    detachedSignature = new byte[detachedSignatureLength];
                    Marshal.Copy(detachedSignaturePointer,
                        detachedSignature, 0, detachedSignatureLength);
                    return (!string.IsNullOrEmpty(apiResponse))
                        ? new ToolkitResponse(apiResponse, detachedSignature)
                        : new ToolkitResponse(detachedSignature);
                }
                else
                {
                    //Returns null when optional param SigningTime is disabled;
                    //in this case, there is no need to create API Response object.
                    return (!string.IsNullOrEmpty(apiResponse))
                        ? new ToolkitResponse(apiResponse) : new ToolkitResponse();
                }
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != detachedSignaturePointer)
                {
                    Toolkit.FreeMemory(detachedSignaturePointer);
                    detachedSignaturePointer = IntPtr.Zero;
                }

                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
    		}
    	}

        /// <summary>
        /// Xades verify for the given input XMl file.
        /// </summary>
        /// <param name="verificationContext">Trusted CA and signing cert for validation.</param>
        /// <param name="signedXmlFilePath">Input signed XML file path.</param>
        /// <param name="signature">XAdES Signature value.</param>
        /// <returns>Signing Time if success; null otherwise.</returns>
        /// <exception cref="ToolkitException">thrown when xades verification fails.</exception>
        public String XadesVerify(VerificationContext verificationContext, String signedXmlFilePath, 
                                   byte[] signature)
        {
            String signingTime = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;
            int signatureLength = 0;

            try
            {
                ToolkitAssert.NotNullOrEmpty(signedXmlFilePath, "signedXmlFilePath");

                //Avoid invalid params for Enveloping/Enveloped mode
                if (verificationContext.IsDeattached)
                {
                    ToolkitAssert.NotNullOrEmpty(signature, "signature");
                    signatureLength = signature.Length;
                }

                ToolkitAssert.Connected(this);

                int result = NativeMethods.XadesVerifyNative(ref verificationContext, signedXmlFilePath,
                        signature, signatureLength, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    signingTime = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return signingTime;
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

		/// <summary>
        /// Cades sign for the given input File.
		/// </summary>
        /// <param name="signingContext">The file type which is to be cades signed.</param>
        /// <param name="inputFilePath">Input file path which is to be CAdES Signed.</param>
		/// <returns>Response in <code>ToolkitResponse</code> containing cms signature.</returns>
		/// <exception cref="ToolkitException">thrown when cades signing fails.</exception>
        public ToolkitResponse CadesSign(SigningContext signingContext, String inputFilePath)
        {
            var cadesResponse = string.Empty;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;
            byte[] cadesSignature = null;
            IntPtr cadesSignaturePointer = IntPtr.Zero;
            int cadesSignatureLength = 0;
            int remainingAttempts = -1;

            try
            {
                ToolkitAssert.NotNullOrEmpty(inputFilePath, "inputFilePath");

                // This is checked before the connection check, so a wrong mode fails even when no
                // reader is connected.
                if (signingContext.PackagingMode != PackagingMode.Detached)
                {
                    throw new ToolkitException("CAdES signing supports only DETACHED Packaging mode.");
                }

                ToolkitAssert.Connected(this);

                int result =
                    NativeMethods.CadesSignNative(ref signingContext, inputFilePath,
                        ref cadesSignaturePointer, ref cadesSignatureLength, ref remainingAttempts, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result, true, remainingAttempts, memPtr, responseLength);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    cadesResponse = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                //Response with detached signature ValueS
                cadesSignature = new byte[cadesSignatureLength];
                Marshal.Copy(cadesSignaturePointer, cadesSignature, 0, cadesSignatureLength);

                return (!string.IsNullOrEmpty(cadesResponse))
                    ? new ToolkitResponse(cadesResponse, cadesSignature)
                    : new ToolkitResponse(cadesSignature);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != cadesSignaturePointer)
                {
                    Toolkit.FreeMemory(cadesSignaturePointer);
                    cadesSignaturePointer = IntPtr.Zero;
                }

                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }            
        }

        /// <summary>
        /// Cades verify for the given input file.
        /// </summary>
        /// <param name="verificationContext">Trusted CA and signing cert for validation.</param>
        /// <param name="inputFilePath">Input file path which is to be CAdES verified.</param>
        /// <param name="signature">CAdES Signature value.</param>
        /// <returns>Signing Time if success; null otherwise.</returns>
        /// <exception cref="ToolkitException">thrown when cades verification fails.</exception>
        public String CadesVerify(VerificationContext verificationContext,
                                    String inputFilePath, byte[] signature)
        {
            String signingTime = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;
            int signatureLength = 0;

            try
            {
                ToolkitAssert.NotNullOrEmpty(inputFilePath, "inputFilePath");
                ToolkitAssert.NotNullOrEmpty(signature, "signature");

                ToolkitAssert.Connected(this);

                //Avoid extra native call on byte array's length property.
                signatureLength = signature.Length;
                int result =
                    NativeMethods.CadesVerifyNative(ref verificationContext, inputFilePath,
                        signature, signatureLength, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    signingTime = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return signingTime;
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Authenticate a person by fingerprints to verify both card existence and biometric.
        /// matching together.
        /// </summary>
        /// <param name="requestId">Unique Request Id for this operation.</param>
        /// <param name="fingerIndex">Finger index to use for authentication.</param>
        /// <param name="sensorTimeout">Fingerprint sensor timeout in seconds.</param>
        /// <returns>
        /// Response of the <code>Data container</code> containing biometric verification status with
        /// card existence if success; Response containing error code otherwise.
        /// </returns>
        /// <exception cref="ToolkitException">thrown when this operation fails.</exception>
        public ToolkitResponse AuthenticateCardAndBiometric(string requestId, FingerIndex fingerIndex, 
            int sensorTimeout)
        {
            string apiResponse = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;

            try
            {
                ToolkitAssert.NotNullOrEmpty(requestId, "requestId");
                ToolkitAssert.NotNegativeOrZero(sensorTimeout, "sensorTimeout");
                ToolkitAssert.Connected(this);

                int result = NativeMethods.AuthenticateCardAndBiometricNative(
                    _handle, requestId, (int)fingerIndex, sensorTimeout, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current operation is valid.
                ToolkitAssert.Success(result, memPtr, responseLength);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    apiResponse = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return new ToolkitResponse(apiResponse);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Read the Public Data EF Directory File.
        /// </summary>
        /// <param name="publicDataEFType">Public Data EF Type enum value, either
        /// <code>ID_PUBLIC_DATA</code> or <code>CEQ_PUBLIC_DATA</code>.</param>
        /// <param name="validateSignature">Whether validate the card signature.</param>
        /// <returns>Contents of the Public Data EF Directory File
        /// based on the Public Data EF type as a byte array.</returns>
        /// <exception cref="ToolkitException">thrown when reading the Public Data EF Directory
        /// File fails.</exception>
        public byte[] ReadPublicDataEF(
            PublicDataEFType publicDataEFType, bool validateSignature)
        {
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;
            byte[] publicDataEF = null;

            try
            {
                ToolkitAssert.Connected(this);

                int result =
                    NativeMethods.ReadPublicDataEFNative(_handle, publicDataEFType,
                                                    validateSignature, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result);

                // With no response bytes the method returns null, not an empty array.
                if (responseLength > 0)
                {
                    publicDataEF = new byte[responseLength];
                    Marshal.Copy(memPtr, publicDataEF, 0, responseLength);
                }

                return publicDataEF;
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Get Card Serial Number.
        /// </summary>
        /// <returns>Card Serial Number.</returns>
        /// <exception cref="ToolkitException">thrown when this operation fails.</exception>
        public string GetCSN()
        {
            string cardSerialNumber = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;

            try
            {
                ToolkitAssert.Connected(this);

                int result = NativeMethods.GetCSNNative(_handle, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result);

                if (responseLength > 0)
                {
                    cardSerialNumber = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return cardSerialNumber;
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Reset PIN with finger authentication.
        /// </summary>
        /// <param name="encodedPin">second pin value.</param>
        /// <param name="fingerData">fingerData value</param>
        /// <param name="sensorTimeout">timeout to get fingerprint verification.</param>
        /// <returns>
        /// Response of the <code>ToolkitResponse</code>.
        /// </returns>
        /// <exception cref="ToolkitException">thrown when this operation fails.</exception>
        public ToolkitResponse ResetPin(string encodedPin, FingerData fingerData, int sensorTimeout)
        {
            string apiResponse = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;
            int encodedPinLength = 0;
            int remainingAttempts = -1;

            try
            {
                ToolkitAssert.NotNullOrEmpty(encodedPin, "encodedPin");
                ToolkitAssert.NotNull(fingerData, "fingerData");
                ToolkitAssert.NotNegativeOrZero(sensorTimeout, "sensorTimeout");
                ToolkitAssert.Connected(this);

                //Calculate optbuf length to pass to native method.
                encodedPinLength = encodedPin.Length;

                int result = NativeMethods.ResetPinExNative(encodedPin, encodedPinLength, (int)fingerData.FingerIndex,
                    fingerData.FingerId, sensorTimeout, ref remainingAttempts, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result, true, remainingAttempts, memPtr, responseLength);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    apiResponse = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return string.IsNullOrEmpty(apiResponse)
                    ? new ToolkitResponse() : new ToolkitResponse(apiResponse);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Unblock PIN with finger authentication.
        /// </summary>
        /// <param name="encodedPin">second pin value.</param>
        /// <param name="fingerData">fingerData value</param>
        /// <param name="sensorTimeout">timeout to get fingerprint verification.</param>
        /// <returns>
        /// Response of the <code>ToolkitResponse</code>.
        /// </returns>
        /// <exception cref="ToolkitException">thrown when this operation fails.</exception>
        public ToolkitResponse UnblockPin(string encodedPin, FingerData fingerData, int sensorTimeout)
        {
            string apiResponse = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;
            int encodedPinLength = 0;
            int remainingAttempts = -1;

            try
            {
                ToolkitAssert.NotNullOrEmpty(encodedPin, "encodedPin");
                ToolkitAssert.NotNull(fingerData, "fingerData");
                ToolkitAssert.NotNegativeOrZero(sensorTimeout, "sensorTimeout");
                ToolkitAssert.Connected(this);

                //Calculate optbuf length to pass to native method.
                encodedPinLength = encodedPin.Length;

                int result = NativeMethods.UnblockPinExNative(encodedPin, encodedPinLength, (int)fingerData.FingerIndex,
                    fingerData.FingerId, sensorTimeout, ref remainingAttempts, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result, true, remainingAttempts, memPtr, responseLength);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    apiResponse = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return string.IsNullOrEmpty(apiResponse)
                    ? new ToolkitResponse() : new ToolkitResponse(apiResponse);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Update  file data.
        /// </summary>
        /// <param name="fileType">file type like public, family or pki file.</param>
        /// <param name="requestId">Unique Request Id for this operation.</param>
        /// <returns>Response of the <code>ToolkitResponse</code>.</returns>
        /// <exception cref="ToolkitException">thrown when update operation fails.</exception>
        public ToolkitResponse UpdateData(ContainerType fileType, string requestId)
        {
            string publicData = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;

            try
            {
                ToolkitAssert.NotNullOrEmpty(requestId, "requestId");
                ToolkitAssert.Connected(this);

                int result = NativeMethods.UpdateDataNative(_handle, fileType, requestId, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result, memPtr, responseLength);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    publicData = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return new ToolkitResponse(publicData);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }
       
        /// <summary>
        /// Read Family,Public or PKI data
        /// </summary>
        /// <param name="fileType">file type like public, family or pki file.</param>
        /// <param name="requestId">Unique Request Id for this operation.</param>
        /// <returns>Container of updated data from card.</returns>
        /// <exception cref="ToolkitException">thrown when reading data fails.</exception>
        public DataContainer ReadData(FileType fileType, string requestId)
        {
            string data = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;

            try
            {
                ToolkitAssert.NotNullOrEmpty(requestId, "requestId");
                ToolkitAssert.Connected(this);

                int result =
                    NativeMethods.ReadDataNative(_handle, fileType, requestId, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result, memPtr, responseLength);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    data = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return new DataContainer(data);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Reset PIN without finger authentication.
        /// </summary>
        /// <param name="encodedPin">second pin value.</param>
        /// <returns>
        /// Response of the <code>ToolkitResponse</code>.
        /// </returns>
        /// <exception cref="ToolkitException">thrown when this operation fails.</exception>
        public ToolkitResponse ResetPinWithoutAuthenticateBiometric(string encodedPin)
        {
            string apiResponse = null;
            IntPtr memPtr = IntPtr.Zero;
            int responseLength = 0;
            int encodedPinLength = 0;
            int remainingAttempts = -1;

            try
            {
                ToolkitAssert.NotNullOrEmpty(encodedPin, "encodedPin");
                ToolkitAssert.Connected(this);

                //Calculate optbuf length to pass to native method.
                encodedPinLength = encodedPin.Length;

                int result = NativeMethods.ResetPinWithoutAuthenticateBiometricNative(encodedPin, encodedPinLength,
                    ref remainingAttempts, ref memPtr, ref responseLength);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result, true, remainingAttempts, memPtr, responseLength);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    apiResponse = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return string.IsNullOrEmpty(apiResponse)
                    ? new ToolkitResponse() : new ToolkitResponse(apiResponse);
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// Parses the EF Data file.
        /// </summary>
        /// <param name="efData">Data to be parsed based on
        /// <code>IDPublicData.efValueType</code>.</param>
        /// <returns>An XML representing the EF data if success.</returns>
        /// <exception cref="ToolkitException">thrown when parsing of
        /// EF data fails</exception>
        public static string ParseEFData(byte[] efData)
        {
            string efXmlString = null;
            IntPtr memPtr = IntPtr.Zero;
            int efDataLength = 0;
            int responseLength = 0;

            try
            {
                ToolkitAssert.NotNullOrEmpty(efData, "efData");

                //Find length to pass to native code.
                efDataLength = efData.Length;

                // The native response pointer and length are passed to the failure check together
                // with the code.
                ToolkitAssert.Success(
                    NativeMethods.ParseEFDataNative(efData, efDataLength, ref memPtr,
                    ref responseLength), memPtr, responseLength);

                //convert ptr to string buffer
                if (responseLength > 0)
                {
                    efXmlString = Marshal.PtrToStringAnsi(memPtr, responseLength);
                }

                return efXmlString;
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
            finally
            {
                //free allocated memory.
                if (IntPtr.Zero != memPtr)
                {
                    Toolkit.FreeMemory(memPtr);
                    memPtr = IntPtr.Zero;
                }

                //NOTE: XmlDocument.LoadXml create implicit internal ref handles
                //until application exit. To explicitly cleanup this memory.
                //refer the following link for more details
                //http://blogs.msdn.com/xmlteam/archive/2007/11/17/memory-leak-in-xmldocument-loadxml.aspx
                //http://blogs.msdn.com/xmlteam/archive/2009/03/08/xml-memory-usage-clean-ups-in-net-framework-4-0.aspx

                CleanupEFDataMemory();
            }
        }

        /// <summary>
        /// Get card version.Posssible values can be 1 for
        /// array,2 for vCard1 and 3 for vCard2.
        /// </summary>
        /// <returns>card version</returns>
        /// <exception cref="ToolkitException">thrown when this querying
        /// for card type fails.</exception>
        public int GetCardVersion()
        {
            int version = 0;

            try
            {
                ToolkitAssert.Connected(this);

                int result = NativeMethods.GetCardVersionNative(_handle, ref version);
                CheckToDisconnectReader(result);

                //Check whether the current connection is valid.
                ToolkitAssert.Success(result);

                return version;
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
        }

        /// <summary>
        /// Internally this call NativeMethods.CleanupEFDataMemoryNative method.
        /// Check for its description for more details.
        /// </summary>
        /// <exception cref="ToolkitException">thrown when this operation fails.</exception>
        static void CleanupEFDataMemory()
        {
            try
            {
                NativeMethods.CleanupEFDataMemoryNative();
            }
            catch (ToolkitException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
        }
    }
}
