/*
 * Runs each job of the library once, on the session that CardSession builds: a started toolkit
 * plus a connected Reader for the card, made again for every test and cleaned up after it. Each
 * test checks the values returned for the fixed card data. Where a call has to fail, Fails checks
 * the error code and returns the exception. Several tests change shared card state, such as the
 * PIN, connections or the toolkit start, so they rely on the assembly setting that runs tests one
 * at a time. Context and TempFile build a signing context and an input file.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using AE.RalreLia.IdCard.DataModels;
using Xunit;

namespace AE.RalreLia.IdCard.Tests
{
    /// <summary>
    /// One test for each job the library offers (shared/JOBS.md), run as a caller runs it.
    /// </summary>
    public class JobTests : CardSession
    {
        /// <summary>
        /// A second toolkit started with other arguments still reports version 1.0.0. After its
        /// Cleanup, calls on it fail with code 1.
        /// </summary>
        [Fact]
        public void StartsReadsVersionAndCleansUp()
        {
            var toolkit = new Toolkit(false, "config");
            Assert.Equal("1.0.0", toolkit.GetToolkitVersion());
            toolkit.Cleanup();
            Fails(1, () => toolkit.GetToolkitVersion());
            // Started again for the session's own clean-up.
            new Toolkit(true, string.Empty);
        }

        /// <summary>
        /// The readers come back in a fixed order. Index 1 is the one that holds the card, and
        /// other tests pick it by that index.
        /// </summary>
        [Fact]
        public void ListsReaders()
        {
            Assert.Equal(new[] { "Stand-in Reader 0", "Stand-in Reader 1" },
                Toolkit.ListReaders().Select(reader => reader.Name));
        }

        /// <summary>
        /// The reader's serial number is the same value that GetCSN returns for the card in later
        /// tests.
        /// </summary>
        [Fact]
        public void FindsReaderWithCard()
        {
            var reader = Toolkit.GetReaderWithRalreLia();
            Assert.Equal("Stand-in Reader 1", reader.Name);
            Assert.Equal("0A1B2C3D4E5F6071", reader.ReaderSerialNumber);
        }

        /// <summary>
        /// A listed reader starts unconnected, so Connect has to come before GetCSN. After
        /// Disconnect the same call fails with 1003, the code RuleTests expects on any unconnected
        /// reader.
        /// </summary>
        [Fact]
        public void ConnectsAndDisconnects()
        {
            var reader = Toolkit.ListReaders()[1];
            reader.Connect();
            Assert.Equal("0A1B2C3D4E5F6071", reader.GetCSN());
            reader.Disconnect();
            Fails(1003, () => reader.GetCSN());
        }

        /// <summary>
        /// The reader returns plain ints, so the expected enum members are cast before comparing.
        /// </summary>
        [Fact]
        public void ReadsReaderAndCardFacts()
        {
            Assert.Equal((int)InterfaceType.Contact, Reader.GetInterfaceType());
            Assert.Equal((int)SecureMessagingType.CMS, Reader.GetSMMode());
            Assert.Equal(3, Reader.GetCardVersion());
            Assert.Equal("0A1B2C3D4E5F6071", Reader.GetCSN());
        }

        /// <summary>
        /// Both overloads are accepted: the whole MRZ, or the card number with the birth and expiry
        /// dates that ParsesMrz reads from that same MRZ. A birth date one day off fails with code
        /// 8.
        /// </summary>
        [Fact]
        public void SetsNfcAuthenticationParameters()
        {
            Reader.SetNfcAuthenticationParameters(Mrz);
            Reader.SetNfcAuthenticationParameters(CardNumber, "700115", "300630");
            Fails(8, () => Reader.SetNfcAuthenticationParameters(CardNumber, "700116", "300630"));
        }

        /// <summary>
        /// The request ID given to each call comes back in its response, so callers can match
        /// responses to requests.
        /// </summary>
        [Fact]
        public void ChecksCardStatusAndGenuineness()
        {
            var status = Reader.CheckCardStatus("req-7");
            Assert.Equal("Active", status.Status);
            Assert.Equal("req-7", status.RequestId);
            Assert.Equal("Genuine", Reader.IsCardGenuine("req-7b").Status);
        }

        /// <summary>
        /// With all five flags set, every section is filled, including the photo, the signature
        /// image and both addresses.
        /// </summary>
        [Fact]
        public void ReadsPublicData()
        {
            var data = Reader.ReadPublicData("req-8", true, true, true, true, true);
            Assert.Equal("req-8", data.RequestId);
            Assert.Equal(IdNumber, data.IdNumber);
            Assert.Equal(CardNumber, data.CardNumber);
            Assert.Equal("Sample Card Holder", data.NonModifiablePublicData.FullNameEnglish);
            Assert.Equal(2141, data.ModifiablePublicData.OccupationCode);
            Assert.NotEmpty(data.CardHolderPhoto);
            Assert.NotEmpty(data.HolderSignatureImage);
            Assert.Equal("Dubai", data.HomeAddress.EmirateEnglish);
            Assert.Equal("041234567", data.HomeAddress.LandPhoneNumber);
            Assert.Equal("Abu Dhabi", data.WorkAddress.EmirateEnglish);
        }

        /// <summary>
        /// The toolkit's PrepareRequest carries only the request ID. The reader's version also
        /// carries the card serial number.
        /// </summary>
        [Fact]
        public void PreparesRequests()
        {
            Assert.Contains("<RequestID>req-9</RequestID>", Toolkit.PrepareRequest("req-9"));
            var secured = Reader.PrepareRequest("req-9b");
            Assert.Contains("<RequestID>req-9b</RequestID>", secured);
            Assert.Contains("0A1B2C3D4E5F6071", secured);
        }

        /// <summary>
        /// The certificates come back as byte lists. ToArray and ASCII decoding turn them into text
        /// for the prefix check.
        /// </summary>
        [Fact]
        public void ReadsPkiCertificates()
        {
            var certificates = Reader.GetPkiCertificates(Pin);
            Assert.StartsWith("Stand-in signing certificate",
                Encoding.ASCII.GetString(certificates.SigningCertificate.ToArray()));
            Assert.StartsWith("Stand-in authentication certificate",
                Encoding.ASCII.GetString(certificates.AuthenticationCertificate.ToArray()));
        }

        [Fact]
        public void AuthenticatesWithPin()
        {
            var response = Reader.AuthenticatePki(Pin);
            Assert.Equal(ResponseStatus.Success, response.ResponseStatus);
            Assert.Equal("AuthenticatePKI", response.Service);
        }

        /// <summary>
        /// Signatures are 32 bytes. SignData and SignChallenge give equal signatures over the same
        /// bytes, and other data gives a different one.
        /// </summary>
        [Fact]
        public void SignsDataAndChallenges()
        {
            var data = Encoding.UTF8.GetBytes("data to sign");
            var signature = Reader.SignData(data, false, Pin).Signature;
            Assert.Equal(32, signature.Count);
            Assert.Equal(signature, Reader.SignChallenge(data, false, Pin).Signature);
            Assert.NotEqual(signature, Reader.SignData(Encoding.UTF8.GetBytes("other"), false, Pin).Signature);
        }

        /// <summary>
        /// VerifySignature returns nothing when it succeeds. It throws code 10 once the data no
        /// longer matches the signature.
        /// </summary>
        [Fact]
        public void VerifiesSignature()
        {
            var data = Encoding.UTF8.GetBytes("data to sign");
            var signature = Reader.SignData(data, false, Pin).Signature.ToArray();
            var certificate = Reader.GetPkiCertificates(Pin).SigningCertificate.ToArray();
            Reader.VerifySignature(data, false, signature, certificate);
            Fails(10, () => Reader.VerifySignature(Encoding.UTF8.GetBytes("changed"), false, signature, certificate));
        }

        /// <summary>
        /// Two fingers are enrolled, listed with IDs 1 and 2 in that order, each with its finger
        /// position.
        /// </summary>
        [Fact]
        public void ReadsEnrolledFingers()
        {
            var fingers = Reader.GetFingerData();
            Assert.Equal(new[] { 1, 2 }, fingers.Select(finger => finger.FingerId));
            Assert.Equal(new[] { FingerIndex.RightIndex, FingerIndex.LeftThumb }, fingers.Select(finger => finger.FingerIndex));
        }

        /// <summary>
        /// All three biometric paths accept the first enrolled finger with the same third argument
        /// of 10. LeftLittle is not enrolled, so the server check fails with code 9.
        /// </summary>
        [Fact]
        public void AuthenticatesFingerprint()
        {
            var finger = Reader.GetFingerData()[0];
            Assert.Equal("Matched", Reader.AuthenticateBiometricOnServer("req-15", finger.FingerIndex, 10).Status);
            Assert.Equal("Matched", Reader.AuthenticateBiometricOnCard("req-15b", finger, 10).Status);
            Assert.Equal("Matched", Reader.AuthenticateCardAndBiometric("req-15c", finger.FingerIndex, 10).Status);
            Fails(9, () => Reader.AuthenticateBiometricOnServer("req-15d", FingerIndex.LeftLittle, 10));
        }

        /// <summary>
        /// The head of family carries the card holder's own ID number. The book holds one wife and
        /// two children, in order.
        /// </summary>
        [Fact]
        public void ReadsFamilyBook()
        {
            var book = Reader.ReadFamilyBookData(Pin);
            Assert.Equal(IdNumber, book.HeadOfFamily.HolderIdNumber);
            Assert.Equal("Sample Wife Name", book.Wives.Single().FullNameEnglish);
            Assert.Equal(new[] { "First", "Second" }, book.Children.Select(child => child.FirstNameEnglish));
        }

        /// <summary>
        /// PadesVerify returns the SigningTime found in the sign response's XML, which ties the
        /// checked file to that signing. Replacing a word in the signed file's text makes
        /// verification fail with code 10.
        /// </summary>
        [Fact]
        public void SignsAndVerifiesPdf()
        {
            var pdf = TempFile("%PDF-1.4 stand-in document");
            var signedPdf = pdf + ".signed.pdf";
            var parameters = new PadesSignParams { SignReason = "Approval", SignerLocation = "Dubai" };
            var response = Reader.PadesSign(Context(PackagingMode.Enveloped), pdf, signedPdf, parameters);
            Assert.Equal(BodyValue(response.XmlString, "SigningTime"),
                Reader.PadesVerify(new VerificationContext(), signedPdf));
            File.WriteAllText(signedPdf, File.ReadAllText(signedPdf).Replace("stand-in", "changed"));
            Fails(10, () => Reader.PadesVerify(new VerificationContext(), signedPdf));
        }

        /// <summary>
        /// Enveloped and enveloping modes write the signature into the output file and leave
        /// DetachedSignature null. Detached mode takes no output path and returns the signature
        /// bytes. XadesVerify then needs those bytes together with IsDeattached set, or it fails
        /// with 1001, as RuleTests shows.
        /// </summary>
        [Fact]
        public void SignsAndVerifiesXml()
        {
            var xml = TempFile("<?xml version=\"1.0\"?><Order><Item>1</Item></Order>");
            foreach (var mode in new[] { PackagingMode.Enveloped, PackagingMode.Enveloping })
            {
                var signedXml = xml + "." + mode + ".xml";
                var response = Reader.XadesSign(Context(mode), xml, signedXml);
                Assert.Null(response.DetachedSignature);
                Assert.Equal(BodyValue(response.XmlString, "SigningTime"),
                    Reader.XadesVerify(new VerificationContext(), signedXml, null));
            }

            var detached = Reader.XadesSign(Context(PackagingMode.Detached), xml, null);
            var verification = new VerificationContext { IsDeattached = true };
            Assert.Equal(BodyValue(detached.XmlString, "SigningTime"),
                Reader.XadesVerify(verification, xml, detached.DetachedSignature.ToArray()));
        }

        /// <summary>
        /// Detached is the only mode CadesSign accepts. Rewriting the file afterwards makes the
        /// same signature fail with code 10.
        /// </summary>
        [Fact]
        public void SignsAndVerifiesAnyFile()
        {
            var file = TempFile("any content");
            var signature = Reader.CadesSign(Context(PackagingMode.Detached), file).DetachedSignature.ToArray();
            Assert.NotNull(Reader.CadesVerify(new VerificationContext(), file, signature));
            File.WriteAllText(file, "other content");
            Fails(10, () => Reader.CadesVerify(new VerificationContext(), file, signature));
        }

        /// <summary>
        /// ReadPublicDataEF returns the bytes of one card file. ParseEFData turns them into XML
        /// that the NonModifiablePublicData constructor reads.
        /// </summary>
        [Fact]
        public void ReadsAndParsesPublicDataEF()
        {
            var ef = Reader.ReadPublicDataEF(PublicDataEFType.NonModifiableData, true);
            var data = new NonModifiablePublicData(XElement.Parse(CardReader.ParseEFData(ef)));
            Assert.Equal("Sample Card Holder", data.FullNameEnglish);
            Assert.Equal("1970-01-15", data.DateOfBirth);
        }

        /// <summary>
        /// Each PIN change is checked by authenticating with the new PIN. Reset and unblock both
        /// take the second enrolled finger. After the changes the session PIN is refused with code
        /// 6.
        /// </summary>
        [Fact]
        public void ResetsAndUnblocksPin()
        {
            var finger = Reader.GetFingerData()[1];
            Reader.ResetPinWithoutAuthenticateBiometric("1111");
            Reader.AuthenticatePki("1111");
            Reader.ResetPin("2222", finger, 10);
            Reader.AuthenticatePki("2222");
            Reader.UnblockPin("3333", finger, 10);
            Reader.AuthenticatePki("3333");
            Fails(6, () => Reader.AuthenticatePki(Pin));
        }

        [Fact]
        public void UpdatesContainer()
        {
            var response = Reader.UpdateData(ContainerType.Address, "req-22");
            Assert.Equal(ResponseStatus.Success, response.ResponseStatus);
            Assert.Equal("req-22", response.RequestId);
        }

        /// <summary>
        /// Reading HealthInsurance fills the health container with one allergy, one diagnosis, a
        /// blood group and an insurance number.
        /// </summary>
        [Fact]
        public void ReadsHealthData()
        {
            var health = Reader.ReadData(FileType.HealthInsurance, "req-23").HealthDataContainer;
            Assert.Equal("Penicillin", health.AllergyResources.Single().AllergyDisplay);
            Assert.Equal("J45", health.DiagnosisResources.Single().DiagnosisCode);
            Assert.Equal("O+", health.BloodGroupResource.BloodGroup);
            Assert.Equal("INS-000123", health.InsuranceResource.InsuranceNumber);
            Assert.Equal("No", health.OrganDonar);
        }

        /// <summary>
        /// The device ID is six lowercase two-digit hex pairs joined by colons. Registering the
        /// same device name twice gives the same registration ID, and another name gives a new one.
        /// </summary>
        [Fact]
        public void RegistersDevice()
        {
            Assert.Matches("^([0-9a-f]{2}:){5}[0-9a-f]{2}$", Toolkit.GetDeviceId());
            var first = Toolkit.RegisterDevice("user", "password", "desk-1").DeviceRegistrationId;
            Assert.Equal(first, Toolkit.RegisterDevice("user", "password", "desk-1").DeviceRegistrationId);
            Assert.NotEqual(first, Toolkit.RegisterDevice("user", "password", "desk-2").DeviceRegistrationId);
        }

        /// <summary>
        /// The public key is 32 bytes. The modulus is 128 lowercase hex digits, which is 64 bytes.
        /// </summary>
        [Fact]
        public void ReadsDataProtectionKey()
        {
            var key = Toolkit.GetDataProtectionKey();
            Assert.Equal(32, key.PublicKey.Length);
            Assert.Matches("^[0-9a-f]{128}$", key.Modulus);
            Assert.Equal("010001", key.Exponent);
        }

        /// <summary>
        /// The three 30-character MRZ lines are joined into one 90-character string. Name parts
        /// separated by &lt; come back joined with spaces.
        /// </summary>
        [Fact]
        public void ParsesMrz()
        {
            var mrz = Toolkit.ParseMRZData(Mrz.Replace("\n", string.Empty));
            Assert.Equal("ID", mrz.DocumentType);
            Assert.Equal("ARE", mrz.IssuedCountry);
            Assert.Equal(CardNumber, mrz.CardNumber);
            Assert.Equal(IdNumber, mrz.IdNumber);
            Assert.Equal("700115", mrz.DateOfBirth);
            Assert.Equal("M", mrz.Gender);
            Assert.Equal("300630", mrz.CardExpiryDate);
            Assert.Equal("HOLDER SAMPLE CARD", mrz.FullName);
        }

        [Fact]
        public void ReadsLicenceAndConfigCertificateExpiry()
        {
            // The stand-in holds no licence and no config certificates.
            Fails(14, () => Toolkit.GetLicenseExpiryDate());
            Fails(15, () => Toolkit.GetConfigCertificateExpiryDate());
        }

        /// <summary>
        /// The validator reads the signed CheckCardStatus XML and returns its header and body
        /// fields. Changing Active to Blocked in the message makes the check fail with code 16 and
        /// a fixed message.
        /// </summary>
        [Fact]
        public void ValidatesSignedResponse()
        {
            var response = Reader.CheckCardStatus("req-28").XmlString;
            var validator = new SignatureValidator(new byte[] { 1 }, null);
            var data = validator.ValidateToolkitResponse(response);
            Assert.Equal("CheckCardStatus", data.Service);
            Assert.Equal("req-28", data.RequsetId);
            Assert.Equal("0A1B2C3D4E5F6071", data.CSN);
            Assert.Equal(IdNumber, data.IdNumber);
            Assert.Equal(300, data.ValidityInterval);
            var ex = Fails(16, () => validator.ValidateToolkitResponse(response.Replace("Active", "Blocked")));
            Assert.Equal("Response signature does not match its message", ex.Message);
        }

        /// <summary>
        /// Every signing test uses the session PIN as the encoded PIN; only the packaging mode
        /// changes.
        /// </summary>
        static SigningContext Context(PackagingMode mode)
        {
            return new SigningContext { PackagingMode = mode, EncodedPin = Pin };
        }

        /// <summary>
        /// A GUID in the file name keeps the files of separate tests apart.
        /// </summary>
        static string TempFile(string content)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".in");
            File.WriteAllText(path, content);
            return path;
        }
    }
}
