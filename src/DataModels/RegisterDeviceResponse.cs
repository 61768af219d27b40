/*
 * Parses a device-registration response. The base constructor validates the envelope and exposes
 * the body, and this class then picks out the DeviceRegistrationID child.
 */
using AE.RalreLia.IdCard.Internal;

namespace AE.RalreLia.IdCard.DataModels
{
    /// <summary>
    /// Response to Device registration.
    /// </summary>
    public class RegisterDeviceResponse : ToolkitResponse
    {
        private readonly string _deviceRegistrationId;

        public RegisterDeviceResponse(string xmlString) : base(xmlString)
        {
            string deviceRegistrationId = null;
            // A DeviceRegistrationID that is present must be non-empty or a ToolkitException is
            // thrown. An absent one is not an error; it just leaves the property null.
            foreach (var childElement in BodyElement.GetChildElements())
            {
                if (childElement.Name.LocalName == "DeviceRegistrationID")
                {
                    deviceRegistrationId = childElement.Value;
                    Assert.NotNullOrEmpty(deviceRegistrationId, "DeviceRegistrationID");
                }
            }

            _deviceRegistrationId = deviceRegistrationId;
        }

        /// <summary>
        /// Device ID assigned from DORMERA.
        /// </summary>
        public string DeviceRegistrationId
        {
            get { return _deviceRegistrationId; }
        }
    }
}
