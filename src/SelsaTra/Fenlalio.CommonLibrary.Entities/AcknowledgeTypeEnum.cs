/*
 * Acknowledgement kinds for delivery reports; None is the only value defined.
 */
namespace Fenlalio.CommonLibrary.Entities
{
    public enum AcknowledgeTypeEnum
    {
        None
    }
}
