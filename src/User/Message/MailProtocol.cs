/*
 * Defines the mail protocol's wire objects and their binary layout. IntData pairs the user with
 * one int; it is the payload of count, list, content, read and delete requests and of count and
 * result replies. GtMailList carries one page of up to ten GtMailInfo entries. GtMailInfo and
 * MailContentInfo write and read their fields by hand in a fixed order, aligning each field with
 * AdjustGtAlignment first. Strings travel as fixed-width narrow character blocks padded with zero
 * bytes, and are cut at the first NUL when read back through the MailBasicTypes helpers.
 */
using System.IO;

using GtLegacy.Protocols;
using Bralefen.Common;
using Bralefen.Serialization;
using System;


namespace Bralefen.User.Message
{
    /// <summary>
    /// Static helpers for the fixed-width narrow strings shared by the mail classes.
    /// </summary>
    class MailBasicTypes
    {
        #region const 
        /// <summary>
        /// Width of the content block; GtMailInfo also uses it as the exclusive upper bound of its
        /// size field.
        /// </summary>
        public const short ICALL_MAILCONTENT_LENGTH = 201;
        #endregion
        public MailBasicTypes()
        {
        }

        /// <summary>
        /// Writes str into a block of length bytes. The stream is aligned as for a byte array of
        /// that length, the characters are written, and zero bytes fill the rest. For example, if
        /// the characters take 3 bytes and length is 15, 12 zero bytes follow. If they take more
        /// than length, nothing is trimmed and no padding is written.
        /// </summary>
        public static void SerializeString( Stream stream, string str, int length )
        {
            stream.AdjustGtAlignment( new byte[length] );

            long start = stream.Position;
            Serializer.Serialize( stream, str.ToCharArray(), StringType.NARROW );
            long end = stream.Position;

            int writenSize = (int) ( end - start );

            int fillSize = length - (int) ( writenSize );
            if( fillSize > 0 )
            {
                byte[] data = new byte[fillSize];
                Serializer.Serialize( stream, data );
            }
        }

        /// <summary>
        /// Treats the array as a C string: everything from the first '\0' on is dropped, so
        /// {'a','b','\0','x'} becomes "ab". Without a '\0' the whole array is kept.
        /// </summary>
        public static string changeToString( char[] charArray )
        {
            #region change to string
            string str = new string( charArray );
            int index = str.IndexOf( '\0' );
            if( index >= 0 )
            {
                str = str.Substring( 0, index );
            }
            #endregion
            return str;
        }
    }

    /// <summary>
    /// Starts as an empty UserName and 0; the model fills both before sending.
    /// </summary>
    public class IntData : GtSerializable
    {
        public IntData()
        {
            self = new UserName();
            data = 0;
        }

        public UserName self { get; set; }
        public int data { get; set; }

        public void GetObjectData( SerializationInfo info )
        {
            info.AddValue<UserName>( () => self );
            info.AddValue<int>( () => data );
        }
    }

    /// <summary>
    /// One page of a mail list reply. The model reads the first capacity slots, capped at the array
    /// length, and skips slots that are null.
    /// </summary>
    public class GtMailList : GtSerializable
    {
        private const short MAX_MAIL_DL = 10;

        public GtMailList()
        {
            toUser = new UserName();
            serverIndex = 0;
            capacity = 0;
            mailList = new GtMailInfo[MAX_MAIL_DL];
        }

        public UserName toUser { get; set; }
        public int serverIndex { get; set; }
        public int capacity { get; set; }
        public GtMailInfo[] mailList { get; private set; }

        public void GetObjectData( SerializationInfo info )
        {
            info.AddValue<UserName>( () => toUser );
            info.AddValue<int>( () => serverIndex );
            info.AddValue<int>( () => capacity );
            // The count passed here is the same MAX_MAIL_DL that sizes the array in the
            // constructor.
            info.AddValue<GtMailInfo[]>( () => mailList, MAX_MAIL_DL );
        }
    }

    /// <summary>
    /// A mail header plus short content, serialized by hand with fixed string widths of 15, 21 and
    /// 201. Serialize and Deserialize list the fields in the same order and must be kept matched.
    /// </summary>
    public class GtMailInfo : CustomizeSerializable
    {
        private const short ICALL_MAILTITLE_LENGTH = 21;

