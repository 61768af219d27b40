/*
 * Checks the rules behind the jobs: empty arguments fail with 1001, unconnected readers with 1003
 * and malformed response XML with 1002. A wrong PIN counts down with 6 and then blocks with 7, and
 * a dropped connection reports 245 once and then 1003. Envelope is a minimal successful response
 * with a body fragment formatted into it, so the response classes can be built without the card.
 * Other tests cover which sections the public-data flags select and how missing or mistyped
 * elements are read.
 */
using AE.RalreLia.IdCard.DataModels;
using Xunit;

namespace AE.RalreLia.IdCard.Tests
{
    /// <summary>
    /// The rules and error paths that the jobs rest on.
    /// </summary>
    public class RuleTests : CardSession
    {
        /// <summary>
        /// string.Format puts each test's body fragment in place of {0}.
        /// </summary>
        const string Envelope =
            "<Response><Message><Header><Service>S</Service></Header><Body><ResponseStatus>Success</ResponseStatus>{0}</Body></Message></Response>";

        /// <summary>
        /// Each input is empty or missing: request ID, PIN, data, a count of 0, a null finger, an
        /// output path in enveloped mode, a detached signature, EF bytes, MRZ text, a key.
        /// </summary>
        [Fact]
        public void ArgumentChecksRejectEmptyValues()
        {
            Fails(1001, () => Reader.ReadPublicData("", true, true, true, true, true));
            Fails(1001, () => Reader.AuthenticatePki(""));
            Fails(1001, () => Reader.SignData(new byte[0], false, Pin));
            Fails(1001, () => Reader.AuthenticateBiometricOnServer("req", FingerIndex.RightIndex, 0));
            Fails(1001, () => Reader.AuthenticateBiometricOnCard("req", null, 10));
            Fails(1001, () => Reader.XadesSign(new SigningContext { PackagingMode = PackagingMode.Enveloped, EncodedPin = Pin }, "in.xml", null));
            Fails(1001, () => Reader.XadesVerify(new VerificationContext { IsDeattached = true }, "in.xml", null));
            Fails(1001, () => CardReader.ParseEFData(new byte[0]));
            Fails(1001, () => Toolkit.ParseMRZData(""));
            Fails(1001, () => new SignatureValidator(new byte[0], null));
        }

        /// <summary>
        /// A reader taken from ListReaders is not connected, so even Disconnect fails with 1003.
        /// </summary>
        [Fact]
        public void CallsOnUnconnectedReaderFail()
        {
            var reader = Toolkit.ListReaders()[1];
            Fails(1003, () => reader.GetCSN());
            Fails(1003, () => reader.ReadPublicData("req", true, true, true, true, true));
            Fails(1003, () => reader.Disconnect());
        }

        /// <summary>
        /// Wrong PINs leave 2 and then 1 attempts with code 6, even across different calls, so all
        /// PIN calls share one count. The third failure blocks the PIN with code 7 and 0 attempts
        /// left. After that the right PIN and a reset without biometric also fail with 7.
        /// UnblockPin with a finger sets a new PIN that works.
        /// </summary>
        [Fact]
        public void WrongPinCountsDownThenBlocks()
        {
            var ex = Fails(6, () => Reader.AuthenticatePki("0000"));
            Assert.Equal(2, ex.AttemptsLeft);
            Assert.Equal(ExceptionType.CardPinError, ex.ExceptionType);
            Assert.Equal(1, Fails(6, () => Reader.GetPkiCertificates("0000")).AttemptsLeft);
            Assert.Equal(0, Fails(7, () => Reader.ReadFamilyBookData("0000")).AttemptsLeft);
            Fails(7, () => Reader.AuthenticatePki(Pin));
            Fails(7, () => Reader.ResetPinWithoutAuthenticateBiometric("5678"));
            Reader.UnblockPin("5678", Reader.GetFingerData()[0], 10);
            Reader.AuthenticatePki("5678");
        }

        /// <summary>
        /// The first call after the restart reports 245 and the next reports 1003, so the reader
        /// counts as unconnected once the drop has been reported.
        /// </summary>
        [Fact]
        public void DroppedReaderIsDisconnected()
        {
            // A new start of the toolkit closes the open connection, as a removed reader would.
            new Toolkit(true, string.Empty);
            Fails(245, () => Reader.GetCSN());
            Fails(1003, () => Reader.GetCSN());
        }

        /// <summary>
        /// The first input is not well-formed XML, the second has no Body, and the third has an
        /// empty ResponseStatus.
        /// </summary>
        [Theory]
        [InlineData("<Response><Message>")]
        [InlineData("<Response><Message><Header/></Message></Response>")]
        [InlineData("<Response><Message><Header/><Body><ResponseStatus></ResponseStatus></Body></Message></Response>")]
        public void InvalidResponseXmlIsRejected(string xml)
        {
            Fails(1002, () => new ToolkitResponse(xml));
        }

        /// <summary>
        /// With only the first flag set, only NonModifiablePublicData is read and every other
        /// section stays null.
        /// </summary>
        [Fact]
        public void PublicDataFlagsSelectSections()
        {
            var data = Reader.ReadPublicData("req", true, false, false, false, false);
            Assert.NotNull(data.NonModifiablePublicData);
            Assert.Null(data.ModifiablePublicData);
            Assert.Null(data.HomeAddress);
            Assert.Null(data.WorkAddress);
            Assert.Null(data.CardHolderPhoto);
            Assert.Null(data.HolderSignatureImage);
        }

        /// <summary>
        /// A missing signature or certificate element is read as null rather than causing a
        /// failure.
        /// </summary>
        [Fact]
        public void MissingSignatureOrCertificateReadsAsNull()
        {
            Assert.Null(new SignatureResponse(string.Format(Envelope, string.Empty)).Signature);
            var certificates = new CardCertificates(string.Format(Envelope,
                "<AuthenticationCertificate>AQID</AuthenticationCertificate>"));
            Assert.Null(certificates.SigningCertificate);
        }

        [Theory]
        [InlineData("<PublicData><IdNumber></IdNumber></PublicData>")]
        [InlineData("<Other/>")]
        public void PublicDataWithoutIdNumberOrSectionIsRejected(string body)
        {
            Fails(1002, () => new CardPublicData(string.Format(Envelope, body)));
        }

        /// <summary>
        /// The resource type match is case-sensitive, so the lowercase allergy resource is dropped.
        /// A file type that has no health data gives a null container.
        /// </summary>
        [Fact]
        public void HealthResourcesAreSortedByExactType()
        {
            var body = "<HealthData><resource><resourceType>allergy</resourceType></resource>"
                + "<resource><resourceType>Allergy</resourceType><AllergyDisplay>Dust</AllergyDisplay></resource></HealthData>";
            var health = new DataContainer(string.Format(Envelope, body)).HealthDataContainer;
            Assert.Equal("Dust", Assert.Single(health.AllergyResources).AllergyDisplay);
            Assert.Null(Reader.ReadData(FileType.HomeAddress, "req").HealthDataContainer);
        }

        /// <summary>
        /// The index-0 reader holds no card and is not connected. It still throws the
        /// packaging-mode message and not 1003, so the mode check runs first.
        /// </summary>
        [Fact]
        public void CadesRefusesNonDetachedMode()
        {
            var context = new SigningContext { PackagingMode = PackagingMode.Enveloping, EncodedPin = Pin };
            var ex = Assert.Throws<ToolkitException>(() => Toolkit.ListReaders()[0].CadesSign(context, "in.bin"));
            Assert.Equal("CAdES signing supports only DETACHED Packaging mode.", ex.Message);
        }
    }
}
