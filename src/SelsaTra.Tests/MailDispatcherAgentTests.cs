/*
 * Exercises the mail dispatcher agent against an in-process fake SMTP server. Send configures the
 * agent through app settings to use that server, builds an XML mail payload and three recipients,
 * dispatches once, and flattens each delivery report to a string. One test checks per-recipient
 * outcomes and then failures once the server is stopped. The other checks that the S/MIME
 * signature verifies.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using netDumbster.smtp;
using Xunit;

using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.Entities.Communications;
using Fenlalio.Communication.Library.DispatcherAgent;

namespace SelsaTra.Tests
{
    public class MailDispatcherAgentTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test gets its own server on
        /// its own port.
        /// </summary>
        private readonly SimpleSmtpServer server = SimpleSmtpServer.Start();

        private List<string> Send(string payload)
        {
            ConfigurationManager.AppSettings["Communication.Mail.Host"] = "localhost";
            ConfigurationManager.AppSettings["Communication.Mail.Port"] = server.Configuration.Port.ToString();
            ConfigurationManager.AppSettings["Communication.Mail.SSLEnabled"] = "false";
            // Three recipients: a valid address, the malformed "bad", and one with an empty field
            // list.
            var recipients = new[] { "to@example.com", "bad" }.Select((address) => new CommunicationAddress() { Fields = new List<AddressField>() { new AddressField() { Value = address } } }).Append(new CommunicationAddress() { Fields = new List<AddressField>() });
            DispatcherAgentBase agent = new Fenlalio.Communication.Library.MailDispatcherAgent.MailDispatcherAgent();
            var item = new OutboxItem() { ContentData = "<MailMessage><From>a@example.com</From><Subject>Hi</Subject><Body>Hello</Body>" + payload + "</MailMessage>" };
            // Each report becomes "HasErrors ErrorMessage"; a null message concatenates as empty,
            // giving "False ".
            var reports = agent.SendItem(item, recipients, false).Select((report) => report.HasErrors + " " + report.ErrorMessage).ToList();
            // SendItem is expected to copy the subject into EventDescription and set EventType.
            Assert.Equal("Hi OutboundMail", item.EventDescription + " " + item.EventType);
            return reports;
        }

        [Fact]
        public void SendItem_ReportsEachRecipientAndFailsAllWhenTheServerIsDown()
        {
            var reports = Send("");
            Assert.Equal("Hi", server.ReceivedEmail.Single().Headers["Subject"]);
            Assert.Equal("False ", reports[0]);
            Assert.StartsWith("True System.FormatException", reports[1]);
            Assert.Equal("True Recipient is not of type Mail", reports[2]);
            server.Stop();
            // With the server stopped, every recipient reports the same send failure, including
            // the two that failed for their own reasons before.
            Assert.All(Send(""), (report) => Assert.Equal("True Failure sending mail.", report));
        }

        [Fact]
        public void SendItem_SignsTheMailWhenAsked()
        {
            var certificate = new CertificateRequest("CN=SelsaTra", RSA.Create(), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.Now, DateTimeOffset.Now.AddDays(1));
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(certificate);
            // The certificate must stay in the CurrentUser My store during Send, because the
            // signer looks it up there by thumbprint.
            Send("<SignedMessage>true</SignedMessage><SignatureCertificateThumbprint>" + certificate.Thumbprint + "</SignatureCertificateThumbprint>");
            store.Remove(certificate);
            // Takes the text after the pkcs7-mime part's headers (the first blank line) up to the
            // next boundary, which is the base64 CMS blob.
            var content = server.ReceivedEmail[0].Data.Split("application/pkcs7-mime")[1].Split("\r\n\r\n")[1].Split("--")[0];
            var signedCms = new SignedCms();
            signedCms.Decode(Convert.FromBase64String(content));
            // Passing true verifies only the signature, not the self-signed certificate's chain.
            signedCms.CheckSignature(true);
            // The signed content starts with a MIME header, so only its ending is compared with
            // the body.
            Assert.EndsWith("Hello", Encoding.UTF8.GetString(signedCms.ContentInfo.Content));
        }
    }
}