        #region 一般屬性
        public GtMailInfo()
        {
            toUser = new UserName();
            mailIndex = 0;
            size = 0;
            senderName = string.Empty;
            type = 0;
            isRead = false;
            hasAttachment = false;
            title = string.Empty;
            m_longCreateTime = 0;
            content = string.Empty;

            m_isReadByte = 0;
            m_hasAttachmentByte = 0;
        }

        public UserName toUser { get; set; }
        public int mailIndex { get; set; }
        public int size { get; set; }
        public string senderName { get; set; }
        public byte type { get; set; }

        //用byte來表示，
        //for serialize
        private byte m_isReadByte;
        /// <summary>
        /// Backed by a byte so it serializes as a single byte; only the value 1 reads as true, and
        /// any other byte reads as false.
        /// </summary>
        public bool isRead
        {
            get
            {
                return m_isReadByte == 1;
            }
            set
            {
                m_isReadByte = (byte) ( value == true ? 1 : 0 );
            }
        }

        //用byte來表示，
        //for serialize
        private byte m_hasAttachmentByte;
        public bool hasAttachment
        {
            get
            {
                return m_hasAttachmentByte == 1;
            }
            set
            {
                m_hasAttachmentByte = (byte) ( value == true ? 1 : 0 );
            }
        }

        public string title { get; set; }

        /// <summary>
        /// Creation time held as a 32-bit integer in the form CStyleDatetimeConverter produces, and
        /// exposed as a DateTime through createTime.
        /// </summary>
        private int m_longCreateTime;

        public DateTime createTime
        {
            get
            {
                return Types.CStyleDatetimeConverter.ConvertCStyleTicksToCShapDatetime( m_longCreateTime );
            }
            set
            {
                m_longCreateTime = Types.CStyleDatetimeConverter.ConvertCShapDatetimeToCStyleTicks( value );
            }
        }

        public string content { get; set; }
        #endregion 

        #region serializable
        /// <summary>
        /// Writes toUser, mailIndex, size, senderName, type, the two flag bytes, title, the
        /// creation time and content, in that order. Content is always padded to a 201-byte block
        /// here, whatever size holds.
        /// </summary>
        public void Serialize( Stream stream )
        {
            stream.AdjustGtAlignment( toUser );
            Serializer.Serialize( stream, toUser );

            stream.AdjustGtAlignment( mailIndex );
            Serializer.Serialize( stream, mailIndex );

            stream.AdjustGtAlignment( size );
            Serializer.Serialize( stream, size );

            MailBasicTypes.SerializeString( stream, senderName, 15 );

            stream.AdjustGtAlignment( type );
            Serializer.Serialize( stream, type );

            stream.AdjustGtAlignment( m_isReadByte );
            Serializer.Serialize( stream, m_isReadByte );

            stream.AdjustGtAlignment( m_hasAttachmentByte );
            Serializer.Serialize( stream, m_hasAttachmentByte );

            MailBasicTypes.SerializeString( stream, title, ICALL_MAILTITLE_LENGTH );

            stream.AdjustGtAlignment( m_longCreateTime );
            Serializer.Serialize( stream, m_longCreateTime );

            MailBasicTypes.SerializeString( stream, content, MailBasicTypes.ICALL_MAILCONTENT_LENGTH );

        }

