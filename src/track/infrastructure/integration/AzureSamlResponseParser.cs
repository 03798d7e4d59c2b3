/*
 * Reads and checks a base64 SAML 2.0 response. TryParse decodes it, loads it as XML without
 * external resolution, rejects non-success status codes, and pulls the NameID plus the email and
 * name claims, requiring at least one of them. TryParse does no signature checking.
 * VerifyAllSignatures separately validates every XML-DSig Signature element against a certificate
 * file. It accepts the document only if the root Response is signed, or if every Assertion is
 * covered by its own enveloped signature. Both operations report through small result objects
 * holding a Success flag and an AzureSamlResponseError.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace track.infrastructure.integration
{
    public class AzureSamlResponseParser
    {
        public const string EmailAddressClaimUri = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress";
        public const string NameClaimUri = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name";

        /// <summary>
        /// Each failure maps to a distinct error. A null or blank input counts as InvalidBase64,
        /// the same as text that is not valid base64.
        /// </summary>
        public virtual AzureSamlParseResult TryParse(string samlResponseBase64)
        {
            if (string.IsNullOrWhiteSpace(samlResponseBase64))
                return AzureSamlParseResult.Failed(AzureSamlResponseError.InvalidBase64);

            byte[] bytes;
            try
            {
                bytes = Convert.FromBase64String(samlResponseBase64);
            }
            catch (FormatException)
            {
                return AzureSamlParseResult.Failed(AzureSamlResponseError.InvalidBase64);
            }

            string xml = Encoding.UTF8.GetString(bytes);
            // PreserveWhitespace must stay true because signature digests are computed over the
            // exact text; normalised whitespace would break VerifyAllSignatures on this document.
            // A null XmlResolver stops DTDs and external entities from being fetched.
            var doc = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
            try
            {
                doc.LoadXml(xml);
            }
            catch (XmlException)
            {
                return AzureSamlParseResult.Failed(AzureSamlResponseError.InvalidXml);
            }

            // The status check comes before any extraction, so a non-success response fails even
            // if it contains identifiers.
            if (!IsSuccessStatus(doc))
                return AzureSamlParseResult.Failed(AzureSamlResponseError.AuthenticationNotSuccessful);

            XmlNamespaceManager ns = CreateNamespaceManager(doc);
            string nameId = ExtractNameId(doc, ns);
            string email = ExtractAttribute(doc, ns, EmailAddressClaimUri);
            string upn = ExtractAttribute(doc, ns, NameClaimUri);

            // Success needs at least one non-blank identifier; the other two may still be null in
            // the result.
            if (string.IsNullOrWhiteSpace(nameId) && string.IsNullOrWhiteSpace(email) && string.IsNullOrWhiteSpace(upn))
                return AzureSamlParseResult.Failed(AzureSamlResponseError.UserIdentifierMissing);

            return AzureSamlParseResult.Succeeded(doc, nameId, email, upn);
        }

        public virtual AzureSamlSignatureResult VerifyAllSignatures(XmlDocument xmlDoc, string certificateFilePath)
        {
            if (string.IsNullOrWhiteSpace(certificateFilePath))
                return AzureSamlSignatureResult.Failed(AzureSamlResponseError.CertificateNotConfigured);

            if (!File.Exists(certificateFilePath))
                return AzureSamlSignatureResult.Failed(AzureSamlResponseError.CertificateFileNotFound);

            // Certificate loading is not wrapped in a try, so an unreadable or invalid file throws
            // instead of returning an error result.
            var certificate = new X509Certificate2(certificateFilePath);
            XmlNodeList signatureNodes = xmlDoc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (signatureNodes.Count == 0)
                return AzureSamlSignatureResult.Failed(AzureSamlResponseError.NoSignatureFound);

            bool responseSigned = false;
            var signedAssertions = new HashSet<XmlElement>();
            // The nodes are copied into a list so the loop runs over a fixed snapshot rather than
            // the live node list.
            var signatureElements = new List<XmlElement>();
            foreach (XmlNode node in signatureNodes)
                signatureElements.Add((XmlElement)node);

            foreach (XmlElement signatureElement in signatureElements)
            {
                var signedXml = new SignedXml(xmlDoc);
                signedXml.LoadXml(signatureElement);
                // With verifySignatureOnly set to true, only the cryptographic signature is
                // checked against the certificate's public key. Chain and validity-period checks
                // are skipped. Any single bad signature fails the whole document.
                if (!signedXml.CheckSignature(certificate, true))
                    return AzureSamlSignatureResult.Failed(AzureSamlResponseError.SignatureVerificationFailed);

                // A valid signature must also map to exactly one element it envelops; otherwise
                // the document is rejected.
                XmlElement signedElement = GetEnvelopedSignedElement(xmlDoc, signatureElement, signedXml);
                if (signedElement == null)
                    return AzureSamlSignatureResult.Failed(AzureSamlResponseError.SignatureVerificationFailed);

                if (signedElement == xmlDoc.DocumentElement)
                    responseSigned = true;
                else if (signedElement.LocalName == "Assertion" && signedElement.NamespaceURI == "urn:oasis:names:tc:SAML:2.0:assertion")
                    signedAssertions.Add(signedElement);
            }

            // Without a root-level signature, every saml:Assertion must be individually signed.
            // For example, with two assertions and only one signed, the unsigned one fails the
            // check. Zero assertions also fail.
            if (!responseSigned)
            {
                XmlNodeList assertions = xmlDoc.GetElementsByTagName("Assertion", "urn:oasis:names:tc:SAML:2.0:assertion");
                if (assertions.Count == 0)
                    return AzureSamlSignatureResult.Failed(AzureSamlResponseError.SignatureVerificationFailed);

                foreach (XmlNode assertion in assertions)
                {
                    if (!signedAssertions.Contains(assertion as XmlElement))
                        return AzureSamlSignatureResult.Failed(AzureSamlResponseError.SignatureVerificationFailed);
                }
            }

            return AzureSamlSignatureResult.Succeeded();
        }

        /// <summary>
        /// Returns the element a signature protects, or null when the signature has any shape
        /// outside the narrow accepted one. The accepted shape is one Reference, transforms limited
        /// to enveloped and C14N or exclusive C14N, and a target that is the Signature's own
        /// parent.
        /// </summary>
        private static XmlElement GetEnvelopedSignedElement(XmlDocument xmlDoc, XmlElement signatureElement, SignedXml signedXml)
        {
            if (signedXml.SignedInfo.References.Count != 1)
                return null;

            var reference = (Reference)signedXml.SignedInfo.References[0];
            foreach (Transform transform in reference.TransformChain)
            {
                if (!(transform is XmlDsigEnvelopedSignatureTransform || transform is XmlDsigExcC14NTransform || transform is XmlDsigC14NTransform))
                    return null;
            }

            var parent = signatureElement.ParentNode as XmlElement;
            if (parent == null)
                return null;

            string uri = reference.Uri;
            // An empty URI means the whole document. It is accepted only when the signature sits
            // directly under the root element.
            if (uri == string.Empty)
                return parent == xmlDoc.DocumentElement ? parent : null;

            // A missing URI (null) or a reference that is not a same-document fragment ("#...") is
            // rejected.
            if (string.IsNullOrEmpty(uri) || uri[0] != '#')
                return null;

            string id = uri.Substring(1);
            if (parent.GetAttribute("ID") != id)
                return null;

            // The ID must be unique across ID, Id and id attributes in the whole document. For
            // example, with "#_a1" on an assertion whose ID is "_a1", a second element carrying
            // Id="_a1" makes matches 2 and the result null.
            int matches = 0;
            foreach (XmlNode node in xmlDoc.GetElementsByTagName("*"))
            {
                var element = node as XmlElement;
                if (element != null && (element.GetAttribute("ID") == id || element.GetAttribute("Id") == id || element.GetAttribute("id") == id))
                    matches++;
            }

            return matches == 1 ? parent : null;
        }

        private static bool IsSuccessStatus(XmlDocument xmlDoc)
        {
            XmlNamespaceManager ns = CreateNamespaceManager(xmlDoc);
            // Only the first StatusCode directly under a Response Status is read; a missing node
            // or Value attribute yields an empty string and so false.
            XmlNode statusNode = xmlDoc.SelectSingleNode("//samlp:Response/samlp:Status/samlp:StatusCode", ns);
            string statusValue = statusNode?.Attributes?["Value"]?.Value ?? string.Empty;
            // Suffix match, case-insensitive, so a value such as
            // "urn:oasis:names:tc:SAML:2.0:status:Success" passes.
            return statusValue.EndsWith("status:Success", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Maps the samlp and saml prefixes used in every XPath here; XmlNamespaceManager prefixes
        /// are independent of whatever prefixes the document itself uses.
        /// </summary>
        private static XmlNamespaceManager CreateNamespaceManager(XmlDocument xmlDoc)
        {
            var ns = new XmlNamespaceManager(xmlDoc.NameTable);
            ns.AddNamespace("samlp", "urn:oasis:names:tc:SAML:2.0:protocol");
            ns.AddNamespace("saml", "urn:oasis:names:tc:SAML:2.0:assertion");
            return ns;
        }

        private static string ExtractNameId(XmlDocument xmlDoc, XmlNamespaceManager namespaceManager)
        {
            // Takes the first NameID found under any assertion's Subject, trimmed, or null when
            // there is none.
            XmlNode node = xmlDoc.SelectSingleNode("//saml:Assertion/saml:Subject/saml:NameID", namespaceManager);
            return node?.InnerText?.Trim();
        }

        /// <summary>
        /// Scans attributes of every assertion in document order and uses the first whose Name
        /// equals the claim URI case-insensitively. Its first AttributeValue decides the result: if
        /// that value is absent, null is returned without trying later matching attributes.
        /// </summary>
        private static string ExtractAttribute(XmlDocument xmlDoc, XmlNamespaceManager namespaceManager, string attributeName)
        {
            XmlNodeList nodes = xmlDoc.SelectNodes("//saml:Assertion/saml:AttributeStatement/saml:Attribute", namespaceManager);
            if (nodes == null)
                return null;

            foreach (XmlNode node in nodes)
            {
                string name = node.Attributes?["Name"]?.Value;
                if (!string.Equals(name, attributeName, StringComparison.OrdinalIgnoreCase))
                    continue;

                XmlNode valueNode = node.SelectSingleNode("saml:AttributeValue", namespaceManager);
                return valueNode?.InnerText?.Trim();
            }

            return null;
        }
    }

    /// <summary>
    /// Produced only through Succeeded and Failed, since setters are private; a failed result
    /// leaves Document and the identifiers null.
    /// </summary>
    public sealed class AzureSamlParseResult
    {
        public bool Success { get; private set; }

        public AzureSamlResponseError Error { get; private set; }

        public XmlDocument Document { get; private set; }

        public string NameId { get; private set; }

        public string Email { get; private set; }

        public string Upn { get; private set; }

        public static AzureSamlParseResult Succeeded(XmlDocument document, string nameId, string email, string upn)
        {
            return new AzureSamlParseResult
            {
                Success = true,
                Error = AzureSamlResponseError.None,
                Document = document,
                NameId = nameId,
                Email = email,
                Upn = upn
            };
        }

        public static AzureSamlParseResult Failed(AzureSamlResponseError error)
        {
            return new AzureSamlParseResult
            {
                Success = false,
                Error = error
            };
        }
    }

    /// <summary>
    /// Outcome of VerifyAllSignatures; Error is None exactly when Success is true.
    /// </summary>
    public sealed class AzureSamlSignatureResult
    {
        public bool Success { get; private set; }

        public AzureSamlResponseError Error { get; private set; }

        public static AzureSamlSignatureResult Succeeded()
        {
            return new AzureSamlSignatureResult { Success = true, Error = AzureSamlResponseError.None };
        }

        public static AzureSamlSignatureResult Failed(AzureSamlResponseError error)
        {
            return new AzureSamlSignatureResult { Success = false, Error = error };
        }
    }
}
