/*
 * Represents a message with no fields: Pack writes nothing and UnPack reads nothing.
 */
namespace NetProto.Proto
{
    //包体名：empty_data

    public class empty_data : NetBase
    {
        public empty_data()
        {
        }

        public override void Pack(ByteArray w)
        {
        }

        public static empty_data UnPack(ByteArray reader)
        {
            return new empty_data();
        }
    }
}
