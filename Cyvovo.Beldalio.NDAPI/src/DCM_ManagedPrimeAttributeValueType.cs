/*
 * Type tags for attribute values; UNDEFINED_ATTRIBUTE_T comes first, so it equals the enum default
 * 0.
 */
namespace Cyvovo.Beldalio.NDAPI
{
    public enum DCM_ManagedPrimeAttributeValueType
    {
        UNDEFINED_ATTRIBUTE_T,
        INT_ATTRIBUTE_T,
        DOUBLE_ATTRIBUTE_T,
        BOOL_ATTRIBUTE_T,
        STRING_ATTRIBUTE_T
    };
}
