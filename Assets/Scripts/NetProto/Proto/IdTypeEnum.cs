/*
 * Declares a single id-type value, ID_TYPE_VENDOR, equal to zero.
 */
namespace NetProto.Proto
{
    public enum IdTypeEnum
    {
        ID_TYPE_VENDOR = 0,
    }
}
