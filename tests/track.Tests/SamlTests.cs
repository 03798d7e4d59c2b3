using System.IO.Compression;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Web;
using System.Xml;
using track.infrastructure.integration;
using Xunit;

namespace track.Tests;

public class SamlTests : IDisposable
{
    private const string Protocol = "urn:oasis:names:tc:SAML:2.0:protocol";
    private const string Assertion = "urn:oasis:names:tc:SAML:2.0:assertion";
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own folder, certificate
    /// and key, and Dispose removes them afterwards.
    /// </summary>
    private readonly string _folder = Directory.CreateTempSubdirectory("saml").FullName;
    private readonly RSA _key = RSA.Create(2048);
    private readonly string _certificatePath;

    public SamlTests()
    {
        // The certificate is valid from a day before to a day after now, so a small clock
        // difference cannot make it not yet valid or expired.
        var request = new CertificateRequest("CN=idp", _key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        X509Certificate2 certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));
        _certificatePath = Path.Combine(_folder, "idp.cer");
        // Only the public certificate is written. The private key stays in _key and is used solely
        // by Signed.
        File.WriteAllBytes(_certificatePath, certificate.Export(X509ContentType.Cert));
        // The settings name the certificate by the bare file name written just above.
        File.WriteAllText(Path.Combine(_folder, "track.json"), "{ \"Saml\": { \"CertificatePath\": \"idp.cer\" } }");
    }

    public void Dispose() => Directory.Delete(_folder, true);

    /// <summary>
    /// The defaults give a valid Success response. Each parameter lets a test break one field.
    /// Values go in unescaped, so they must be XML-safe.
    /// </summary>
    private static string ResponseXml(string status = "Success", string nameId = "user-1", string email = "ana@example.pt") =>
        $"<samlp:Response xmlns:samlp=\"{Protocol}\" xmlns:saml=\"{Assertion}\" ID=\"_r1\" Version=\"2.0\">" +
        $"<samlp:Status><samlp:StatusCode Value=\"urn:oasis:names:tc:SAML:2.0:status:{status}\"/></samlp:Status>" +
        $"<saml:Assertion ID=\"_a1\" Version=\"2.0\"><saml:Subject><saml:NameID>{nameId}</saml:NameID></saml:Subject>" +
        "<saml:AttributeStatement>" +
        $"<saml:Attribute Name=\"{AzureSamlResponseParser.EmailAddressClaimUri}\"><saml:AttributeValue>{email}</saml:AttributeValue></saml:Attribute>" +
        $"<saml:Attribute Name=\"{AzureSamlResponseParser.NameClaimUri}\"><saml:AttributeValue>ana@upn.example.pt</saml:AttributeValue></saml:Attribute>" +
        "</saml:AttributeStatement></saml:Assertion></samlp:Response>";

    /// <summary>
    /// Signs the whole Response through its ID "_r1". The Assertion carries no signature of its
    /// own. The enveloped transform keeps the signature out of its own digest. The signature
    /// element is appended as the last child of the Response only after it has been computed.
    /// </summary>
    private string Signed(string xml)
    {
        // Whitespace is preserved so the bytes checked later match the bytes that were digested.
        var document = new XmlDocument { PreserveWhitespace = true };
        document.LoadXml(xml);
        var signedXml = new SignedXml(document) { SigningKey = _key };
        var reference = new Reference("#_r1");
        reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
        reference.AddTransform(new XmlDsigExcC14NTransform());
        signedXml.AddReference(reference);
        signedXml.ComputeSignature();
        document.DocumentElement!.AppendChild(document.ImportNode(signedXml.GetXml(), true));
        return document.OuterXml;
    }

    private static string Base64(string xml) => Convert.ToBase64String(Encoding.UTF8.GetBytes(xml));

    /// <summary>
    /// The saml-response command takes a file path, so the base64 text is written to disk first.
    /// </summary>
    private (int Code, string Output) RunResponse(string base64)
    {
        string file = Path.Combine(_folder, "response.txt");
        File.WriteAllText(file, base64);
        var output = new StringWriter();
        int code = Program.Run(new[] { "saml-response", file }, Settings.Load(Path.Combine(_folder, "track.json")), output);
        return (code, output.ToString());
    }

    [Fact]
    public void RequestUrlInflatesToAnAuthnRequestWithIssuerAcsAndRelayState()
    {
        var output = new StringWriter();
        // Settings are passed as null, and this command completes without them.
        Program.Run(new[] { "saml-request", "https://login.example/saml", "sp-id", "https://127.0.0.1/acs", "state" }, null!, output);

        var url = new Uri(output.ToString().Trim());
        var query = HttpUtility.ParseQueryString(url.Query);
        Assert.Equal("state", query["RelayState"]);
        // SAMLRequest is raw DEFLATE under base64, with no zlib header, which DeflateStream reads
        // directly. ParseQueryString has already URL-decoded it.
        using var inflate = new DeflateStream(new MemoryStream(Convert.FromBase64String(query["SAMLRequest"]!)), CompressionMode.Decompress);
        var request = new XmlDocument();
        request.Load(inflate);
        Assert.Equal("AuthnRequest", request.DocumentElement!.LocalName);
        Assert.Equal("https://127.0.0.1/acs", request.DocumentElement.GetAttribute("AssertionConsumerServiceURL"));
        // InnerText equals the Issuer only when the request holds no other text.
        Assert.Equal("sp-id", request.DocumentElement.InnerText);
    }

    [Fact]
    public void SignedResponseIsAcceptedAndATamperedOneRefused()
    {
        string signed = Signed(ResponseXml());
        var accepted = RunResponse(Base64(signed));
        Assert.Equal(0, accepted.Code);
        Assert.Contains("NameId: user-1", accepted.Output);
        Assert.Contains("Email: ana@example.pt", accepted.Output);
        Assert.Contains("Upn: ana@upn.example.pt", accepted.Output);

        // Changing the NameID after signing alters the digested content, so verification must fail
        // with exit code 1 and name the error.
        var tampered = RunResponse(Base64(signed.Replace(">user-1<", ">admin<")));
        Assert.Equal(1, tampered.Code);
        Assert.Contains(nameof(AzureSamlResponseError.SignatureVerificationFailed), tampered.Output);
    }

    [Fact]
    public void EachFaultOfAResponseGivesItsError()
    {
        var parser = new AzureSamlResponseParser();
        Assert.Equal(AzureSamlResponseError.InvalidBase64, parser.TryParse("not base64!").Error);
        Assert.Equal(AzureSamlResponseError.InvalidXml, parser.TryParse(Base64("<Response>")).Error);
        Assert.Equal(AzureSamlResponseError.AuthenticationNotSuccessful, parser.TryParse(Base64(ResponseXml(status: "Responder"))).Error);
        // A whitespace-only NameID, an empty email and an empty UPN leave no identifier at all.
        Assert.Equal(AzureSamlResponseError.UserIdentifierMissing, parser.TryParse(Base64(ResponseXml(nameId: " ", email: "").Replace("ana@upn.example.pt", ""))).Error);

        var document = parser.TryParse(Base64(Signed(ResponseXml()))).Document;
        // A whitespace path counts as not configured, which is a separate error from a path to a
        // missing file.
        Assert.Equal(AzureSamlResponseError.CertificateNotConfigured, parser.VerifyAllSignatures(document, " ").Error);
        Assert.Equal(AzureSamlResponseError.CertificateFileNotFound, parser.VerifyAllSignatures(document, Path.Combine(_folder, "none.cer")).Error);
        // TryParse accepts an unsigned response. Signatures are checked only by
        // VerifyAllSignatures.
        var unsigned = parser.TryParse(Base64(ResponseXml())).Document;
        Assert.Equal(AzureSamlResponseError.NoSignatureFound, parser.VerifyAllSignatures(unsigned, _certificatePath).Error);
    }
}
