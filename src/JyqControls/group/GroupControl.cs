/*
 * Shows one team: a header with the team's name, description, online counts, logo and a tab bar,
 * and below it a scrolling container that holds one sub-view per tab. setData and updateTitle fill
 * the header from a CRetTeamDetail and load the logo from a disk cache under
 * CSerialize.getPath()/group/, downloading it when the cached file is missing. Choosing a tab
 * hides every child of the container, creates the chosen view on first use, refreshes it, sizes it
 * and shows it. Resizing keeps the header, the created sub-views, the shortened description and
 * two 5-pixel edge strips in step with the control's size.
 */
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Models.Group;
using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls.group
{
    public partial class GroupControl : CWinBaseFull
    {
        /// <summary>
        /// Holds the team last given to setData or read by updateTitle; resetLabelClaim,
        /// updateOnline and the complete and log tabs all read from it.
        /// </summary>
        public CRetTeamDetail m_data;


        /// <summary>
        /// Each sub-view stays null until its tab is first chosen, and setData and Ctr_SizeChanged
        /// skip the ones still null.
        /// </summary>
        public GroupManageControl m_GroupManageControl;
        public GroupEditorControl m_GroupEditorControl;
        public FormGroupLog m_FormGroupLog;
        public GroupCompControl m_GroupCompControl;

        /// <summary>
        /// Tab wiring and the first tab display wait for Load; the fonts set here in pixels replace
        /// the fonts set in InitializeComponent.
        /// </summary>
        public GroupControl()
        {
            InitializeComponent();
            pictureBox1.BackgroundImageLayout = ImageLayout.Stretch;
            this.VisibleChanged += ctr_VisibleChanged;
            this.SizeChanged += Ctr_SizeChanged;
            labelOnLine.Size = new Size(80,20);
            labelName.Font = new Font("宋体",14,FontStyle.Regular,GraphicsUnit.Pixel,134);
            labelClaim.Font = new Font("宋体",12,FontStyle.Regular,GraphicsUnit.Pixel,134);
            this.HorizontalScroll.Visible = false;
            this.VerticalScroll.Visible = false;
            labelClaim.ForeColor = labelName.ForeColor = Color.White;
            this.Load += ctr_Load;
        }

        /// <summary>
        /// The handler is subscribed and then called directly with the content tab, so the editor
        /// view is created and shown at once. The title colour is then applied as well.
        /// </summary>
        public void ctr_Load(object sender,EventArgs arg)
        {
            tabBarControl1.eveSelChanged += tabBarControl1_eveSelChanged;
            tabBarControl1_eveSelChanged(TabBarControl.EnType.content);
            ctr_VisibleChanged(null,null);
        }

        /// <summary>
        /// Reads the title colour from ModelData.setting each time visibility changes, so the
        /// header follows the current setting whenever the control is shown again.
        /// </summary>
        public void ctr_VisibleChanged(object sender, EventArgs arg)
        {
            Color c = ModelData.setting.getTitleBackCol();
            this.panel1.BackColor = c;
        }

        /// <summary>
        /// Clears the header image so that only the skin colour shows; setBackImg below sets only
        /// the colour and leaves any image in place.
        /// </summary>
        public override void setBackClr(CSColorSkin cSColorSkin)
        {
            this.panel1.BackColor = cSColorSkin.colorTitle;
            this.panel1.BackgroundImage = null;
        }

        public override void setBackImg(CImgSkin cImgSkin)
        {
            this.panel1.BackColor = cImgSkin.colorTitle;
        }

        /// <summary>
        /// Fills the header first. Then, only if ModelData.modelGroupData exists, it passes fresh
        /// data to the sub-views already created.
        /// </summary>
        public void setData(CRetTeamDetail data)
        {
            m_data = data;
            labelName.Text = data.name;
            resetLabelClaim();
            labelOnLine.setTextAll(m_data.userCount.ToString());
            labelOnLine.setTextOnline(m_data.userOnLineCount.ToString());

            // 添加企业Logo
            String s = data.logo;
            // An empty logo string leaves whatever logo was shown before.
            if (!String.IsNullOrEmpty(s))
            {
                try
                {
                    String path =
                        CSerialize.getPath() + "/group/" + data.teamId;

                    // A logo string with no dot, or with a dot only at its start, is skipped. For
                    // "img/a.png" the extension is ".png", and the cached path ends in "/group/" +
                    // teamId + ".png".
                    int pos = s.LastIndexOf(".");
                    if (pos > 0)
                    {
                        String extension = s.Substring(pos);
                        path += extension;
                        if (!File.Exists(path))
                        {
                            // Downloads only when the cached file is absent, so later calls read
                            // the copy on disk.
                            CHttp.SaveImageFromWeb(s, CSerialize.getPath() + "/group/", data.teamId.ToString());
                        }
                        Stream stream = new MemoryStream(File.ReadAllBytes(path));
                        Image img = Image.FromStream(stream);

                        // Image.FromStream needs its stream open for as long as the image lives,
                        // so a copy of its pixels is what lets the source image be disposed and
                        // the stream closed without breaking the logo.
                        Image mimg = new Bitmap(img);
                        this.pictureBox1.BackgroundImage = mimg;


                        img.Dispose();
                        stream.Close();
                    }

                }
                catch
                {
                    // Any failure while downloading, reading or decoding leaves the header with no
                    // logo.
                    this.pictureBox1.BackgroundImage = null;
                }
            }

            if (ModelData.modelGroupData != null)
            {
                if (m_GroupEditorControl != null)
                {
                    List<CRetTeamAltContentItemDetail> itemlist = ModelData.modelGroupData.getEditorData();
                    m_GroupEditorControl.setData(itemlist);
                }

                if (m_GroupManageControl != null)
                {
                    DtoGroupManage dmanage =
                           ModelData.modelGroupData.toDtoGroupManage();
                    m_GroupManageControl.setData(dmanage);
                }

                // Log save state kept for a different team is dropped when another team's data
                // arrives.
                if (ModelData.modelLogSave != null && ModelData.modelLogSave.teamIdS != data.teamId)
                {
                    ModelData.modelLogSave = null;
                }

                // Only visible complete and log views reload here; hidden ones get initLogData
                // when their tab is chosen.
                if (m_GroupCompControl != null && m_GroupCompControl.Visible)
                {
                    m_GroupCompControl.reload();
                    m_GroupCompControl.initLogData(data.teamId);
                }

                if (m_FormGroupLog != null && m_FormGroupLog.Visible)
                {
                    m_FormGroupLog.reload();
                    m_FormGroupLog.initLogData(data.teamId);
                }
            }
        }

        /// <summary>
        /// Sets a plain "在线" plus count text, and shows only the online count, not the total.
        /// </summary>
        public void updateOnline()
        {
            if(m_data != null)
            {
                labelOnLine.Text = "在线" + m_data.userOnLineCount;
            }
        }

        /// <summary>
        /// Takes the current team from the group model rather than from an argument. It sets the
        /// full description without shortening it and leaves the sub-views untouched.
        /// </summary>
        public void updateTitle()
        {
            m_data = ModelData.modelGroupData.getCurTeam();
            labelName.Text = m_data.name;
            labelClaim.Text = m_data.describe;
            labelOnLine.setTextAll(m_data.userCount.ToString());
            labelOnLine.setTextOnline(m_data.userOnLineCount.ToString());

            // 添加企业Logo
            String s = m_data.logo;
            if (!String.IsNullOrEmpty(s))
            {
                try
                {
                    String path =
                        CSerialize.getPath() + "/group/" + m_data.teamId;

                    int pos = s.LastIndexOf(".");
                    if (pos > 0)
                    {
                        String extension = s.Substring(pos);
                        path += extension;
                        if (!File.Exists(path))
                        {
                            CHttp.SaveImageFromWeb(s, CSerialize.getPath() + "/group/", m_data.teamId.ToString());
                        }
                        Stream stream = new MemoryStream(File.ReadAllBytes(path));
                        Image img = Image.FromStream(stream);

                        Image mimg = new Bitmap(img);
                        this.pictureBox1.BackgroundImage = mimg;


                        img.Dispose();
                        stream.Close();
                    }

                }
                catch
                {
                    this.pictureBox1.BackgroundImage = null;
                }
            }
        }
        /// <summary>
        /// Fills a green 40x16 box and a gray one right beside it. Only the position is scaled:
        /// with Width 300 the green box starts at getScale(185), getScale(12), and the gray one 40
        /// pixels to its right.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            SolidBrush b = new SolidBrush(Color.Green);
            int top = CWidgetScale.getScale(12);
            int width = CWidgetScale.getScale(this.Width - 115);
            Rectangle rfill = new Rectangle(width, top, 40, 16);
            g.FillRectangle(b,rfill);

            Rectangle rfill2 = new Rectangle(rfill.Location + new Size(40,0),rfill.Size);

            SolidBrush b2 = new SolidBrush(Color.Gray);
            g.FillRectangle(b2,rfill2);
        }

        public void tabBarControl1_eveSelChanged(TabBarControl.EnType type)
        {
            Control cFirstShow = null;
            // Hides every child first, so only the view chosen below ends up visible.
            foreach (Control ctr in panelContainer.Controls)
            {
                ctr.Hide();
            }
            switch (type)
            {
                case TabBarControl.EnType.content:
                    //初始化
                    if (m_GroupEditorControl == null)
                    {
                        m_GroupEditorControl = new GroupEditorControl();
                        panelContainer.Controls.Add(m_GroupEditorControl);
                    }
                    // The content view reloads its data on every selection. The width set from the
                    // main form is then replaced by the size set further down.
                    List<CRetTeamAltContentItemDetail> itemlist =
                        ModelData.modelGroupData.getEditorData();
                    m_GroupEditorControl.Width = FormFactory.getMainForm().Width;
                    m_GroupEditorControl.setData(itemlist);
                    cFirstShow = m_GroupEditorControl;
                    
                    break;
                // The complete and log views reload with m_data.teamId on every selection, so
                // setData must have run before these tabs are chosen.
                case TabBarControl.EnType.complete:
                    if (m_GroupCompControl == null)
                    {
                        m_GroupCompControl = new GroupCompControl();
                        panelContainer.Controls.Add(m_GroupCompControl);
                    }
                    cFirstShow = m_GroupCompControl;
                    m_GroupCompControl.initLogData(m_data.teamId);
                    break;
                case TabBarControl.EnType.log:
                    if (m_FormGroupLog == null)
                    {
                        m_FormGroupLog = new FormGroupLog();
                        panelContainer.Controls.Add(m_FormGroupLog);
                    }
                    cFirstShow = m_FormGroupLog;
                    m_FormGroupLog.initLogData(m_data.teamId);
                    break;
                // The manage view gets its data only when it is created; later updates come from
                // setData.
                case TabBarControl.EnType.manage:
                    if (m_GroupManageControl == null)
                    {
                        m_GroupManageControl = new GroupManageControl();
                        panelContainer.Controls.Add(m_GroupManageControl);

                        DtoGroupManage dmanage =
                            ModelData.modelGroupData.toDtoGroupManage();
                        m_GroupManageControl.setData(dmanage);
                    }
                    cFirstShow = m_GroupManageControl;
                    break;
            }

            if (cFirstShow != null)
            {
                // Scrolls the container back to the top. The manage view only takes the control's
                // width and keeps its own height. The others fill the area below the header: with
                // Height 557 and the container at y 84 that is 300x473.
                panelContainer.VerticalScroll.Value = 0;
                panelContainer.VerticalScroll.Visible = false;
                panelContainer.HorizontalScroll.Visible = false;

                if (cFirstShow == m_GroupManageControl)
                    cFirstShow.Width = this.Width;
                else
                {
                    cFirstShow.Size = new System.Drawing.Size(this.Width, this.Height - panelContainer.Location.Y);
                }

                // Raised above its hidden siblings before it is shown.
                cFirstShow.BringToFront();
                cFirstShow.Show();
            }
        }

        /// <summary>
        /// Measures how many characters of the description fit on one line of the free width. With
        /// Width 300 and the label at x 83 that width is 217.
        /// </summary>
        private void resetLabelClaim()
        {
            int freeWid = this.Width - labelClaim.Location.X;
            if (m_data != null)
            {
                labelClaim.Width = freeWid;
                int charFitted;
                int linesFitted;
                labelClaim.CreateGraphics().MeasureString(m_data.describe, labelClaim.Font, new SizeF(freeWid, labelClaim.Font.GetHeight()), StringFormat.GenericDefault, out charFitted, out linesFitted);
                String s = m_data.describe;
                if (charFitted < s.Length)
                {
                    // One fitted character is dropped to make room for "..."; e.g. if 20 fit, 19
                    // are kept and "..." is added; if none fit, "..." alone is shown.
                    s = s.Substring(0, Math.Max(charFitted - 1, 0)) + "...";
                }
                labelClaim.Text = s;
            }
        }

        private void Ctr_SizeChanged(object sender, EventArgs e)
        {
            // The tab bar stops at the right padding used by EditorLineControl.
            Padding pagging = EditorLineControl.m_padding;
            tabBarControl1.Width = this.Width - pagging.Right - tabBarControl1.Location.X;
            panel1.Width = this.Width;

            altSubWid(m_GroupManageControl);
            altSubWid(m_GroupEditorControl);
            altSubWid(m_FormGroupLog);
            altSubWid(m_GroupCompControl);
            
            resetLabelClaim();

            // Lays two 5-pixel strips along the bottom edge and along the right edge below the
            // header, and raises them above the container.
            int widGag = 5;
            labelEdgeBottom.Location = new Point(0,this.Height - widGag);
            labelEdgeBottom.Size = new Size(this.Width,widGag);
            labelEdgeRight.Location = new Point(this.Width - widGag,panelContainer.Location.Y);
            labelEdgeRight.Size = new Size( widGag, this.Height - panelContainer.Location.Y);

            labelEdgeBottom.BringToFront();
            labelEdgeRight.BringToFront();
        }

        /// <summary>
        /// Also makes the container 20 pixels wider than this control, e.g. 320 for Width 300, so
        /// its right 20 pixels are clipped. The container is resized only when at least one
        /// sub-view exists.
        /// </summary>
        private void altSubWid(Control ctr)
        {
            if (ctr != null)
            {
                Size sz = new Size (this.Width,this.Height - panelContainer.Location.Y);
                if (ctr == m_GroupManageControl)
                    ctr.Width = sz.Width;
                else
                    ctr.Size = sz;
                panelContainer.Size = sz + new Size(20, 0);
            }
        }

        /// <summary>
        /// m_GroupEditorControl is created by the content branch of tabBarControl1_eveSelChanged,
        /// which ctr_Load runs, so this needs the control to have loaded first.
        /// </summary>
        public void goEditorLine(String cId)
        {
            tabBarControl1.setSel(TabBarControl.EnType.content);
            m_GroupEditorControl.goLine(cId);

        }
    }
}
