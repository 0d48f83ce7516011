/*
 * A recipient identified by a GUID and described by a list of address fields.
 */
using System;
using System.Collections.Generic;

namespace Fenlalio.CommonLibrary.Entities.Communications
{
    public class CommunicationAddress
    {
        public Guid GlobalIdentifier { get; set; }
        public List<AddressField> Fields { get; set; }
    }
}
