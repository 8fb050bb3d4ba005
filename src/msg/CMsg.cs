// The buffer of one binary message.
using System;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;

namespace msg
{
    public class CMsg
    {
        /// <summary>
        /// The class keeps a byte buffer, its readable length (m_nSize) and a read cursor (m_nPos).
        /// </summary>
        private byte[] m_buf = new byte[0];
        private int m_nSize;
        private int m_nPos;

        public bool Init()
        {
            m_buf = new byte[0];
            m_nSize = 0;
            m_nPos = 0;
            return true;
        }

        public virtual bool Create(byte[] buf, ushort size)
        {
            // The first size bytes are copied. For example, a 10-byte buffer with size 6 keeps 6
            // bytes, and a size over the length is refused.
            if (buf == null || size > buf.Length)
                return false;

            m_buf = new byte[size];
            Array.Copy(buf, m_buf, size);
            m_nSize = size;
            m_nPos = 0;
            return true;
        }

        public virtual void Process() { }

        public int SendMsg()
        {
            // SendMsg returns 0 when there is no NetManager.
            if (NetManager.Instance() == null)
                return 0;
            return NetManager.Instance().SendMsg(this);
        }

        public byte[] GetBuf()
        {
            return m_buf;
        }

        public int GetSize()
        {
            return m_nSize;
        }

        public void SetSize(int size)
        {
            m_nSize = size;
        }

        // the size the head of the converted struct declares
        public int GetSendSize()
        {
            // The first 2 bytes are read as a UInt16 in the platform's byte order, and a buffer
            // under 2 bytes gives 0.
            return m_buf.Length < 2 ? 0 : BitConverter.ToUInt16(m_buf, 0);
        }

        /// <summary>
        /// The struct is marshaled into unmanaged memory, then copied into m_buf. The memory is
        /// freed in finally even when marshaling throws.
        /// </summary>
        protected bool ConvertStruct(object obj)
        {
            int size = Marshal.SizeOf(obj);
            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(obj, ptr, false);
                m_buf = new byte[size];
                Marshal.Copy(ptr, m_buf, 0, size);
            }
            catch (Exception e)
            {
                Debug.LogWarning("ConvertStruct failed:" + e.Message);
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
            // The readable size comes from the struct's own head, not from its marshaled size. For
            // example, a 40-byte struct that starts with 32 gives m_nSize 32.
            m_nSize = GetSendSize();
            m_nPos = 0;
            return true;
        }

        private bool CanRead(int len)
        {
            // For example, with size 10 and cursor 8, a 2-byte read fits and a 4-byte read
            // doesn't.
            return len >= 0 && m_nPos + len <= m_nSize;
        }

        protected byte ParseByte()
        {
            // A read that doesn't fit returns 0 and leaves the cursor where it is. At cursor 8 of
            // 10, ParseInt gives 0, and a ParseShort after it still reads the last 2 bytes.
            if (!CanRead(1))
                return 0;
            return m_buf[m_nPos++];
        }

        protected Int16 ParseShort()
        {
            if (!CanRead(2))
                return 0;
            Int16 value = BitConverter.ToInt16(m_buf, m_nPos);
            m_nPos += 2;
            return value;
        }

        protected int ParseInt()
        {
            if (!CanRead(4))
                return 0;
            int value = BitConverter.ToInt32(m_buf, m_nPos);
            m_nPos += 4;
            return value;
        }

        protected Int64 ParseInt64()
        {
            if (!CanRead(8))
                return 0;
            Int64 value = BitConverter.ToInt64(m_buf, m_nPos);
            m_nPos += 8;
            return value;
        }

        protected byte[] GetBytes(int len)
        {
            // A short read gives an empty array and leaves the cursor where it is.
            if (!CanRead(len))
                return new byte[0];
            byte[] bytes = new byte[len];
            Array.Copy(m_buf, m_nPos, bytes, 0, len);
            m_nPos += len;
            return bytes;
        }

        // a fixed-size UTF-8 field; the text ends at the first 0 byte
        protected string ParseString(int len)
        {
            byte[] bytes = GetBytes(len);
            // The cursor always moves by the full len. An 8-byte field holding "ab" and then a 0
            // byte gives "ab" and moves the cursor by 8.
            int end = Array.IndexOf(bytes, (byte)0);
            return Encoding.UTF8.GetString(bytes, 0, end < 0 ? bytes.Length : end);
        }
    }
}
