/*
 * Parses a signing response. The base constructor validates the envelope, then the Base64 text of
 * the body's Signature child is decoded into bytes that are exposed read-only.
 */
using System;
using System.Collections.ObjectModel;
using AE.RalreLia.IdCard.Internal;

namespace AE.RalreLia.IdCard.DataModels
{
    public class SignatureResponse : ToolkitResponse
    {
        private readonly byte[] _signature;

        public SignatureResponse(string xmlString) : base(xmlString)
        {
            string signatureString = null;
            foreach (var childElement in BodyElement.GetChildElements())
            {
                if (childElement.Name.LocalName == "Signature")
                {
                    signatureString = childElement.Value;
                    Assert.NotNullOrEmpty(signatureString, "Signature");
                }
            }

            if (signatureString != null)
            {
                // Convert.FromBase64String throws FormatException on malformed text, and that
                // exception is not turned into a ToolkitException here.
                _signature = Convert.FromBase64String(signatureString);
            }
        }

        public ReadOnlyCollection<byte> Signature
        {
            // Null when the response had no Signature element.
            get { return _signature == null ? null : Array.AsReadOnly(_signature); }
        }
    }
}
