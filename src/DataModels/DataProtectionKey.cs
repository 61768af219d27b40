namespace AE.RalreLia.IdCard.DataModels
{
    /// <summary>
    /// Data protection key container.
    /// </summary>
    public class DataProtectionKey
    {
        /// <summary>
        /// Public key.
        /// </summary>
        private byte[] _publicKey;

        /// <summary>
        /// Modulus.
        /// </summary>
        private string _modulus;

        /// <summary>
        /// Exponent.
        /// </summary>
        private string _exponent;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataProtectionKey"/> class.
        /// </summary>
        /// <param name="publicKey">
        /// The public key.
        /// </param>
        /// <param name="modulus">
        /// The modulus.
        /// </param>
        /// <param name="exponent">
        /// The exponent.
        /// </param>
        public DataProtectionKey(byte[] publicKey, string modulus, string exponent)
        {
            // The array is stored by reference, not copied, so later changes to the caller's array
            // show through PublicKey. No argument is checked; nulls are accepted.
            _publicKey = publicKey;
            // Modulus and exponent are held as strings in whatever encoding the caller supplies.
            _modulus = modulus;
            _exponent = exponent;
        }

        /// <summary>
        /// Gets or sets the public key.
        /// </summary>
        public byte[] PublicKey
        {
            get
            {
                return _publicKey;
            }

            set
            {
                // Each setter replaces one part on its own; nothing ties the public key, modulus
                // and exponent together.
                _publicKey = value;
            }
        }

        /// <summary>
        /// Gets or sets the modulus.
        /// </summary>
        public string Modulus
        {
            get
            {
                return _modulus;
            }

            set
            {
                _modulus = value;
            }
        }

        /// <summary>
        /// Gets or sets the exponent.
        /// </summary>
        public string Exponent
        {
            get
            {
                return _exponent;
            }

            set
            {
                _exponent = value;
            }
        }
    }
}
