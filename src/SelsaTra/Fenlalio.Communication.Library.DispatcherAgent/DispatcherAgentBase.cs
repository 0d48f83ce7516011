/*
 * Abstract contract for dispatching one outbox item to recipients and returning delivery reports;
 * the mail agent's tests expect one report per recipient, in input order.
 */
using System.Collections.Generic;

using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.Entities.Communications;

namespace Fenlalio.Communication.Library.DispatcherAgent
{
    public abstract class DispatcherAgentBase
    {
        public abstract IEnumerable<DeliveryReport> SendItem(OutboxItem item, IEnumerable<CommunicationAddress> targetRecipients, bool isAsyncCall);
    }
}