        /// <summary>
        /// Reads the fields in the same order as Serialize, except that the content width comes
        /// from the size field just read rather than the fixed 201.
        /// </summary>
        public void Deserialize( Stream stream )
        {
            UserName toUser = new UserName();
            stream.AdjustGtAlignment( toUser );
            Serializer.Deserialize( stream, ref toUser );
            this.toUser = toUser;

            int mailIndex = 0;
            stream.AdjustGtAlignment( mailIndex );
            Serializer.Deserialize( stream, ref mailIndex );
            this.mailIndex = mailIndex;

            int size = 0;
            stream.AdjustGtAlignment( size );
            Serializer.Deserialize( stream, ref size );
            this.size = size;

            char[] senderNameCharArray = new char[15];
            stream.AdjustGtAlignment( senderName );
            Serializer.Deserialize( stream, ref senderNameCharArray, StringType.NARROW );
            this.senderName = MailBasicTypes.changeToString( senderNameCharArray );

            byte type = 0;
            stream.AdjustGtAlignment( type );
            Serializer.Deserialize( stream, ref type );
            this.type = type;

            byte isReadByte = 0;
            stream.AdjustGtAlignment( isReadByte );
            Serializer.Deserialize( stream, ref isReadByte );
            this.m_isReadByte = isReadByte;

            byte hasAttachmentByte = 0;
            stream.AdjustGtAlignment( hasAttachmentByte );
            Serializer.Deserialize( stream, ref hasAttachmentByte );
            this.m_hasAttachmentByte = hasAttachmentByte;

            char[] titleCharArray = new char[ICALL_MAILTITLE_LENGTH];
            stream.AdjustGtAlignment( titleCharArray );
            Serializer.Deserialize( stream, ref titleCharArray, StringType.NARROW );
            this.title = MailBasicTypes.changeToString( titleCharArray );

            int longCreateTime = 0;
            stream.AdjustGtAlignment( longCreateTime );
            Serializer.Deserialize( stream, ref longCreateTime );
            this.m_longCreateTime = longCreateTime;

            // Rejects sizes outside 0 to 200 before allocating, so a corrupt size cannot produce a
            // negative or oversized buffer.
            if( size < 0 || size >= MailBasicTypes.ICALL_MAILCONTENT_LENGTH )
            {
                throw new InvalidDataException( "GtMailInfo content size out of range: " + size );
            }
            // One extra character is read beyond size. For example, size 10 reads 11 characters,
            // and changeToString drops everything from the first '\0'.
            char[] contentCharArray = new char[size+1];
            stream.AdjustGtAlignment( contentCharArray );
            Serializer.Deserialize( stream, ref contentCharArray, StringType.NARROW );
            this.content = MailBasicTypes.changeToString( contentCharArray );
        }

        #endregion
    }

    /// <summary>
    /// Content reply for one mail, with a fixed nine-byte item index block and a content block of
    /// ICALL_MAILCONTENT_LENGTH characters. Only content has a public setter, which lets
    /// OnReceiveMailContent rewrite the text.
    /// </summary>
    public class MailContentInfo : CustomizeSerializable
    {
        private const short MAX_ITEM_INDEX = 9;

        public MailContentInfo()
        {
            ToUser = new UserName();
            itemCount = 0;
            size = 0;
            itemIndex = new byte[MAX_ITEM_INDEX];
            hasGot = 0;
            content = string.Empty;
        }

        public UserName ToUser { get; private set; }

        public int itemCount { get; private set; }

        public int size { get; private set; }

        public byte[] itemIndex { get; private set; }

        public byte hasGot { get; private set; }

        public string content { get; set; }

        public void Serialize( Stream stream )
        {
            stream.AdjustGtAlignment( ToUser );
            Serializer.Serialize( stream, ToUser );

            stream.AdjustGtAlignment( itemCount );
            Serializer.Serialize( stream, itemCount );

            stream.AdjustGtAlignment( size );
            Serializer.Serialize( stream, size );

            stream.AdjustGtAlignment( itemIndex );
            Serializer.Serialize( stream, itemIndex );

            stream.AdjustGtAlignment( hasGot );
            Serializer.Serialize( stream, hasGot );

            // Padded to the same 201 width that Deserialize reads, so written and read layouts
            // line up.
            MailBasicTypes.SerializeString( stream, content, MailBasicTypes.ICALL_MAILCONTENT_LENGTH );
        }

        public void Deserialize( Stream stream )
        {
            UserName to_user_ = new UserName();
            stream.AdjustGtAlignment( to_user_ );
            Serializer.Deserialize( stream, ref to_user_ );
            ToUser = to_user_;

            int item_count_ = 0;
            stream.AdjustGtAlignment( item_count_ );
            Serializer.Deserialize( stream, ref item_count_ );
            itemCount = item_count_;

            int size_ = 0;
            stream.AdjustGtAlignment( size_ );
            Serializer.Deserialize( stream, ref size_ );
            size = size_;

            byte[] item_index_ = new byte[MAX_ITEM_INDEX];
            stream.AdjustGtAlignment( item_index_ );
            Serializer.Deserialize( stream, ref item_index_ );
            itemIndex = item_index_;

            byte has_got_ = 0;
            stream.AdjustGtAlignment( has_got_ );
            Serializer.Deserialize( stream, ref has_got_ );
            hasGot = has_got_;

            // Unlike GtMailInfo, the content width here is fixed and does not depend on the size
            // field.
            char[] content_ = new char[MailBasicTypes.ICALL_MAILCONTENT_LENGTH];
            stream.AdjustGtAlignment( content_ );
            Serializer.Deserialize( stream, ref content_, StringType.NARROW );
            this.content = MailBasicTypes.changeToString( content_ );
        }
    }
}
