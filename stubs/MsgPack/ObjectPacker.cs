// Stand-in for the MsgPack library's ObjectPacker class; it hands on to the NuGet package MessagePack.
using System;
using MessagePack;
using MessagePack.Resolvers;

namespace MsgPack
{
    /// <summary>
    /// Packs public fields by name (contractless), so plain classes such as GameDataClass need no
    /// attributes. Decimals and arrays round-trip. Data that cannot be unpacked throws FormatException.
    /// </summary>
    public class ObjectPacker
    {
        static readonly MessagePackSerializerOptions Options = ContractlessStandardResolver.Options;

        public byte[] Pack(object o)
        {
            return MessagePackSerializer.Serialize(o.GetType(), o, Options);
        }

        public T Unpack<T>(byte[] buf)
        {
            T ret;
            try
            {
                ret = MessagePackSerializer.Deserialize<T>(buf, Options);
            }
            catch (MessagePackSerializationException e)
            {
                throw new FormatException("MessagePack data cannot be unpacked as " + typeof(T).Name, e);
            }

            // nil unpacks to null; the callers expect an object
            if (ret == null)
            {
                throw new FormatException("MessagePack data is nil");
            }
            return ret;
        }
    }
}
