/*
 * Copies sender, subject and body from the payload onto a System.Net.Mail message; a malformed
 * From address makes MailAddress throw FormatException.
 */
using System.Net.Mail;

namespace Fenlalio.Communication.Library.MailDispatcherAgent
{
    public static class MailHelper
    {
        public static void CreateEmail(MailMessage mail, Fenlalio.CommonLibrary.Entities.Communications.MailMessage payload)
        {
            mail.From = new MailAddress(payload.From);
            mail.Subject = payload.Subject;
            mail.Body = payload.Body;
        }
    }
}
