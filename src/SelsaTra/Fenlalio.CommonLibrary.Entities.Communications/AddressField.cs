/*
 * A single named value within a communication address, such as an email.
 */
namespace Fenlalio.CommonLibrary.Entities.Communications
{
    public class AddressField
    {
        public AddressFieldNameEnum Name { get; set; }
        public string Value { get; set; }
    }
}
