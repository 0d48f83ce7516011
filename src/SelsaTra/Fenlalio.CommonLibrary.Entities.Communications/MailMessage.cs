/*
 * XML-deserialized mail payload. SignedMessage is nullable, so an absent element stays null, and
 * the thumbprint names the signing certificate.
 */
namespace Fenlalio.CommonLibrary.Entities.Communications
{
    public class MailMessage
    {
        public string From { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public bool? SignedMessage { get; set; }
        public string SignatureCertificateThumbprint { get; set; }
    }
}
