/*
 * A color-picker panel that must sit inside a FormAddTimer, because every handler casts Parent to
 * that type. The constructor builds one swatch button per entry of the shared listColorSolid table
 * and places them in rows of five. On Load, the swatch matching the parent's m_ctrLine.FontColor
 * is highlighted, or black if there is no match. Clicking a swatch writes that color back to
 * m_ctrLine and hides the parent window, and the cancel label only hides it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using jallaza.project.jyq.Tools;
using jallaza.project.jyq.Models;

namespace jallaza.project.jyq.JyqControls
{
    public partial class FormAddFontColor : UserControl
    {
        /// <summary>
        /// Swatches in creation order, kept so clearSel can unselect them all before a new one is
        /// marked.
        /// </summary>
        List<CRButtonSolidColor> m_listSolid = new List<CRButtonSolidColor>();
        /// <summary>
        /// Key and value are the same hex string: the value sets the swatch color, while the key
        /// becomes its Tag and the suffix of its control name, which Load searches for.
        /// </summary>
        public static Dictionary<String, String> listColorSolid;
        int m_marginLeft = 30;

        static FormAddFontColor()
        {
            listColorSolid = new Dictionary<string, string>();
            listColorSolid.Add("#ff4943", "#ff4943");
            listColorSolid.Add("#ffe118", "#ffe118");
            listColorSolid.Add("#63a4fb", "#63a4fb");
            listColorSolid.Add("#9854f5", "#9854f5");
            listColorSolid.Add("#7ec71f", "#7ec71f");
            listColorSolid.Add("#000000", "#000000");
        }

        public FormAddFontColor()
        {
            InitializeComponent();
            this.BackColor = Color.Transparent;
            CWidgetScale.scaleWidget(this, true, 3);
            //内置的颜色
            int i = 0;
            foreach (KeyValuePair<String, String> kv in listColorSolid)
            {
                CRButtonSolidColor ctr = new CRButtonSolidColor();
                // Grid of five columns with a 48 px pitch, giving 8 px gaps between 40 px
                // swatches; for example i=4 gives (222, 20) and i=5 wraps to (30, 68).
                ctr.Location = new Point(m_marginLeft + i % 5 * 48, 20 + i/5 * 48);
                ctr.Size = new Size(40, 40);
                ctr.BackColor = CSerialize.strToColor(kv.Value);
                ctr.Tag = kv.Key;
                ctr.Name = "button_c_" + kv.Key;
                m_listSolid.Add(ctr);
                this.Controls.Add(ctr);
                ctr.Click += solidColor_Click;
                i++;
            }

            buttonDel.setSelected(0, 12);
            buttonDel.BackColor = ModelData.setting.getTitleBackCol();
            buttonDel.Click += buttonDel_Click;
        }

  
        /// <summary>
        /// 纯色选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eArg"></param>
        void solidColor_Click(object sender, EventArgs eArg)
        {
            CRButtonSolidColor ctrSolid = (CRButtonSolidColor)sender;
            clearSel();
            ctrSolid.setSelected(true);
            // The Tag holds the table key, not the painted color.
            String color = (String)ctrSolid.Tag;
            FormAddTimer form = (FormAddTimer)Parent;

            // Black is stored as an empty string, and Load maps empty back to "#000000" so that
            // black is shown as selected.
            if(color == "#000000")
            {
                color = "";
            }
            form.m_ctrLine.setFontColor(color);
            form.hideWindow();
        }

        void clearSel()
        {
            foreach (CRButtonSolidColor ctr in this.m_listSolid)
            {
                ctr.setSelected(false);
            }
        }

        private void FormAddFontColor_Load(object sender, EventArgs e)
        {
            FormAddTimer form = (FormAddTimer)this.Parent;
            string color = form.m_ctrLine.FontColor;
            if(string.IsNullOrEmpty(color))
            {
                color = "#000000";
            }
            string defaultValue = "#000000";
            // Colors not in the table fall back to highlighting black.
            if (listColorSolid.Keys.Contains(color))
            {
                defaultValue = color;
            }

            // The name lookup relies on the "button_c_" prefix set in the constructor, and it
            // searches direct children only.
            var ctr = this.Controls.Find("button_c_" + defaultValue, false).FirstOrDefault();
            if (ctr != null)
            {
                clearSel();
                CRButtonSolidColor ctrSolid = (CRButtonSolidColor)ctr;
                ctrSolid.setSelected(true);
            }
        }

        private void buttonDel_Click(object sender, EventArgs e)
        {
            FormAddTimer form = (FormAddTimer)this.Parent;
            form.hideWindow();
        }


        public void ctr_VisibleChanged(object sender, EventArgs arg)
        {
            // Re-reads the title color so the cancel label follows a setting that may have changed
            // since construction.
            buttonDel.BackColor = ModelData.setting.getTitleBackCol();
        }
    }
}
