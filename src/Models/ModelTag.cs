/*
 * Describes a tag with its id, order, text, colors, and selection and team flags, and picks
 * defaults for new tags. A static palette keyed by CSerialize.colorToString supplies background
 * colors. A new tag takes the first palette color no existing tag uses, and getTempText proposes
 * the first numbered name not yet taken.
 */
using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq.Models
{
    public class ModelTag
    {
        public string id; //Id
        public int order;
        public string text;//文本
        public Color bgColor;//背景颜色
        public Color foreColor;//文字颜色
        public bool select;// 是否选中
        public bool team;// 团队标
        public static Dictionary<string, Color> s_dicColors ;
        /// <summary>
        /// Runs once before the class is first used. Palette keys must be unique, because
        /// Dictionary.Add throws on a duplicate key.
        /// </summary>
        static ModelTag()
        {
            s_dicColors = new Dictionary<string, Color>();

            foreach (var c in new List<Color>(){ 
            Color.FromArgb(-2341797),
            Color.FromArgb(-2415611),
            Color.FromArgb(-886736),
            Color.FromArgb(-13919034),
            Color.FromArgb(-11388534),
            Color.FromArgb(-15682196),
            Color.FromArgb(-16036121),
            Color.FromArgb(-7650029),
            Color.FromArgb(-16415780),
            Color.FromArgb(-4567095),
            Color.FromArgb(-6211471),
            Color.FromArgb(-16777216)})
            {
                s_dicColors.Add(CSerialize.colorToString(c), c);
            }
        }
        /// <summary>
        /// Names not found in the palette fall back to Color.Green.
        /// </summary>
        public static Color getColorByName(string strName)
        {
            Color colorRes = Color.Green;
            if (s_dicColors.ContainsKey(strName))
            {
                colorRes = s_dicColors[strName];
            }
            return colorRes;
        }
        /// <summary>
        /// Compares palette keys with the names from ModelData.getTagsBColor, so both must use the
        /// colorToString form. If every color is already taken, it picks the first palette color
        /// that differs from the background of the last entry in ModelData.modelMain.data.
        /// </summary>
        private  Color getDefaultColor()
        {
            Color colorRes = Color.Empty;
            List<string> listTagsBColor = ModelData.getTagsBColor();
            foreach (var v in s_dicColors)
            {
                if (!listTagsBColor.Contains(v.Key))
                {
                    colorRes = v.Value;
                    break;
                }
            }
            if (colorRes == Color.Empty)
            {
                Color color = ModelData.modelMain.data.LastOrDefault().tag.bgColor;
                foreach (var v in s_dicColors)
                {
                    if (color != v.Value)
                    {
                        colorRes = v.Value;
                        break;
                    }
                }
            }
            return colorRes;
        }
        public ModelTag()
        {
            text = "新建标签";
            foreColor = Color.White;
            bgColor = getDefaultColor();
            select = false;
            id = CCommon.CreateId();
            team = false;
        }
       
        /// <summary>
        /// nLeft 1 gives a bare numeral, 2 prefixes 标, and any other value prefixes 标签. The 25
        /// numerals are tried in order and the first unused name is returned; with 标签一 and 标签二
        /// taken and nLeft 0, the result is 标签三. If all are taken or modelMain is null, 标签一 is
        /// returned.
        /// </summary>
        public static string getTempText(int nLeft)
        {
            string newText = "标签一";
            if (ModelData.modelMain != null)
            {
                List<string> listText = ModelData.modelMain.getTags().ConvertAll<string>(m => m.text);
                for (int i = 0; i < 25; i++)
                {
                    string s = "标签";
                    if (nLeft == 1)
                    {
                        s = "";
                    }
                    else if (nLeft == 2)
                    {
                        s = "标";
                    }
                    s += ("一二三四五六七八九十壹贰叁肆伍陆柒捌玖拾廿佰仟万亿")[i];
                    if (!listText.Contains(s))
                    {
                        newText = s;
                        break;
                    }
                }
            }
            return newText;

        }
    }
}
