namespace AE.RalreLia.IdCard.DataModels
{
    /// <summary>
    /// Finger data.
    /// </summary>
    public class FingerData
    {
        /// <summary>
        /// Finger ID.
        /// </summary>
        private readonly int _fingerId;

        /// <summary>
        /// Finger index.
        /// </summary>
        private readonly FingerIndex _fingerIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="FingerData"/> class.
        /// </summary>
        /// <param name="fingerId">
        /// The finger ID.
        /// </param>
        /// <param name="fingerIndex">
        /// Finger index.
        /// </param>
        public FingerData(int fingerId, int fingerIndex)
        {
            _fingerId = fingerId;
            // The cast performs no range check: any int is accepted, and a value with no
            // FingerIndex member is kept as that number.
            _fingerIndex = (FingerIndex)fingerIndex;
        }

        /// <summary>
        /// Gets the finger ID.
        /// </summary>
        public int FingerId
        {
            get { return _fingerId; }
        }

        /// <summary>
        /// Gets the finger index.
        /// </summary>
        public FingerIndex FingerIndex
        {
            get { return _fingerIndex; }
        }
    }
}
