/*
 * Outcome for one recipient: HasErrors and ErrorMessage on failure, plus the recipient identifier
 * and acknowledgement kind.
 */
using System;

namespace Fenlalio.CommonLibrary.Entities
{
    public class DeliveryReport
    {
        public AcknowledgeTypeEnum AcknowledgeInfo { get; set; }
        public bool HasErrors { get; set; }
        public string ErrorMessage { get; set; }
        public Guid RecipientIdentifier { get; set; }
    }
}
