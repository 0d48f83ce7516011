/*
 * Names for address fields; EmailAddress is the single defined name.
 */
namespace Fenlalio.CommonLibrary.Entities.Communications
{
    public enum AddressFieldNameEnum
    {
        EmailAddress
    }
}
