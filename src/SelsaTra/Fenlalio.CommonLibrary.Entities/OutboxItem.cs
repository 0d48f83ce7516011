/*
 * Queued item whose ContentData holds the XML payload; dispatch fills in the event fields.
 */
namespace Fenlalio.CommonLibrary.Entities
{
    public class OutboxItem
    {
        public string ContentData { get; set; }
        public string EventDescription { get; set; }
        public PETEventTypeEnum EventType { get; set; }
    }
}
