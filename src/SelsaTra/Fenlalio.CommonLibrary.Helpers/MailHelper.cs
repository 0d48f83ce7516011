/*
 * Optionally signs a System.Net.Mail message. It builds a CMS signature over the body and attaches
 * it as an S/MIME alternate view, using a certificate from the current user's personal store.
 */
using System.IO;
using System.Net.Mail;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Fenlalio.CommonLibrary.Helpers
{
    public static class MailHelper
    {
        public static MailMessage GenerateMail(MailMessage mail, bool isSigned, string thumbprint)
        {
            if (!isSigned)
                return mail;

            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            // The signed content is a MIME entity: a Content-Type header, a blank line, then the
            // body.
            var signedCms = new SignedCms(new ContentInfo(Encoding.UTF8.GetBytes("Content-Type: text/plain; charset=utf-8\r\n\r\n" + mail.Body)));
            // Passing false for validOnly lets self-signed certificates match; indexing [0] throws
            // when no certificate has that thumbprint.
            signedCms.ComputeSignature(new CmsSigner(store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false)[0]));
            store.Close();
            mail.AlternateViews.Add(new AlternateView(new MemoryStream(signedCms.Encode()), "application/pkcs7-mime; smime-type=signed-data; name=smime.p7m"));
            return mail;
        }
    }
}
