/*
 * Stores bytes in a fixed-size ring so a producer can append with Write, and a consumer can peek a
 * 2-byte length with readshort and then take or drop bytes with Read or Remove. All methods share
 * the read position, write position and count. Count alone tells full from empty, because both
 * positions are equal in either case. Both positions go back to 0 whenever the count reaches 0.
 */
using System;

public class CCircularBuffer
{
    // 读写缓冲区
    private byte[] m_buf;
    // 最大容量
    private int m_nMax;
    // 当前有效数据
    private int m_nCurCount;
    // 当前可读指针
    private int m_nCurReadPos;
    // 当前可写指针
    private int m_nCurWritePos;

    public CCircularBuffer(int nSize)
    {
        m_buf = new byte[nSize];
        m_nMax = nSize;
        m_nCurCount = 0;
        m_nCurReadPos = 0;
        m_nCurWritePos = 0;
    }

    public int GetLength()
    {
        return m_nCurCount;
    }

    public void Clear()
    {
        m_nCurCount = 0;
        m_nCurReadPos = 0;
        m_nCurWritePos = 0;
    }

    /// <summary>
    /// Peeks the 16-bit value at the read position in the platform's byte order, without consuming
    /// it or checking the count. When the read position is the last slot, the second byte comes
    /// from slot 0.
    /// </summary>
    public short readshort()
    {
        if (m_nCurReadPos + 1 < m_nMax)
        {
            return BitConverter.ToInt16(m_buf, m_nCurReadPos);
        }

        // 长度字段一部分在尾部，一部分在首部
        byte[] head = new byte[2] { m_buf[m_nCurReadPos], m_buf[0] };
        return BitConverter.ToInt16(head, 0);
    }

    // 写数据
    public bool Write(byte[] szBuf, int nLen)
    {
        // 容量不足
        if (nLen + m_nCurCount > m_nMax)
            return false;

        // Example: with capacity 10, write position 8 and nLen 5, 2 bytes go to slots 8–9 and 3 go
        // to slots 0–2, and the write position becomes 3.
        if (m_nCurWritePos + nLen > m_nMax)
        {
            //一部分在尾部，一部分在首部
            int nLenFirst = m_nMax - m_nCurWritePos;

            // 尾部部分
            Array.Copy(szBuf, 0, m_buf, m_nCurWritePos, nLenFirst);

            // 首部部分
            Array.Copy(szBuf, nLenFirst, m_buf, 0, nLen - nLenFirst);

            m_nCurWritePos = nLen - nLenFirst;
        }
        else
        {
            // 写入数据
            Array.Copy(szBuf, 0, m_buf, m_nCurWritePos, nLen);

            // 写指针后移
            m_nCurWritePos += nLen;
            // Landing exactly on the end wraps the position to 0, for example position 6 plus 4
            // with capacity 10.
            if (m_nCurWritePos >= m_nMax)
            {
                m_nCurWritePos -= m_nMax;
            }
        }
        m_nCurCount += nLen;
        return true;
    }

    // 移除有效数据
    public bool Remove(int nLen)
    {
        if (nLen > m_nCurCount)
            return false;

        // Uses the same wrap as Write: with capacity 10, read position 8 and nLen 5, the read
        // position ends at 3.
        if (m_nCurReadPos + nLen > m_nMax)
        {
            // 一部分在尾部，一部分在首部
            int nLenFirst = m_nMax - m_nCurReadPos;

            // 首部部分
            m_nCurReadPos = nLen - nLenFirst;
            m_nCurCount -= nLen;
        }
        else
        {
            // 读指针前移
            m_nCurReadPos += nLen;
            if (m_nCurReadPos >= m_nMax)
            {
                m_nCurReadPos -= m_nMax;
            }
            m_nCurCount -= nLen;
        }
        // 如果当前已经为0，则初始化读写指针
        if (m_nCurCount == 0)
        {
            m_nCurReadPos = 0;
            m_nCurWritePos = 0;
        }
        return true;
    }

    // 读取数据
    public bool Read(byte[] szBuf, int nLen)
    {
        if (nLen > m_nCurCount)
            return false;

        // Read copies bytes out and then advances exactly as Remove does, so Read(buf, n) is
        // copying n bytes followed by Remove(n).
        if (m_nCurReadPos + nLen > m_nMax)
        {
            // 一部分在尾部，一部分在首部
            int nLenFirst = m_nMax - m_nCurReadPos;

            // 尾部部分
            if (szBuf.Length >= nLen)
            {
                Array.Copy(m_buf, m_nCurReadPos, szBuf, 0, nLenFirst);
                // 首部部分
                Array.Copy(m_buf, 0, szBuf, nLenFirst, nLen - nLenFirst);
            }

            m_nCurReadPos = nLen - nLenFirst;
            m_nCurCount -= nLen;
        }
        else
        {
            // 读数据
            if (szBuf.Length >= nLen)
            {
                Array.Copy(m_buf, m_nCurReadPos, szBuf, 0, nLen);
            }

            // 读指针前移
            m_nCurReadPos += nLen;
            if (m_nCurReadPos >= m_nMax)
            {
                m_nCurReadPos -= m_nMax;
            }
            m_nCurCount -= nLen;
        }

        // 如果当前已经为0，则初始化读写指针
        if (m_nCurCount == 0)
        {
            m_nCurReadPos = 0;
            m_nCurWritePos = 0;
        }

        return true;
    }
}
