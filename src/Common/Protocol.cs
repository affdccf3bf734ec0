/*
 * Message bodies for the login exchange. Each GetObjectData registers its properties with the
 * SerializationInfo in a fixed order, and that order is the order the serializer writes and reads
 * them, so reordering the calls changes the message layout.
 */
using System;
using Bralefen.Serialization;

namespace GtLegacy.Protocols
{
    public class PaymentStatus : GtSerializable
    {
        public PaymentStatus()
        {
        }

        public byte type { get; set; }
        public byte usufruct { get; set; }
        public Int32 points { get; set; }
        public Int16 year { get; set; }
        public UInt16 month { get; set; }
        public UInt16 day { get; set; }
        public UInt16 hour { get; set; }
        public UInt16 minute { get; set; }
        public UInt16 second { get; set; }

        /// <summary>
        /// Nine values are added, from type through second, and the date and time parts go out as
        /// separate integers in that order.
        /// </summary>
        public void GetObjectData(SerializationInfo info)
        {
            info.AddValue(() => type);
            info.AddValue(() => usufruct);
            info.AddValue(() => points);
            info.AddValue(() => year);
            info.AddValue(() => month);
            info.AddValue(() => day);
            info.AddValue(() => hour);
            info.AddValue(() => minute);
            info.AddValue(() => second);
        }
    }

    public class NmEncodeLoginResult : GtSerializable
    {
        /// <summary>
        /// The defaults keep result non-null, so an instance built without assignments can still be
        /// serialized.
        /// </summary>
        public NmEncodeLoginResult()
        {
            comeFromNo = 0;
            type       = 0;
            result     = String.Empty;
        }

        public Int32 comeFromNo { get; set; }
        public byte type { get; set; }
        public string result { get; set; }

        public void GetObjectData(SerializationInfo info)
        {
            info.AddValue(() => comeFromNo);
            info.AddValue(() => type);
            // result goes out as a narrow string with the length argument 67 passed to the
            // serializer.
            info.AddValue(() => result, StringType.NARROW, 67);
        }
    }
}
