/*
 * Holds the editor's lines with a current index, a focus position given as line index, start and
 * length, and a bizType value; clear resets all of them.
 */
using System.Collections.Generic;

namespace jallaza.project.jyq.Models
{
    public class DataMainEditor
    {
        public List<DataLine> listLines;
        public int dataIndex;
        public int dataForcusIndex;
        public int dataForcusStart;
        public int dataForcusLen;
        public int bizType;
        /// <summary>
        /// The focus fields are left at 0 here, whereas clear sets dataForcusIndex and
        /// dataForcusStart to -1.
        /// </summary>
        public DataMainEditor()
        {
            dataIndex = 0;
            listLines = new List<DataLine>();
        }

        /// <summary>
        /// Each string becomes a new DataLine with its own fresh id.
        /// </summary>
        public DataMainEditor(List<string> list)
        {
            dataIndex = 0;
            listLines = new List<DataLine>();
            foreach (string text in list)
            {
                listLines.Add(new DataLine() { text = text });
            }
        }
        public void clear()
        {
            listLines.Clear();
            dataIndex = 0;
            dataForcusIndex = -1;
            dataForcusStart = -1;
            dataForcusLen = 0;
            bizType = 0;
        }


    }
}
