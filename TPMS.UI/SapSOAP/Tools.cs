/*
 * Helpers for the ERP answer and for the adapter's reply frames.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace TPMS.UI.SapSOAP
{
    public static class Tools
    {
        /// <summary>
        /// Reads the XML text of TPMSTEXT into tables, one per element under the root, in order;
        /// empty text gives null.
        /// </summary>
        public static DataTableCollection StringToDataTableCollection(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;
            var dataSet = new DataSet();
            dataSet.ReadXml(new StringReader(text));
            return dataSet.Tables;
        }

        /// <summary>
        /// Joins a high and a low byte into one 16-bit value.
        /// </summary>
        public static ushort CombineByte(byte high, byte low)
        {
            return (ushort)((high << 8) | low);
        }

        /// <summary>
        /// Every position at or after start where pattern occurs in buffer.
        /// </summary>
        public static List<int> IndexOfSequence(byte[] buffer, byte[] pattern, int start)
        {
            var positions = new List<int>();
            for (int i = start; i <= buffer.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && buffer[i + j] == pattern[j])
                    j++;
                if (j == pattern.Length)
                    positions.Add(i);
            }
            return positions;
        }
    }
}
