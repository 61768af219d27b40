/*
 * Wraps the native toolkit library. The constructor sets the language and runs native
 * initialization, Cleanup runs the native teardown, and each other public method makes one native
 * call. Results come back either through a struct passed by reference or as buffer pointers with
 * lengths. ToolkitAssert checks the returned status first and throws ToolkitException with the
 * native status message. The buffers are then copied into managed strings or byte arrays and
 * released through FreeMemory in a finally block. Every method rethrows ToolkitException unchanged
 * and wraps any other exception, so callers only ever catch ToolkitException.
 */
using System;
using System.Runtime.InteropServices;

using AE.RalreLia.IdCard.DataModels;
using AE.RalreLia.IdCard.Internal;

namespace AE.RalreLia.IdCard
{
    /// <summary>
    /// This is the body of the Toolkit.
    /// </summary>
    public class Toolkit
    {
        // Returned when no card reader is found.
        readonly CardReader[] _emptyCardReaderArray = new CardReader[0];

        /// <summary>
        /// Toolkit constructor allocates requried memory for Toolkit to operate on.
        /// </summary>
        /// <param name="inProcessMode">in-process</param>
        /// <param name="configParams">configParams</param>
        public Toolkit(bool inProcessMode, string configParams)
        {
            // Rethrowing ToolkitException keeps its Code and message. Other exceptions are
            // wrapped, with the original kept as InnerException. The same pattern repeats in every
            // method below.
            try
            {
                // Runs before InitializeNative. Its return value is not passed to ToolkitAssert,
                // so it cannot make the constructor throw.
                NativeMethods.SetSDKLanguageNative(1);
                // A non-zero status throws here, so construction fails and no instance is
                // returned.
                ToolkitAssert.Success(
                    NativeMethods.InitializeNative(
                        inProcessMode,
                        configParams));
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
        /// This method is used to get Toolkit version.
        /// </summary>
        /// <returns>Toolkit version</returns>
        public string GetToolkitVersion()
        {
            // Native code writes each part straight into an array element through the ref
            // arguments. If the call fails, the zeros are never returned.
            int[] versionElements = new int[3] { 0, 0, 0 };

            try
            {
                ToolkitAssert.Success(NativeMethods.GetToolkitVersionNative(
                    ref versionElements[0],
                    ref versionElements[1],
                    ref versionElements[2]));

                // string.Join on an int array joins the numbers themselves. For example, 2, 5 and
                // 11 give "2.5.11".
                return string.Join(".", versionElements);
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
        /// This methods do the clean-up on exit.
        /// </summary>
        public void Cleanup()
        {
            try
            {
                ToolkitAssert.Success(NativeMethods.CleanupNative());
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
        /// ListReaders returns array of CardReader. 
        /// </summary>
        /// <returns>Array of CardReader object</returns>
        public CardReader[] ListReaders()
        {
            // Stays null if readers are counted but the name buffer is empty. In that case the
            // method returns null rather than an empty array.
            CardReader[] cardReaders = null;
            string[] readers = null;

            IntPtr readerNames = IntPtr.Zero;
            int readerNamesLength = 0;
            int readersCount = 0;

            try
            {
                ToolkitAssert.Success(NativeMethods.ListReadersNative(
                    ref readerNames, ref readerNamesLength, ref readersCount));

                // Every such call returns the same empty array instance held by this Toolkit. The
                // finally block still frees readerNames if it was set.
                if (readersCount == 0)
                {
                    return _emptyCardReaderArray;
                }

                if (readerNamesLength > 0)
                {
                    // The names arrive as one NUL-separated block. new char[1] is a single '\0'
                    // separator, and RemoveEmptyEntries drops the empty pieces left by trailing
                    // terminators. For example, "A\0B\0\0" of length 5 yields ["A", "B"].
                    readers = Marshal.PtrToStringAnsi(readerNames, readerNamesLength).Split(
                        new char[1], StringSplitOptions.RemoveEmptyEntries);

                    // Sized from the split result, not from readersCount, so the two can differ.
                    cardReaders = new CardReader[readers.Length];
                    for (int i = 0; i < readers.Length; i++)
                    {
                        // Readers listed here get a null serial number. Only GetReaderWithRalreLia
                        // supplies one.
                        cardReaders[i] = new CardReader(readers[i], null);
                    }
                }

                return cardReaders;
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
                // Runs after the names were copied into managed strings, and also when Success
                // threw, so the native buffer is released on every path where it was set.
                if (readerNames != IntPtr.Zero)
                {
                    Toolkit.FreeMemory(readerNames);
                    readerNames = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// GetReaderWithRalreLia returns the CardReader object
        /// which has card inserted.
        /// </summary>
        /// <returns>CardReader object</returns>
        public CardReader GetReaderWithRalreLia()
        {
            // Either value stays null when its length comes back zero. A CardReader is still built
            // from whatever was returned.
            string readerName = null;
            string readerSerialNumber = null;

            IntPtr readerNameBuffer = IntPtr.Zero;
            IntPtr readerSerialNumberBuffer = IntPtr.Zero;

            int readerNameBufferLength = 0;
            int readerSerialNumberBufferLength = 0;

            try
            {
                // Uses the plain status check, so a failure carries no response text.
                ToolkitAssert.Success(NativeMethods.GetReaderWithRalreLiaNative(
                    ref readerNameBuffer, ref readerNameBufferLength,
                    ref readerSerialNumberBuffer, ref readerSerialNumberBufferLength));
                if (readerNameBufferLength > 0)
                {
                    readerName = Marshal.PtrToStringAnsi(readerNameBuffer, readerNameBufferLength);
                }

                if (readerSerialNumberBufferLength > 0)
                {
                    readerSerialNumber = Marshal.PtrToStringAnsi(readerSerialNumberBuffer, readerSerialNumberBufferLength);
                }

                return new CardReader(readerName, readerSerialNumber);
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
                if (readerNameBuffer != IntPtr.Zero)
                {
                    Toolkit.FreeMemory(readerNameBuffer);
                    readerNameBuffer = IntPtr.Zero;
                }

                // Each buffer is checked and freed on its own, so a set buffer is released even
                // when the other pointer is zero.
                if (readerSerialNumberBuffer != IntPtr.Zero)
                {
                    Toolkit.FreeMemory(readerSerialNumberBuffer);
                    readerSerialNumberBuffer = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// This method prepares the Toolkit request TLV for the given request id.
        /// </summary>
        /// <param name="requestId">unique id</param>
        /// <returns>request TLV</returns>
        public string PrepareRequest(string requestId)
        {
            // A null or empty requestId throws with code E_INVALID_ARGUMENT (1001) before any
            // native call. A zero tlvLength makes the method return null.
            string tlv = null;
            IntPtr tlvBuffer = IntPtr.Zero;
            int tlvLength = 0;

            try
            {
                ToolkitAssert.NotNullOrEmpty(requestId, "requestId");

                ToolkitAssert.Success(NativeMethods.PrepareRequestNative(
                    0, requestId, ref tlvBuffer, ref tlvLength));
                if (tlvLength > 0)
                {
                    tlv = Marshal.PtrToStringAnsi(tlvBuffer, tlvLength);
                }
                return tlv;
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
                if (tlvBuffer != IntPtr.Zero)
                {
                    Toolkit.FreeMemory(tlvBuffer);
                    tlvBuffer = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// This method performs the registration of the client PC. 
        /// </summary>
        /// <param name="encodedUserId">encoded userid</param>
        /// <param name="encodedPassword">encoded password</param>
        /// <param name="deviceReferenceId">Device name for registration.</param>
        /// <returns>RegisterDeviceResponse TLV</returns>
        public RegisterDeviceResponse RegisterDevice(string encodedUserId, string encodedPassword, string deviceReferenceId)
        {
            string result = null;
            IntPtr resultBuffer = IntPtr.Zero;
            int resultLength = 0;

            try
            {
                // The three arguments are checked in order, so the exception names the first one
                // that is null or empty.
                ToolkitAssert.NotNullOrEmpty(encodedUserId, "encodedUserId");
                ToolkitAssert.NotNullOrEmpty(encodedPassword, "encodedPassword");
                ToolkitAssert.NotNullOrEmpty(deviceReferenceId, "deviceReferenceId");

                // On failure, this overload reads the native response buffer into the exception's
                // VGResponse. The call sits inside the try, so the buffer is read before the
                // finally block frees it.
                ToolkitAssert.Success(
                    NativeMethods.RegisterDeviceNative(encodedUserId, encodedPassword,
                        deviceReferenceId, ref resultBuffer, ref resultLength),
                    resultBuffer, resultLength);

                if (resultLength > 0)
                {
                    result = Marshal.PtrToStringAnsi(resultBuffer, resultLength);
                }

                // result is null when the native call reports a zero length.
                return new RegisterDeviceResponse(result);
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
                if (resultBuffer != IntPtr.Zero)
                {
                    Toolkit.FreeMemory(resultBuffer);
                    resultBuffer = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// This method returns the client device id.
        /// </summary>
        /// <returns>Client device id (mac address)</returns>
        public string GetDeviceId()
        {
            // Returns null when the native call reports a zero length.
            string macAddress = null;
            IntPtr macAddressBuffer = IntPtr.Zero;
            int macAddressLength = 0;

            try
            {
                ToolkitAssert.Success(NativeMethods.GetDeviceIdNative(
                    ref macAddressBuffer, ref macAddressLength));

                if (macAddressLength > 0)
                {
                    macAddress = Marshal.PtrToStringAnsi(macAddressBuffer, macAddressLength);
                }

                return macAddress;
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
                if (macAddressBuffer != IntPtr.Zero)
                {
                    Toolkit.FreeMemory(macAddressBuffer);
                    macAddressBuffer = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// This message resolves the status code to its appropriate message.
        /// </summary>
        /// <param name="status">Status code</param>
        /// <returns>Status message</returns>
        internal static string GetStatusMessage(int status)
        {
            // No length comes back here: PtrToStringAnsi reads up to the first NUL and returns
            // null for a zero pointer. ToolkitAssert turns a null or empty message into code
            // E_UNSPECIFIED_ERROR, which gives "Unspecified error".
            IntPtr messageBuffer = IntPtr.Zero;

            try
            {
                messageBuffer = NativeMethods.GetStatusMessageNative(status);
                return Marshal.PtrToStringAnsi(messageBuffer);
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
                // Freeing goes through FreeMemory. Its status check calls ToolkitAssert.Success,
                // which calls back into this method if that status is non-zero.
                if (messageBuffer != IntPtr.Zero)
                {
                    Toolkit.FreeMemory(messageBuffer);
                    messageBuffer = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// This method frees the memory allocated internally by the Toolkit.
        /// </summary>
        /// <param name="buffer">Toolkit internal memory pointer</param>
        internal static void FreeMemory(IntPtr buffer)
        {
            // Every finally block in this class ends here. A non-zero status from the native free
            // throws like any other failure.
            try
            {
                ToolkitAssert.Success(NativeMethods.FreeMemoryNative(buffer));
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
        /// This method returns data protection key.
        /// </summary>
        /// <returns>DataProtectionKey object</returns>
        public DataProtectionKey GetDataProtectionKey()
        {
            // The key is copied as raw bytes, while the modulus and exponent are read as ANSI
            // text. Each stays null when its length is zero.
            byte[] dataProtectionKey = null;
            string modulus = null;
            string exponent = null;

            IntPtr keyBuffer = IntPtr.Zero;
            IntPtr modulusBuffer = IntPtr.Zero;
            IntPtr exponentBuffer = IntPtr.Zero;

            int keyLength = 0;
            int modulusLength = 0;
            int exponentLength = 0;

            try
            {
                ToolkitAssert.Success(
                    NativeMethods.GetDataProtectionKeyNative(
                        ref keyBuffer, ref keyLength,
                        ref modulusBuffer, ref modulusLength,
                        ref exponentBuffer, ref exponentLength));

                if (keyLength > 0)
                {
                    dataProtectionKey = new byte[keyLength];
                    // Copies keyLength bytes into managed memory before the finally block frees
                    // keyBuffer. Bytes are used rather than a string so that zero bytes inside the
                    // key survive.
                    Marshal.Copy(keyBuffer, dataProtectionKey, 0, keyLength);
                }

                if (modulusLength > 0)
                {
                    modulus = Marshal.PtrToStringAnsi(modulusBuffer, modulusLength);
                }

                if (exponentLength > 0)
                {
                    exponent = Marshal.PtrToStringAnsi(exponentBuffer, exponentLength);
                }

                return new DataProtectionKey(dataProtectionKey, modulus, exponent);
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
                // All three buffers are freed independently, so one that was set is released even
                // if another pointer is zero.
                if (keyBuffer != IntPtr.Zero)
                {
                    Toolkit.FreeMemory(keyBuffer);
                    keyBuffer = IntPtr.Zero;
                }

                if (modulusBuffer != IntPtr.Zero)
                {
                    Toolkit.FreeMemory(modulusBuffer);
                    modulusBuffer = IntPtr.Zero;
                }

                if (exponentBuffer != IntPtr.Zero)
                {
                    Toolkit.FreeMemory(exponentBuffer);
                    exponentBuffer = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// This method parses the MRZ part from the response tlv.
        /// </summary>
        /// <param name="mrz">Response MRZ</param>
        /// <returns>Toolkit MRZ data structure</returns>
        public MRZData ParseMRZData(string mrz)
        {
            // The native parser fills this struct in place through the ref argument. An empty mrz
            // throws before the call, and a failed call throws, so the struct is not returned.
            MRZData mrzData = new MRZData();

            try
            {
                ToolkitAssert.NotNullOrEmpty(mrz, "mrz");

                ToolkitAssert.Success(
                    NativeMethods.ParseMRZDataNative(
                        mrz, ref mrzData));

                return mrzData;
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
        /// This method returns license expiry date of config control.
        /// </summary>
        /// <returns>License expiry date</returns>
        public string GetLicenseExpiryDate()
        {
            // Separate from the LicenseExpiry slot in ConfigCertExpiryDate: this call returns the
            // date through its own buffer, and returns null when the length is zero.
            string licenseExpiryDate = null;
            IntPtr licenseExpiryDateBuffer = IntPtr.Zero;
            int licenseExpiryDateLength = 0;

            try
            {
                ToolkitAssert.Success(NativeMethods.GetLicenseExpiryDateNative(
                    ref licenseExpiryDateBuffer, ref licenseExpiryDateLength));

                if (licenseExpiryDateLength > 0)
                {
                    licenseExpiryDate = Marshal.PtrToStringAnsi(licenseExpiryDateBuffer, licenseExpiryDateLength);
                }

                return licenseExpiryDate;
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
                if (licenseExpiryDateBuffer != IntPtr.Zero)
                {
                    Toolkit.FreeMemory(licenseExpiryDateBuffer);
                    licenseExpiryDateBuffer = IntPtr.Zero;
                }
            }
        }

        /// <summary>
        /// This method returns config certificate expiry date.
        /// </summary>
        /// <returns>ConfigCertExpiryDate structure</returns>
        public ConfigCertExpiryDate GetConfigCertificateExpiryDate()
        {
            // Filled in place by the native call, so there is no buffer to free and no finally
            // block.
            ConfigCertExpiryDate configCertExpiryDate = new ConfigCertExpiryDate();

            try
            {
                ToolkitAssert.Success(NativeMethods.GetConfigCertificateExpiryDateNative(
                    ref configCertExpiryDate));

                return configCertExpiryDate;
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
