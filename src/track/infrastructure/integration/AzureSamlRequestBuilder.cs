/*
 * Builds an identity-provider login URL carrying a SAML 2.0 AuthnRequest in the HTTP-Redirect
 * style. A fresh request ID and UTC issue time are put into a fixed XML template, the UTF-8 bytes
 * are raw-deflated and base64-encoded, and the result goes into the query string with an optional
 * RelayState.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace track.infrastructure.integration
{
    public sealed class AzureSamlRequestBuilder
    {
        public string BuildRedirectUrl(string idpLoginUrl, string spEntityId, string assertionConsumerServiceUrl, string relayState)
        {
            // SAML IDs are XML IDs and may not start with a digit, so the 32-hex-digit GUID ("N"
            // format, no hyphens) gets a leading underscore.
            string id = "_" + Guid.NewGuid().ToString("N");
            // Invariant culture keeps the ':' time separator and digits independent of the machine
            // locale; the value has second precision, with a literal T and Z.
            string issueInstant = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture);
            string xml =
                "<samlp:AuthnRequest xmlns:samlp=\"urn:oasis:names:tc:SAML:2.0:protocol\" xmlns:saml=\"urn:oasis:names:tc:SAML:2.0:assertion\" " +
                "ID=\"" + id + "\" Version=\"2.0\" IssueInstant=\"" + issueInstant + "\" Destination=\"" + idpLoginUrl + "\" " +
                "AssertionConsumerServiceURL=\"" + assertionConsumerServiceUrl + "\" ProtocolBinding=\"urn:oasis:names:tc:SAML:2.0:bindings:HTTP-POST\">" +
                "<saml:Issuer>" + spEntityId + "</saml:Issuer></samlp:AuthnRequest>";

            byte[] bytes = Encoding.UTF8.GetBytes(xml);
            string encoded;
            using (var output = new MemoryStream())
            {
                // leaveOpen is true so the MemoryStream is still usable after the DeflateStream is
                // disposed, and that disposal must happen before ToArray because it flushes the
                // final compressed block.
                using (var deflate = new DeflateStream(output, CompressionLevel.Optimal, true))
                {
                    deflate.Write(bytes, 0, bytes.Length);
                }

                encoded = Convert.ToBase64String(output.ToArray());
            }

            // The base64 text can contain '+', '/' and '=', which must be percent-escaped to
            // survive as a query value.
            string url = idpLoginUrl + "?SAMLRequest=" + Uri.EscapeDataString(encoded);
            // RelayState is left out entirely when it is null, empty or whitespace.
            if (!string.IsNullOrWhiteSpace(relayState))
                url += "&RelayState=" + Uri.EscapeDataString(relayState);

            return url;
        }
    }
}
