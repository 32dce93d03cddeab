/*
 * Searches either the text of the currently loaded data or the timeline history for the string
 * typed into tbContent, and lists each hit as a CLineSearch row in the scrolling flowLayoutPanel1.
 * search stores the key and rebuilds m_data, then update throws away the old rows and builds new
 * ones from m_data, so m_data, m_listline and the flow panel's controls always describe the same
 * result set. Typing runs a live search only while radioCur is checked, whereas the button and the
 * Enter key search in either mode. clear empties everything and switches back to radioCur.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.JyqControls
{
    public partial class FormSearch : CWinBase
    {
        /// <summary>
        /// One hit handed to CLineSearch.setData; idClass holds the owning item's tag id for
        /// current-content hits and "-1" for history hits.
        /// </summary>
        public class CSearchResult
        {
            public CSearchResult(string idIn, string idClassIn, string textIn, string dt)
            {
                id = idIn;
                idClass = idClassIn;
                text = textIn;
                // createTime stays null for a null or empty dt; if TryParse fails dTime is
                // DateTime.MinValue, so an unparseable string gives "0001-01-01 00:00:00" instead
                // of throwing.
                if (!String.IsNullOrEmpty(dt))
                {
                    DateTime dTime;
                    DateTime.TryParse(dt, out dTime);
                    createTime = dTime.ToString("yyyy-MM-dd HH:mm:ss");
                }
            }
            /// <summary>
            /// Used for current-content hits, which carry no time, so createTime stays null.
            /// </summary>
            public CSearchResult(string idIn, string idClassIn, string textIn) :
                this(idIn,idClassIn,textIn, String.Empty)
            {
            }
            public string id;
            public string idClass;
            public string text;
            public string createTime;
        }

        /// <summary>
        /// m_listline keeps the rows on screen so they can be disposed on the next rebuild and
        /// resized when the control's width changes.
        /// </summary>
        List<CSearchResult> m_data = new List<CSearchResult>();
        public List<CLineSearch> m_listline = new List<CLineSearch>();
        /// <summary>
        /// Last searched key; passed to every row's setData and used by update to decide whether
        /// the zero-result tip shows.
        /// </summary>
        private string m_key;

        /// <summary>
        /// Strip behind panel1 in the same colour, so the header band still spans the full width
        /// when panel1 is centred.
        /// </summary>
        private Label labelBack;

        public FormSearch()
        {
            InitializeComponent();
            this.buttonSearch.setWhiteBlack();
            this.tbContent.setTip("请输入要搜索的内容");
            this.SizeChanged += new EventHandler(Ctr_SizeChanged);
            this.tbContent.KeyDown += new KeyEventHandler(Ctr_KeyDown);
            this.labelSaerchCount.ForeColor = Color.Red;
            this.labelSaerchCount.TextAlign = ContentAlignment.MiddleCenter;
            this.radioCur.Checked = true;
            this.tbContent.eventTextChanged += new Action<string>(key_eventTextChanged);
            this.tbContent.MouseDown += new MouseEventHandler(tbContent_MouseDown);
            flowLayoutPanel1.AutoScroll = true;
            resizeFlowLayoutPanel1();
            this.BackColor = Color.Transparent;
            this.ForeColor = CGloable.colorText;

            labelBack = new Label();
            labelBack.Location = new Point(0, 0);
            labelBack.Size = new Size(300, panel1.Height);
            labelBack.Text = "";
            this.Controls.Add(labelBack);
            // labelBack was added last and sits at the back, so panel1 must come to the front to
            // keep the input and radios visible.
            this.panel1.BringToFront();
            labelBack.BackColor = FormSkin.s_colorFixed;
            panel1.BackColor = FormSkin.s_colorFixed;
            CWidgetScale.scaleWidget(this, true, 3);
        }
        public override void ctr_show()
        {
            this.tbContent.Focus();
        }
        /// <summary>
        /// The getter always returns null and the setter hands a processed copy to m_panelContainer
        /// instead of storing it on this control.
        /// </summary>
        public override Image BackgroundImage
        {
            get
            {
                return null;
            }

            set
            {
                m_panelContainer.BackgroundImage = CImage.offset(CImage.maskWhite(value, 225),42,0);
            }
        }
        public override void setSize(Size sizeIn)
        {
            m_panelContainer.Size = sizeIn;
            this.Size = sizeIn;
        }

        public void clear()
        {
            flowLayoutPanel1.Controls.Clear();
            // Controls.Clear only detaches the rows, so they are disposed here before the list is
            // emptied.
            m_listline.ForEach(m => m.Dispose());
            m_listline.Clear();
            this.labelSaerchCount.Text = "0";
            this.tbContent.Text = String.Empty;
            m_data.Clear();
            this.radioCur.Checked = true;
        }

        /// <summary>
        /// Rebuilds all rows from m_data; any earlier rows are disposed first.
        /// </summary>
        public void update()
        {
            flowLayoutPanel1.Controls.Clear();
            m_listline.ForEach(m => m.Dispose());
            m_listline.Clear();
            this.labelSaerchCount.Text = m_data.Count().ToString();
            CLineSearch lineSearch;
            foreach (CSearchResult dataline in m_data)
            {
                lineSearch = new CLineSearch();
                lineSearch.Width = Width;
                lineSearch.setData(dataline, m_key);
                lineSearch.setTime(dataline.createTime);
                flowLayoutPanel1.Controls.Add(lineSearch);
                m_listline.Add(lineSearch);
            }
            // The tip shows only when a non-empty key found nothing and isLocalUser is false.
            label_zeroTip.Visible = (m_data.Count() == 0 && !ModelData.appConf.isLocalUser()
                && !String.IsNullOrEmpty(m_key));
        }

       
        private void buttonSearch_Click(object sender, EventArgs e)
        {
            search(tbContent.Text);
        }
        /// <summary>
        /// Live search is limited to current content because a history search merges and rewrites
        /// the timeline file on every call.
        /// </summary>
        private void key_eventTextChanged(string text)
        {
            if (this.radioCur.Checked)
            {
                search(text);
                
            }
        }
        private void search(string key)
        {
            m_key = key;
            m_data.Clear();
            // An empty key leaves m_data empty, so update shows 0 and hides the tip.
            if (!String.IsNullOrEmpty(key))
            {
                if (this.radioCur.Checked)
                {
                    foreach (var item in ModelData.modelMain.data)
                    {
                        List<DataLine> lines = item.data.listLines;
                        // string.Contains is a case-sensitive ordinal match: key "ab" matches
                        // "cabd" but not "AB".
                        List<DataLine> find = lines.Where(m => m.text.Contains(key)).ToList();
                        m_data.AddRange(find.ConvertAll(m => new CSearchResult(m.id,item.tag.id, m.text)));
                    }
                }
                else
                {
                    // Every history search first merges the timeline and writes it to file, then
                    // searches; the timeline is read from its file as FormLogDateLine does when it
                    // has not been opened yet.
                    if (ModelData.timeAxis == null)
                    {
                        ModelData.timeAxis = CTimeAxis.getLastDataFromFile();
                    }
                    ModelData.timeAxis.combinServ();
                    ModelData.timeAxis.setDataToFile();
                    CTimeAxis cloud = CTimeAxis.searchContent(key);
                    if (cloud.datas.Count() > 0)
                    {
                        m_data.AddRange(cloud.datas.ConvertAll(
                            m => new CSearchResult(m.cId, "-1", m.content, m.createTime)));
                    }

                }
                
            }
            // Called on every search, including an empty key, so the list and count always reflect
            // the latest m_key.
            update();
        }

        private void Ctr_SizeChanged(object sender, EventArgs e)
        {
            resizeFlowLayoutPanel1();
            // Centres panel1 horizontally: at width 400 with panel1 300 wide, it moves to x = 50.
            this.panel1.Location = new Point((this.Width - panel1.Width)/2, 0);
            this.labelBack.Width = this.Width;
            foreach (var item in m_listline)
            {
                item.Width = Width;
                item.updateText();
            }
        }
        /// <summary>
        /// With the designer location (0,139) and a 300x600 control, the panel becomes 481 high and
        /// 320 wide, reaching 20 pixels past the bottom and right edges.
        /// </summary>
        private void resizeFlowLayoutPanel1()
        {
             flowLayoutPanel1.Height = Height - flowLayoutPanel1.Location.Y + 20;
             flowLayoutPanel1.Width = Width - flowLayoutPanel1.Location.X + 20;
        }

        private void Ctr_KeyDown(object sender, KeyEventArgs e)
        {
            // Handled stops the key reaching tbContent, then the same path as the button runs, so
            // Enter also searches history.
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = true;
                this.buttonSearch_Click(sender, e);
            }
        }

        private void tbContent_MouseDown(object sender, EventArgs e)
        {
           
        }

    }
}
