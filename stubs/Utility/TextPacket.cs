// Stand-in for the maker's table library: a table is UTF-8 text, one row a line, fields split by tabs.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Utility.Export
{
    /// <summary>
    /// Reads a table text whose first line names the columns and is skipped; every later line is
    /// one row, its fields in the order the row reads them, bools as 0/1. Writing puts each row of
    /// a list on a line of its own, with no header.
    /// </summary>
    public class TextPacket : IDynamicPacket
    {
        private List<string[]> m_rows = new List<string[]>();
        private int m_nRow = 0;
        private int m_nField = 0;
        private StringBuilder m_text = new StringBuilder();
        private bool m_bLineStart = true;

        public TextPacket()
        {
        }

        public TextPacket(string text)
        {
            string[] lines = text.Split('\n');
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].TrimEnd('\r');
                if (line.Length > 0)
                {
                    m_rows.Add(line.Split('\t'));
                }
            }
        }

        /// <summary>
        /// The number of rows in the text read.
        /// </summary>
        public int Count
        {
            get { return m_rows.Count; }
        }

        public void Write(int value)
        {
            WriteField(value.ToString(CultureInfo.InvariantCulture));
        }

        public void Write(float value)
        {
            WriteField(value.ToString(CultureInfo.InvariantCulture));
        }

        public void Write(bool value)
        {
            WriteField(value ? "1" : "0");
        }

        public void Write(string value)
        {
            WriteField(value);
        }

        public void Write<T>(List<T> list) where T : IDynamicData
        {
            foreach (T item in list)
            {
                item.Serialize(this);
                m_text.Append('\n');
                m_bLineStart = true;
            }
        }

        public int ReadInt32()
        {
            return int.Parse(ReadField(), CultureInfo.InvariantCulture);
        }

        public float ReadFloat()
        {
            return float.Parse(ReadField(), CultureInfo.InvariantCulture);
        }

        public bool ReadBoolean()
        {
            return ReadInt32() != 0;
        }

        public string ReadString()
        {
            return ReadField();
        }

        public List<T> ReadList<T>() where T : IDynamicData, new()
        {
            List<T> list = new List<T>();
            for (; m_nRow < m_rows.Count; m_nRow++)
            {
                m_nField = 0;
                T item = new T();
                item.Deserialize(this);
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// The text written so far.
        /// </summary>
        public override string ToString()
        {
            return m_text.ToString();
        }

        private void WriteField(string value)
        {
            if (!m_bLineStart)
            {
                m_text.Append('\t');
            }
            m_text.Append(value);
            m_bLineStart = false;
        }

        private string ReadField()
        {
            return m_rows[m_nRow][m_nField++];
        }
    }
}
