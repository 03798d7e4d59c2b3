namespace track.infrastructure.integration
{
    public enum AzureSamlResponseError
    {
        /// <summary>
        /// None is the zero value, so default(AzureSamlResponseError) means no error.
        /// </summary>
        None,
        InvalidBase64,
        InvalidXml,
        AuthenticationNotSuccessful,
        UserIdentifierMissing,
        CertificateNotConfigured,
        CertificateFileNotFound,
        NoSignatureFound,
        SignatureVerificationFailed
    }
}
