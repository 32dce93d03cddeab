/*
 * Builds a skin-picker panel that lists solid-colour skins as clickable swatches and saves the
 * chosen key into the shared settings. A static constructor fills two class-wide tables keyed by
 * name: solid-colour skins and image skins with background pictures. Each instance creates one
 * swatch for each solid entry whose key contains "#", and marks the one matching
 * ModelData.setting.newSkinColor. A click clears every mark, marks the clicked swatch and passes
 * its key to the settings. reSel repeats the marking from the stored setting.
 */
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    public class FormSkin : CWinBase
    {
        /// <summary>
        /// Image skins built from two colour sets and two resource pictures each; they share the
        /// static lifetime of listColorSolid.
        /// </summary>
        public static Dictionary<string, CImgSkin> dicSkinImag;                                                  //皮肤图片
        /// <summary>
        /// Solid-colour skins keyed by name; every key must be unique, since Dictionary.Add throws
        /// on a repeated key during static construction.
        /// </summary>
        public static Dictionary<string, CSColorSkin> listColorSolid;


        public static Color s_colorTagDefault = Color.FromArgb(0x66, 0x66, 0x66);
        public static Color s_colorFixed = Color.FromArgb(0xF2, 0xF0, 0xF0);

        private System.ComponentModel.IContainer components;
        private CLabel label1;

        /// <summary>
        /// Runs once per application domain, before the first use of FormSkin, so all instances
        /// read the same populated tables.
        /// </summary>
        static FormSkin()
        {

            listColorSolid = new Dictionary<string, CSColorSkin>();

            //纯色皮肤
            listColorSolid.Add("green", new CSColorSkin(Color.FromArgb(-13644665), Color.FromArgb(-6624569), Color.FromArgb(-6624569)));
            // Entries keyed without "#" stay in the table but get no swatch, because the instance
            // constructor filters on "#".
            listColorSolid.Add("cyan", new CSColorSkin(Color.FromArgb(-13646132), Color.FromArgb(-6559509), Color.FromArgb(-6559509)));
            listColorSolid.Add("bule1", new CSColorSkin(Color.FromArgb(-16737317), Color.FromArgb(-5777685), Color.FromArgb(-5777685)));
            listColorSolid.Add("bule2", new CSColorSkin(Color.FromArgb(-12417061), Color.FromArgb(-5847573), Color.FromArgb(-5847573)));
            listColorSolid.Add("cyandark", new CSColorSkin(Color.FromArgb(-16744038), Color.FromArgb(-14050640), Color.FromArgb(-14050640)));
            listColorSolid.Add("purple1", new CSColorSkin(Color.FromArgb(-6262020), Color.FromArgb(-2768897), Color.FromArgb(-2768897)));
            listColorSolid.Add("red1", new CSColorSkin(Color.FromArgb(-1619882), Color.FromArgb(-682851), Color.FromArgb(-682851)));
            listColorSolid.Add("red2", new CSColorSkin(Color.FromArgb(-1744255), Color.FromArgb(-218432), Color.FromArgb(-218432)));
            listColorSolid.Add("purple2", new CSColorSkin(Color.FromArgb(-5151841), Color.FromArgb(-2384948), Color.FromArgb(-2384948)));
            listColorSolid.Add("pink", new CSColorSkin(Color.FromArgb(-891990), Color.FromArgb(-410919), Color.FromArgb(-410919)));
            listColorSolid.Add("yellow", new CSColorSkin(Color.FromArgb(-1594827), Color.FromArgb(-402526), Color.FromArgb(-402526)));
            listColorSolid.Add("orange", new CSColorSkin(Color.FromArgb(-1409469), Color.FromArgb(-670035), Color.FromArgb(-670035)));
            listColorSolid.Add("orangedark", new CSColorSkin(Color.FromArgb(-10531005), Color.FromArgb(-8424856), Color.FromArgb(-8424856)));
            listColorSolid.Add("orangelight", new CSColorSkin(Color.FromArgb(-3824758), Color.FromArgb(-2507868), Color.FromArgb(-2507868)));
            listColorSolid.Add("greenlight", new CSColorSkin(Color.FromArgb(-8539255), Color.FromArgb(-6432085), Color.FromArgb(-6432085)));
            listColorSolid.Add("cyanlight", new CSColorSkin(Color.FromArgb(-11489108), Color.FromArgb(-6367273), Color.FromArgb(-6367273)));
            listColorSolid.Add("buledark", new CSColorSkin(Color.FromArgb(-10920546), Color.FromArgb(-7894334), Color.FromArgb(-7894334)));
            listColorSolid.Add("bulelight", new CSColorSkin(Color.FromArgb(-9723427), Color.FromArgb(-5780751), Color.FromArgb(-5780751)));
            listColorSolid.Add("bule3", new CSColorSkin(Color.FromArgb(-8942612), Color.FromArgb(-5326086), Color.FromArgb(-5326086)));
            listColorSolid.Add("dark", new CSColorSkin(Color.FromArgb(-12237241), Color.FromArgb(-8684419), Color.FromArgb(-8684419)));

            dicSkinImag = new Dictionary<string, CImgSkin>();                                                   //创建皮肤

            dicSkinImag.Add("pinkrose", new CImgSkin(Color.FromArgb(-1023842), Color.FromArgb(-878145), Color.FromArgb(-878145),
                Properties.Resources.pinkrose_bg, Properties.Resources.pinkrose));

            dicSkinImag.Add("pinkrose2", new CImgSkin(Color.FromArgb(-1023842), Color.FromArgb(-878145), Color.FromArgb(-878145),
                Properties.Resources.pinkrose2_bg, Properties.Resources.pinkrose2));

            dicSkinImag.Add("orangerose", new CImgSkin(Color.FromArgb(-677038), Color.FromArgb(-1128812), Color.FromArgb(-1128812),
                Properties.Resources.orangerose_bg, Properties.Resources.orangerose));

            dicSkinImag.Add("cyanrose", new CImgSkin(Color.FromArgb(-12203056), Color.FromArgb(-9839392), Color.FromArgb(-9839392),
                Properties.Resources.cyanrose_bg, Properties.Resources.cyanrose));

            dicSkinImag.Add("blueflower", new CImgSkin(Color.FromArgb(-9721884), Color.FromArgb(-6699534), Color.FromArgb(-6699534),
                Properties.Resources.bulefolwers_bg, Properties.Resources.blueflower));

            dicSkinImag.Add("purplerose", new CImgSkin(Color.FromArgb(-4421140), Color.FromArgb(-2508041), Color.FromArgb(-2508041),
                Properties.Resources.purplerose_bg, Properties.Resources.purplerose));


            // Keys with "#" become swatches; the key is the value stored as the setting and need
            // not equal the first colour, as with "#fff001".
            listColorSolid.Add("#010101", new CSColorSkin(CSerialize.strToColor("#343434"), CSerialize.strToColor("#eaeaea"), CSerialize.strToColor("#555555")));
            listColorSolid.Add("#909090", new CSColorSkin(CSerialize.strToColor("#909090"), CSerialize.strToColor("#eaeaea"), CSerialize.strToColor("#5d5d5d")));
            listColorSolid.Add("#ec6401", new CSColorSkin(CSerialize.strToColor("#ec6401"), CSerialize.strToColor("#fdefe5"), CSerialize.strToColor("#f08334")));
            listColorSolid.Add("#d8a508", new CSColorSkin(CSerialize.strToColor("#d8a508"), CSerialize.strToColor("#fbf6e6"), CSerialize.strToColor("#e0b739")));
            listColorSolid.Add("#fff001", new CSColorSkin(CSerialize.strToColor("#ffd800"), CSerialize.strToColor("#fffbe5"), CSerialize.strToColor("#ffe400")));
            listColorSolid.Add("#90c420", new CSColorSkin(CSerialize.strToColor("#90c420"), CSerialize.strToColor("#f4f9e8"), CSerialize.strToColor("#a6d04d")));
            listColorSolid.Add("#22ae36", new CSColorSkin(CSerialize.strToColor("#22ae36"), CSerialize.strToColor("#e8f7eb"), CSerialize.strToColor("#4ebe5e")));

            listColorSolid.Add("#f154a6", new CSColorSkin(CSerialize.strToColor("#f154a6"), CSerialize.strToColor("#feeef6"), CSerialize.strToColor("#f476b8")));
            listColorSolid.Add("#1fbddf", new CSColorSkin(CSerialize.strToColor("#1fbddf"), CSerialize.strToColor("#e8f8fc"), CSerialize.strToColor("#4ccae5")));
          
            listColorSolid.Add("#8da5e8", new CSColorSkin(CSerialize.strToColor("#8da5e8"), CSerialize.strToColor("#f3f6fd"), CSerialize.strToColor("#a4b7ed")));

            listColorSolid.Add("#18549f", new CSColorSkin(CSerialize.strToColor("#18549f"), CSerialize.strToColor("#e7eef5"), CSerialize.strToColor("#4676b2")));

            listColorSolid.Add("#e11a25", new CSColorSkin(CSerialize.strToColor("#e11a25"), CSerialize.strToColor("#fce8e9"), CSerialize.strToColor("#e74851")));

            listColorSolid.Add("#7f013f", new CSColorSkin(CSerialize.strToColor("#7f013f"), CSerialize.strToColor("#f2e5eb"), CSerialize.strToColor("#993465")));

            listColorSolid.Add("#8758a0", new CSColorSkin(CSerialize.strToColor("#8758a0"), CSerialize.strToColor("#f3eef5"), CSerialize.strToColor("#9f79b3")));
            
        }

        /// <summary>
        /// Swatches created by the constructor, kept so clearSel and reSel can reach them after
        /// creation.
        /// </summary>
        List<CRButtonSolidColor> m_listSolid = new List<CRButtonSolidColor>();
        /// <summary>
        /// Walked by clearSel so a selection there is also cleared when a solid swatch is picked.
        /// </summary>
        List<CRButtonSkin> m_listImg = new List<CRButtonSkin>();
        /// <summary>
        /// Left offset in pixels of the first swatch column, before widget scaling.
        /// </summary>
        private int m_marginLeft = 30;
        private int m_nPaddingV = 10;


        /// <summary>
        /// Must call InitializeComponent first, because label1 only exists after it runs.
        /// </summary>
        public FormSkin()
        {
            InitializeComponent();

            Color colorTitle = Color.FromArgb(255, 173, 59);
            Color colorFont = Color.White;
            label1.BackColor = colorTitle;          
            label1.ForeColor = colorFont;

            label1.Text = "纯色皮肤";


            // Counts only the swatches actually placed, so skipped keys leave no gaps in the grid.
            int index = 0;
            CRButtonSolidColor button;
            // Swatches follow the dictionary's enumeration order, which sets their grid positions.
            foreach (var pair in listColorSolid)
            {
                if (pair.Key.IndexOf("#") != -1)
                {
                    button = new CRButtonSolidColor();
                    // Five columns on a 48 px pitch with 40 px buttons leave 8 px gaps; for index
                    // 7, column 2 and row 1 give x = 30 + 96 = 126 and y = 70 + 48 = 118.
                    button.Location = new Point(m_marginLeft + index % 5 * 48, 70 + index / 5 * 48);
                    button.Size = new Size(40, 40);
                    button.BackColor = pair.Value.colorTitle;
                    // The key is stored in Tag so the click handler and reSel can match it against
                    // the saved setting.
                    button.Tag = pair.Key;
                    // With no settings loaded yet, no swatch is marked as selected.
                    if (ModelData.setting != null)
                        if (ModelData.setting.newSkinColor == pair.Key)
                        {
                            button.setSelected(true);
                        }
                    m_listSolid.Add(button);
                    this.Controls.Add(button);
                    // Every swatch shares one handler; the sender identifies which key was chosen.
                    button.Click += new EventHandler(solidColor_Click);

                    index++;
                }
            }

            ModelData.setting.setBackColor(this);
            // Scaling runs after all swatches are added so they are resized along with the label.
            CWidgetScale.scaleWidget(this, false, 3);
        }

        /// <summary>
        /// Clears all marks before setting the new one, so at most one swatch appears selected.
        /// </summary>
        void solidColor_Click(object sender, EventArgs eArg)
        {
            CRButtonSolidColor button = (CRButtonSolidColor)sender;
            clearSel();
            button.setSelected(true);
            // Reads back the key stored in Tag at creation, not the displayed colour.
            string tagInfo = (string)button.Tag;
            ModelData.setting.alterBackColor(tagInfo);
            // Applied after alterBackColor, so the update sees the new key.
            CSetting.updateSetting(3);
        }

        /// <summary>
        /// Clears both the solid and the image button lists.
        /// </summary>
        private void clearSel()
        {
            foreach (var button in m_listSolid)
            {
                button.setSelected(false);
            }
            foreach (var button in m_listImg)
            {
                button.setSelected(false);
            }
        }

        /// <summary>
        /// Brings the marks back in line with the stored setting; if no swatch key matches,
        /// including a null newSkinColor, every swatch is left unselected.
        /// </summary>
        public void reSel()
        {
            clearSel();

            if (ModelData.setting != null)
            {
                // FirstOrDefault yields null when nothing matches, which the next check handles.
                var button = m_listSolid.Where(m => (string)m.Tag == ModelData.setting.newSkinColor).FirstOrDefault();
                if (button != null)
                {
                    button.setSelected(true);
                }
            }
        }

        /// <summary>
        /// Releases designer components only on explicit disposal; the base class then disposes
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// AutoScaleMode is None, so sizing here is in raw pixels and scaling happens through
        /// CWidgetScale in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new CLabel();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new Point(17, 25);
            this.label1.Name = "label1";
            this.label1.Size = new Size(75, 23);
            this.label1.TabIndex = 0;
            // 
            // FormSkin
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.label1);
            this.Name = "FormSkin";
            this.Size = new Size(300, 600);
            this.ResumeLayout(false);
        }
    }
}
