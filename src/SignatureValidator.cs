using System;
using AE.RalreLia.IdCard.Internal;

namespace AE.RalreLia.IdCard
{
    /// <summary>
    /// This class is used to validate Toolkit response TLV.
    /// </summary>
    public class SignatureValidator
    {
        byte[] _certificateData;
        byte[] _certificateChain;
        bool _chainValidation;

        /// <summary>
        /// SignatureValidator constructor allocates requried memory for Toolkit to operate on. 
        /// </summary>
        /// <param name="certificateData">Public key of the validating certificate</param>
        /// <param name="certificateChain">Certificate chain of the respective certficate</param>
        public SignatureValidator(byte[] certificateData, byte[] certificateChain)
        {
            // Chain validation is on only when a non-empty chain is given. Otherwise the chain
            // field stays null and its length is sent as 0.
            _chainValidation = false;

            try
            {
                ToolkitAssert.NotNullOrEmpty(certificateData, "certificateData");

                if (certificateChain != null
                    && certificateChain.Length != 0)
                {
                    _certificateChain = certificateChain;
                    _chainValidation = true;
                }

                _certificateData = certificateData;
            }
            catch (ToolkitException)
            {
                // Toolkit errors pass through unchanged, and anything else is wrapped, so callers
                // only ever see ToolkitException.
                throw;
            }
            catch (Exception ex)
            {
                throw new ToolkitException(ex);
            }
        }

        /// <summary>
        /// ValidateToolkitResponse function is used to validate Toolkit response TLV. 
        /// </summary>
        /// <param name="toolkitResponse">Card data TLV returned by the Toolkit</param>
        /// <returns>Returns Toolkit response data parameters in the structure of ToolkitResponseData.</returns>
        public ToolkitResponseData ValidateToolkitResponse(string toolkitResponse)
        {
            IntPtr verificationResult = IntPtr.Zero;
            int verificationResultLength = 0;

            int certificateLength = 0;
            int certificateChainLength = 0;
            // Starts at -1 and is overwritten by the native call. Success then reads it as the
            // flag that decides whether the verification buffer text becomes the exception
            // message.
            int status = -1;
            ToolkitResponseData responseData = new ToolkitResponseData();

            try
            {
                ToolkitAssert.NotNullOrEmpty(toolkitResponse, "toolkitResponse");

                certificateLength = _certificateData.Length;
                certificateChainLength = _certificateChain != null ? _certificateChain.Length : 0;
                var byteArray = System.Text.Encoding.UTF8.GetBytes(toolkitResponse);
                toolkitResponse = System.Text.Encoding.Default.GetString(byteArray);
                // Success reads the verification buffer before the finally block frees it, so
                // these steps must stay in this order.
                ToolkitAssert.Success(NativeMethods.VerifyVGResponseNative(true, toolkitResponse, _certificateData, certificateLength,
                    _certificateChain, certificateChainLength, _chainValidation, ref status, ref verificationResult,
                    ref verificationResultLength, ref responseData),
                    false,
                    status,
                    verificationResult,
                    verificationResultLength);

                return responseData;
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
                // Runs on both success and failure. The buffer belongs to the native side until
                // FreeMemory releases it.
                if (verificationResult != IntPtr.Zero)
                {
                    Toolkit.FreeMemory(verificationResult);
                    verificationResult = IntPtr.Zero;
                }
            }
        }
    }
}
