namespace AE.RalreLia.IdCard.DataModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Xml.Linq;

    using AE.RalreLia.IdCard.Internal;

    /// <summary>
    /// Card certificates.
    /// </summary>
    public class CardCertificates : ToolkitResponse
    {
        /// <summary>
        /// authentication certificate.
        /// </summary>
        private readonly byte[] _authenticationCertificate;

        /// <summary>
        /// signing certificate.
        /// </summary>
        private readonly byte[] _signingCertificate;

        /// <summary>
        /// Initializes a new instance of the <see cref="CardCertificates"/> class.
        /// </summary>
        /// <param name="xmlString">
        /// The xml response.
        /// </param>
        public CardCertificates(string xmlString) : base(xmlString)
        {
            // Base64 text is gathered first and decoded after the loop; a certificate whose
            // element is absent leaves its array null.
            string pbAuthenticationCertificate = null;
            string pbSigningCertificate = null;
            foreach (XElement element in XmlUtil.GetChildElements(BodyElement))
            {
                switch (element.Name.LocalName)
                {
                    case "AuthenticationCertificate":
                        pbAuthenticationCertificate = element.Value;
                        Assert.NotNullOrEmpty(pbAuthenticationCertificate, "AuthenticationCertificate");
                        break;
                    case "SignatureCertificate":
                        pbSigningCertificate = element.Value;
                        Assert.NotNullOrEmpty(pbSigningCertificate, "SignatureCertificate");
                        break;
                }
            }

            if (pbAuthenticationCertificate != null)
            {
                // A malformed value makes FromBase64String throw FormatException, failing the
                // whole construction. Four Base64 characters decode to three bytes, e.g. "AQID"
                // gives 1, 2, 3.
                _authenticationCertificate = Convert.FromBase64String(pbAuthenticationCertificate);
            }

            if (pbSigningCertificate != null)
            {
                _signingCertificate = Convert.FromBase64String(pbSigningCertificate);
            }
        }

        /// <summary>
        /// Gets the authentication certificate.
        /// </summary>
        public ReadOnlyCollection<byte> AuthenticationCertificate
        {
            // Wraps the stored array without copying it, so callers see the decoded bytes but
            // cannot change them. Null when the response had no such certificate.
            get { return _authenticationCertificate == null ? null : Array.AsReadOnly(_authenticationCertificate); }
        }

        /// <summary>
        /// Gets the signing certificate.
        /// </summary>
        public ReadOnlyCollection<byte> SigningCertificate
        {
            get { return _signingCertificate == null ? null : Array.AsReadOnly(_signingCertificate); }
        }
    }
}
