/*
 * Event types recorded on outbox items; OutboundMail is its only member.
 */
namespace Fenlalio.CommonLibrary.Entities
{
    public enum PETEventTypeEnum
    {
        OutboundMail
    }
}
