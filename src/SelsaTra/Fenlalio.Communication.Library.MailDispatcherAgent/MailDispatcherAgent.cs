/*
 * Sends an outbox item as a single email. The item's XML content is deserialized into a mail
 * payload, and the item is tagged as outbound mail. Each recipient with a usable email field is
 * added as a Bcc address, and the message goes through GenerateMail with a signing flag and
 * certificate thumbprint before being sent over SMTP; the host, port and SSL settings come from
 * app settings. Each recipient gets one delivery report: address problems are reported per
 * recipient, while a send failure replaces every report with an error report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;

using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.Entities.Communications;
using Fenlalio.CommonLibrary.EntitiesBase.Helpers;

using Fenlalio.Communication.Library.DispatcherAgent;

namespace Fenlalio.Communication.Library.MailDispatcherAgent
{
    public class MailDispatcherAgent : DispatcherAgentBase
    {
        public override IEnumerable<DeliveryReport> SendItem(OutboxItem item, IEnumerable<CommunicationAddress> targetRecipients, bool isAsyncCall)
        {
            bool isSigned = false;
            var res = new List<DeliveryReport>();

            var payload = BaseEntityDeserializer.DeserializeFromXml<Fenlalio.CommonLibrary.Entities.Communications.MailMessage>(item.ContentData);

            // complete item details

            item.EventDescription = payload.Subject;
            item.EventType = PETEventTypeEnum.OutboundMail;

            // generate message
            var mail = new System.Net.Mail.MailMessage();
            MailHelper.CreateEmail(mail, payload);

            // Fills res with one report per recipient while adding addresses to Bcc, so recipients
            // do not see each other's addresses.
            TransformTo(targetRecipients, mail.Bcc, res);

            // Only a true value turns signing on; any other value leaves the message unsigned.
            if (payload.SignedMessage == true)
                isSigned = true;
            mail = Fenlalio.CommonLibrary.Helpers.MailHelper.GenerateMail(mail, isSigned, payload.SignatureCertificateThumbprint);

            var smtp = new SmtpClient();

            try
            {
                smtp.DeliveryMethod = SmtpDeliveryMethod.Network;

                smtp.Host = System.Configuration.ConfigurationManager.AppSettings["Communication.Mail.Host"];
                // Parse throws on a missing or malformed setting, and only a finally surrounds
                // this block, so that exception leaves the method after the client is disposed.
                smtp.Port = Int32.Parse(System.Configuration.ConfigurationManager.AppSettings["Communication.Mail.Port"]);
                smtp.EnableSsl = Boolean.Parse(System.Configuration.ConfigurationManager.AppSettings["Communication.Mail.SSLEnabled"]);

                try
                {
                    smtp.Send(mail);
                }
                catch (Exception e)
                {
                    // A send failure drops the per-address reports, including earlier address
                    // errors, and every recipient is re-reported with the same exception message.
                    res.Clear();
                    foreach (var targetRecipient in targetRecipients)
                    {
                        res.Add(new DeliveryReport()
                                    {
                                        AcknowledgeInfo = AcknowledgeTypeEnum.None,
                                        HasErrors = true,
                                        ErrorMessage = e.Message,
                                        RecipientIdentifier = targetRecipient.GlobalIdentifier
                                    });
                    }

                }
            }
            finally
            {
                if (smtp != null)
                    smtp.Dispose();
            }

            return res;
        }

        /// <summary>
        /// Appends one report per recipient, in input order. A recipient with no EmailAddress
        /// field, or whose value MailAddress rejects, is reported with HasErrors and left out of
        /// the collection.
        /// </summary>
        private void TransformTo(IEnumerable<CommunicationAddress> targetRecipients, MailAddressCollection mailAddressCollection, List<DeliveryReport> reports)
        {
            foreach (CommunicationAddress targetRecipient in targetRecipients)
            {
                var report = new DeliveryReport()
                {
                    AcknowledgeInfo = AcknowledgeTypeEnum.None,
                    RecipientIdentifier = targetRecipient.GlobalIdentifier,
                    HasErrors = false
                };

                // Only the first EmailAddress field counts; later ones are ignored.
                var address = targetRecipient.Fields.FirstOrDefault((field) => field.Name == AddressFieldNameEnum.EmailAddress);

                MailAddress addressValue = null;
                if (address != null)
                {
                    try
                    {
                        addressValue = new MailAddress(address.Value);
                    }
                    catch (Exception ex)
                    {
                        report.HasErrors = true;
                        report.ErrorMessage = ex.GetAllMessagesAndStackTrace();
                    }
                    finally
                    {
                        if (addressValue != null)
                        {
                            mailAddressCollection.Add(addressValue);
                        }
                    }
                }
                else
                {
                    report.HasErrors = true;
                    report.ErrorMessage = "Recipient is not of type Mail";
                }
                reports.Add(report);
            }
        }
    }
}
