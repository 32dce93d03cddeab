/*
 * Edits the reminder of one editor line. init loads a stored timer record into the calendar
 * radios, the start and end pickers, the repeat combo and the cycle selector; with no record, or
 * one whose actionType is 3, it fills in defaults. repeate_itmeChanged sets up the layout: it
 * picks the selector type for the cycle, stacks panelBottom under the selector and resizes the
 * control. Three tab labels switch between the date page and two child panels, and m_showFormIndex
 * tells OnPaint which header band to fill. Confirm builds a new record and either stores it on
 * m_ctrLine or moves the line to another classify tag; confirm and cancel both end by hiding the
 * window and calling m_ctrLine.showDtButton, so m_ctrLine must be set before either button is
 * used.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.JyqControls
{
    public partial class FormAddTimer : UserControl
    {
        public static Color s_colorBack  = Color.Transparent;
        /// <summary>
        /// Alpha 128 makes this about half transparent; the constructor uses it as the back color
        /// of the WiFi tab label.
        /// </summary>
        public static Color s_colorBack1 = Color.FromArgb(128, 86, 147, 160);
        public static Color s_colorFore = Color.FromArgb(225, 248, 248);

        /// <summary>
        /// The edited line: buttonSure_Click reads its IndexInParent and calls setDateTimer,
        /// clearDateTimer and showDtButton on it.
        /// </summary>
        public EditorLineControl m_ctrLine;
        /// <summary>
        /// Created in the constructor and added to Controls. Its Height decides whether it is
        /// shown, where panelBottom goes and how tall this control becomes.
        /// </summary>
        CTimeSel m_CTimeSel;
        private CRetMainContentTimer _cRetMainContentTimer;
        /// <summary>
        /// Anchor for the cycle selector and panelBottom, given in unscaled units. scaleOnce scales
        /// it in place, so calling it a second time would scale it twice.
        /// </summary>
        Point m_pointBottom = new Point(0, 150);
        bool m_bShowWifi;
        /// <summary>
        /// 0 is the date page, 1 the WiFi panel and 2 the font color panel; OnPaint fills the
        /// header band to match.
        /// </summary>
        int m_showFormIndex;

        /// <summary>
        /// These child panels are filled through ref by ctlCommFun.showWin the first time they are
        /// shown. Until then they are null, which is why the code checks them before hiding them.
        /// </summary>
        public FormAddTimerWiFi m_FormAddTimerWiFi;
        public FormAddFontColor m_FormAddFontColor;
        public FormAddWifi m_FormAddWifi;

        /// <summary>
        /// Shows a date string in a picker. A non-empty string that parses is passed with its date
        /// type (0 solar, 1 lunar). A string that does not parse leaves the picker's date as it
        /// was. An empty string sets DateTime.MinValue.
        /// </summary>
        public void setDt(string strDt, CDTPicker dtCtr,int dataType)
        {
            if (!string.IsNullOrEmpty(strDt))
            {
                DateTime dt;
                if (DateTime.TryParse(strDt, out dt)) {
                    dtCtr.setDt(dt, dataType);
                }
            }
            else
            {
                dtCtr.setDt(DateTime.MinValue, dataType);
            }
            // The raw string is written last so it wins; an empty input leaves the field empty,
            // and the rest of the class reads an empty field as no date.
            dtCtr.Text = strDt;
         
        }

        public void init(CRetMainContentTimer cRetMainContentTimer)
        {
            // If the configured interval is not a key in the dictionary, the first entry's text is
            // used instead.
            radioEveComm.Text = FormSetting.m_dicUgentInterval.ContainsKey(ModelData.setting.importantRemindInterval) ? FormSetting.m_dicUgentInterval[ModelData.setting.importantRemindInterval] : FormSetting.m_dicUgentInterval.First().Value;
            CCtrData.reloadClassify(cbClassify, false);
            // Preselects the classify entry of the tag marked select. Confirm moves the line only
            // if the user picks another entry.
            int index = ModelData.modelMain.data.FindIndex(m => m.tag.select);
            cbClassify.SelectedValue = ModelData.modelMain.data[index].tag.id;
            
            if (m_FormAddTimerWiFi != null) { 
                // Clears any WiFi selection left over from an earlier use of this panel.
                m_FormAddTimerWiFi.clearSel();
            }

            // A null record or one with actionType 3 falls to the else branch and gets defaults.
            if (cRetMainContentTimer != null && cRetMainContentTimer.actionType != 3)
            {
                _cRetMainContentTimer = cRetMainContentTimer;
                // An empty connectWifiIds means a time-based reminder; otherwise the WiFi page is
                // opened and loaded instead.
                if (string.IsNullOrEmpty(cRetMainContentTimer.connectWifiIds))
                {
                    // The first call resets the tabs and hides child panels. The call after
                    // setValue recomputes Height from the selector's height as it is at that
                    // point.
                    label5_Click(null, null);
                    radioGregorian.Checked = cRetMainContentTimer.remindDateType == 0;
                    radioLunar.Checked = cRetMainContentTimer.remindDateType == 1;
                    setDt(cRetMainContentTimer.remindRealDateTime, dtCtrStart, cRetMainContentTimer.remindDateType);
                    setDt(cRetMainContentTimer.remindEndTime, dtCtrEnd,cRetMainContentTimer.remindDateType);
                    // The end picker is usable only for repeating cycles; type 0 never repeats.
                    dtCtrEnd.Enabled = cRetMainContentTimer.remindCycleType != 0;
                    cbRepeat.SelectedValue = cRetMainContentTimer.remindCycleType;
                    // Applies the selector type and layout for the cycle before setValue loads the
                    // cycle details into it; it resets the interval, so the stored one is set after.
                    repeate_itmeChanged(cbRepeat.SelectedValue.ToString());
                    textBoxRepeatInterval.Text = cRetMainContentTimer.remindCycleInterval.ToString();
                    m_CTimeSel.setValue(cRetMainContentTimer.remindCycleSpecific);
                    radioEveComm.Checked = cRetMainContentTimer.remindRType == 1;
                    label5_Click(null, null);
                }
                else {
                    labelWifi_Click(null,null);
                    // A connectWifiType of 0 is passed as true.
                    m_FormAddTimerWiFi.setData(cRetMainContentTimer.connectWifiIds,cRetMainContentTimer.connectWifiType == 0);
                }
               
            }
            else
            {
                radioGregorian.Checked = true;
                radioLunar.Checked = false;
                // The default start is one hour ahead, for example 09:30 now gives 10:30. It goes
                // through ToString so setDt can parse it back.
                setDt(DateTime.Now.AddHours(1).ToString(), dtCtrStart, 0);
                setDt(String.Empty, dtCtrEnd, 0);
                dtCtrEnd.Enabled = false;
                textBoxRepeatInterval.Text = "1";
                // Key 0 is the no-repeat entry, which hides panelRepeat and disables the end
                // picker.
                cbRepeat.SelectedValue = "0";
                repeate_itmeChanged(cbRepeat.SelectedValue.ToString());
                radioEveComm.Checked = false;
                label5_Click(null, null);
            }
            
        }


        public FormAddTimer()
        {
            InitializeComponent();
            panelRepeat.BackColor = Color.Transparent;
            // Fills the combo before its itmeChanged handler is attached at the later line.
            initCbRepeat();
            dtCtrStart.TextChanged+=dtCtrStart_TextChanged;
            // Stays disabled until dtCtrStart_TextChanged sees text in the start picker.
            radioEveComm.Enabled = false;
            buttonSure.Click += buttonSure_Click;
            buttonSure.setSelected(0, 12);
            buttonDel.Click += buttonDel_Click;
            buttonDel.setSelected(0, 12);
            // This fires radioGregorian_CheckedChanged while m_CTimeSel is still null; the null
            // check in that handler skips the selector.
            radioGregorian.Checked = true;
            buttonSure.Size = new Size(60, 30);
            buttonDel.Size = new Size(60, 30);
            cbRepeat.itmeChanged += repeate_itmeChanged;
            m_CTimeSel = new CTimeSel();
            Controls.Add(m_CTimeSel);

            this.BackColor = s_colorBack;


            labelWifi.ForeColor = Color.White;
            this.ForeColor = Color.FromArgb(103, 103, 102);
            panelRepeat.Hide();
            labelWifi.BackColor = s_colorBack1;
            panelBottom.BackColor = Color.Transparent;
            panelRepeat.BackColor = Color.Empty;
            // Only direct children are visited, and the exact type test skips controls derived
            // from Label. Labels inside panelBottom and panelRepeat keep their colors.
            foreach (object ctrl in Controls) {
                if (ctrl.GetType() == typeof(Label)) {
                    ((Label)ctrl).BackColor = Color.Transparent;   
                }
            }

            textBoxRepeatInterval.TextAlign = HorizontalAlignment.Center;
            this.SizeChanged += ctr_SizeChanged;
            this.VisibleChanged += ctr_VisibleChanged;
            // m_pointBottom is not a control, so it is scaled here on its own, next to the widget
            // scaling.
            scaleOnce();
            CWidgetScale.scaleWidget(this, true, 3);
        }

        public void scaleOnce() {
            m_pointBottom = CWidgetScale.getScale(m_pointBottom);
        }

        /// <summary>
        /// Button colors are read from the settings on every visibility change, so they follow the
        /// current title color.
        /// </summary>
        public void ctr_VisibleChanged(object sender,EventArgs arg) {
            buttonSure.BackColor = ModelData.setting.getTitleBackCol();
            buttonDel.BackColor = ModelData.setting.getTitleBackCol();
        }
        public void ctr_SizeChanged(object sender, EventArgs arg)
        {
    
        }

        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            set {
                // The getter returns the transformed image, not the one that was assigned.
                base.BackgroundImage = CImage.offset(CImage.maskBlack(value),42,0);
            }
        }
        /// <summary>
        /// Fills a rounded gray background, then draws a border inset by marginD. At scale 1,
        /// fillet is 10 and marginD is 5, so the border rect is (5, 5, Width-10, Height-10) and
        /// spans 5 to Width-5.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            int fillet = CWidgetScale.getScale(10);
            int marginD = CWidgetScale.getScale(5);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle rect = new Rectangle(0, 0, Width , Height);
            Color backgourdColor = Color.FromArgb(218, 218, 218);
            g.FillPath(new SolidBrush(backgourdColor), CDraw.GetFilletRect(rect, fillet, fillet, fillet, fillet));
            Rectangle borderRect = new Rectangle(marginD, marginD, Width - fillet, Height - fillet);
            Color colorLine = ModelData.setting.getTitleBackCol();


            g.DrawPath(new Pen(colorLine, CWidgetScale.getScale( 2)), CDraw.GetFilletRect(borderRect, fillet, fillet, fillet, fillet));

            // The band sits behind the tabs that are not selected, where labels use white text. On
            // the date page it covers x 95 to 275, behind the WiFi and font color labels. The x
            // values and widths are not scaled; the heights are.
            if (m_showFormIndex == 0) {
                int left = 95;
                Rectangle rect1 = new Rectangle(left, marginD,180, CWidgetScale.getScale(32));
                g.FillPath(new SolidBrush(colorLine), CDraw.GetFilletRect(rect1, 0, fillet, 0, 0));
            } else if (m_showFormIndex ==   1) {
                int left     = 5;
                int left2    = 185;
                Rectangle rect1 = new Rectangle(left, marginD,  90, CWidgetScale.getScale(32));
                Rectangle rect2 = new Rectangle(left2, marginD, 90, CWidgetScale.getScale(32));
                g.FillPath(new SolidBrush(colorLine), CDraw.GetFilletRect(rect1, fillet, 0, 0, 0));
                g.FillPath(new SolidBrush(colorLine), CDraw.GetFilletRect(rect2, 0, fillet, 0, 0));
            }
            else if (m_showFormIndex == 2)
            {
                int left = 5;
                Rectangle rect1 = new Rectangle(left, marginD, 180, CWidgetScale.getScale(32));
                g.FillPath(new SolidBrush(colorLine), CDraw.GetFilletRect(rect1, fillet, 0, 0, 0));
            }
            else
            {
                int left = 5;
                Rectangle rect1 = new Rectangle(left, marginD, 180, CWidgetScale.getScale(32));
                g.FillPath(new SolidBrush(colorLine), CDraw.GetFilletRect(rect1, fillet, 0, 0, 0));
            }
        }

        void initCbRepeat()
        {
            // Keys 0 to 5 are the stored remindCycleType values. They also index the suffix array
            // and the switch in repeate_itmeChanged, so adding or reordering an entry means
            // changing both.
            Dictionary<int, string> dic = new Dictionary<int, string>();
            int index = 0;
            dic.Add(index++, "永不");
            dic.Add(index++, "按天");
            dic.Add(index++, "按周");
            dic.Add(index++, "按月");
            dic.Add(index++, "按季度");
            dic.Add(index++, "按年");
            cbRepeat.setData(dic);
        }

       

        void dateTime_MouseDown(object sender, EventArgs e) {
        }
        void buttonSure_Click(object sender, EventArgs e)
        {
            CRetMainContentTimer cRetMainContentTimer = null;
            // An empty start field leaves the record null. Later the line's timer is cleared, or
            // null is passed to setRemindSetting when the line moves.
            if (!string.IsNullOrEmpty(dtCtrStart.Text) ) {
                cRetMainContentTimer = new CRetMainContentTimer();
                cRetMainContentTimer.remindDateType = radioGregorian.Checked ? 0 : 1;
                int repeatInterval;
                // An interval that is not a number falls back to 1, so "abc" gives 1 and "3" gives
                // 3.
                cRetMainContentTimer.remindCycleInterval = int.TryParse(textBoxRepeatInterval.Text, out repeatInterval) ? repeatInterval : 1;
                cRetMainContentTimer.remindCycleSpecific = m_CTimeSel != null ? m_CTimeSel.getValue() : String.Empty;
                cRetMainContentTimer.remindCycleType = (int)cbRepeat.SelectedValue;
                // The same picker date string fills all three date fields.
                cRetMainContentTimer.remindDateTime = dtCtrStart.Dt.ToString();
                cRetMainContentTimer.remindRealDateTime = cRetMainContentTimer.remindDateTime;
                cRetMainContentTimer.remindTimeNotOutdate = cRetMainContentTimer.remindDateTime;
                cRetMainContentTimer.remindRType = radioEveComm.Checked ? 1 : 0;
                // The end time is set only when the end field has text; otherwise it stays at the
                // record's default.
                if (!string.IsNullOrEmpty(dtCtrEnd.Text))
                {
                    cRetMainContentTimer.remindEndTime = dtCtrEnd.Dt.ToString();
                }
            }
            
            int indexSrc = ModelData.modelMain.data.FindIndex(m => m.tag.select);

            // Move branch: the line at m_ctrLine.IndexInParent is taken from the selected tag,
            // given the new record and appended to the chosen tag, and the selection flags are
            // swapped.
            if (cbClassify.SelectedValue.ToString() != ModelData.modelMain.data[indexSrc].tag.id) {
                var oldLine = ModelData.modelMain.data[indexSrc].data.listLines[m_ctrLine.IndexInParent];
                oldLine.setRemindSetting(cRetMainContentTimer);
                ModelData.modelMain.data[indexSrc].data.listLines.RemoveAt(m_ctrLine.IndexInParent);
                var indexDst = ModelData.modelMain.data.FindIndex(m => m.tag.id == cbClassify.SelectedValue.ToString());
                ModelData.modelMain.data[indexDst].data.listLines.Add(oldLine);
                ModelData.modelMain.data[indexSrc].tag.select = false;
                ModelData.modelMain.data[indexDst].tag.select = true;
                
                int teamTagCount = FormFactory.getMainForm().tagsControl.listTags.Where(c => c.isTeam()).Count();
                // The tag strip lists team tags ahead of these data tags, so the index is shifted.
                // For example, indexDst 2 with 3 team tags selects entry 5.
                FormFactory.getMainForm().tagsControl.setSel(indexDst + teamTagCount);
                // Focuses the last line, which is the one just appended.
                ModelData.modelMain.data[indexDst].data.dataForcusIndex = ModelData.modelMain.data[indexDst].data.listLines.Count() -1 ;
                FormFactory.getMainForm().mainEditor.setData(ModelData.modelMain.data[indexDst].data);

                var ctrlEdt = FormFactory.getMainForm().mainEditor;

                ModelData.modelMain.listAlterIds.Add(oldLine.id);

                // Records the id of the nearest earlier non-empty line in the source list that is
                // not already recorded; at most one id is added.
                for (int ii = m_ctrLine.IndexInParent -1 ; ii >= 0; ii--)
                {
                    if (ii < ModelData.modelMain.data[indexSrc].data.listLines.Count())
                    {
                        if (!string.IsNullOrEmpty(ModelData.modelMain.data[indexSrc].data.listLines[ii].text)
                        && !ModelData.modelMain.listAlterIds.Contains(ModelData.modelMain.data[indexSrc].data.listLines[ii].id))
                        {
                            ModelData.modelMain.listAlterIds.Add(ModelData.modelMain.data[indexSrc].data.listLines[ii].id);
                            break;
                        }
                    }
                }
                // Starts at Count-2 to skip the moved line itself, then records the nearest
                // earlier non-empty line in the destination list that is not already recorded.
                for (int ii = ModelData.modelMain.data[indexDst].data.listLines.Count() - 2; ii >= 0; ii--)
                {
                    if (
                        !string.IsNullOrEmpty(ModelData.modelMain.data[indexDst].data.listLines[ii].text)
                        && !ModelData.modelMain.listAlterIds.Contains(ModelData.modelMain.data[indexDst].data.listLines[ii].id)
                    )
                    {
                        ModelData.modelMain.listAlterIds.Add(ModelData.modelMain.data[indexDst].data.listLines[ii].id);
                        break;
                    }
                }

                // The editor gets a DELETE alteration that carries the moved line's id and text.
                List<MainEditorControl.CItemAlter> listItemAlter = new List<MainEditorControl.CItemAlter>();
                listItemAlter.Add(
                    new MainEditorControl.CItemAlter()
                    {
                        type = (int)OPTYPE.DELETE,
                        id = oldLine.id,
                        data = oldLine.text
                    }
                );
                ctrlEdt.itemsAltered(listItemAlter);

                // The reminder change is reported with the destination tag only when a start date
                // was given.
                if (!string.IsNullOrEmpty(dtCtrStart.Text))
                {
                    ModelTag tag = ModelData.modelMain.data[indexDst].tag;
                    ctrlEdt.reminderAltered(oldLine, tag.id, tag.text, true);
                }

            }
            else if (cRetMainContentTimer == null) {
                m_ctrLine.clearDateTimer();
            }
            else {
                m_ctrLine.setDateTimer(cRetMainContentTimer, false);
            }
            hideWindow();
            m_ctrLine.showDtButton();       
        }

        /// <summary>
        /// When a container other than the main editor or the center panel hosts this control, that
        /// container is hidden; otherwise only this control is hidden.
        /// </summary>
        public void hideWindow()
        {
           
            if (Parent != FormFactory.getMainForm().mainEditor && Parent != FormFactory.getMainForm().panelCenter)
            {
                Parent.Hide();
            }
            else
            {
                Hide();
            }
        }
        /// <summary>
        /// Cancel discards all edits; nothing is written to the line.
        /// </summary>
        void buttonDel_Click(object sender, EventArgs e) {
            hideWindow();
            m_ctrLine.showDtButton();
        }


        /// <param name="bShowDtEnd">false就重要事件</param>
        void showDtEndOrUrg(bool bShowDtEnd)
        {
            if (bShowDtEnd)
            {
                dtCtrEnd.Show();
                dtCtrEnd.Enabled = true;
                labelDtEnd.Show();
            }
            else
            {
                dtCtrEnd.Enabled = false;
                labelEveType.Show();
                radioEveComm.Show();
            }
        }
        /// <summary>
        /// e is a combo key as a string. Every change resets the interval to 1, which is why init
        /// writes the stored interval after calling this.
        /// </summary>
        void repeate_itmeChanged(string e) {
            textBoxRepeatInterval.Text = "1";
            if (e != "0") {
                showDtEndOrUrg(true);
                // e must parse as an integer here. For example, "2" picks index 2 of the suffix
                // array.
                labelRepeatSuffix.Text = new string[]{"","天","周","个月" , "季度" , "年" } [int.Parse(e)];
                panelRepeat.Show();
            } else {
                panelRepeat.Hide();
                showDtEndOrUrg(false);
            }

            // The monthly cycle depends on the calendar; the radio handlers switch the selector
            // between types 2 and 3 while cycle 3 is selected.
            switch (e)
            {
                case "1": m_CTimeSel.setType(0); break;
                case "2": m_CTimeSel.setType(4); break;
                case "3": m_CTimeSel.setType(radioGregorian.Checked ? 2 : 3); break;
                case "4": m_CTimeSel.setType(0); break;
                case "5": m_CTimeSel.setType(1); break;
                default: m_CTimeSel.setType(0);
                    break;
            }

            int marginD = CWidgetScale.getScale(10);

            // Example at scale 1 with anchor (0,150) and a selector 60 high: the selector goes to
            // (10,150), panelBottom to (10,220), and Height becomes 349+70=419. With a selector of
            // height 0, panelBottom stays at (0,150) and Height is 349.
            m_CTimeSel.Location = m_pointBottom + new Size(marginD,0);
          
            panelBottom.Location = m_pointBottom;
            if (m_CTimeSel.Height > 0) {
                m_CTimeSel.BringToFront();
                m_CTimeSel.Show();
                panelBottom.Location = m_CTimeSel.Location + new Size(0, m_CTimeSel.Height + marginD);
            }
            else {
                panelBottom.BringToFront();
            }

            Height = CWidgetScale.getScale(349) + (m_CTimeSel.Height > 0 ? m_CTimeSel.Height + marginD : 0 );
            ctlCommFun.altHeightNotOutScreen(FormFactory.s_FormAddTimer );
         }


        private void radioGregorian_CheckedChanged(object sender, EventArgs e)
        {

            // This runs on both check and uncheck; the date pickers are reloaded only when the
            // button is checked.
            if (m_CTimeSel != null && m_CTimeSel.Visible && (int)cbRepeat.SelectedValue == 3)
            {
                m_CTimeSel.setType(2);
            }

            if (radioGregorian.Checked == true)
            {
                // Dt is round-tripped through ToString so both pickers redisplay the same moment
                // as solar dates; an empty start or end field stays empty.
                setDt(string.IsNullOrEmpty(dtCtrStart.Text) ? string.Empty : dtCtrStart.Dt.ToString(), dtCtrStart, 0);
                setDt(string.IsNullOrEmpty(dtCtrEnd.Text) ? string.Empty : dtCtrEnd.Dt.ToString(), dtCtrEnd, 0);
            }
        }

        private void radioLunar_CheckedChanged(object sender, EventArgs e)
        {
            // When Lunar is unchecked, this line resets both pickers' Type to 0, because the
            // Gregorian handler does not set Type.
            dtCtrEnd.Type = dtCtrStart.Type = (radioLunar.Checked ? 1 : 0);
            if (m_CTimeSel != null && m_CTimeSel.Visible && (int)cbRepeat.SelectedValue == 3)
            {
                m_CTimeSel.setType(3);
            }
            if (radioLunar.Checked == true)
            {
                setDt(string.IsNullOrEmpty(dtCtrStart.Text) ? string.Empty : dtCtrStart.Dt.ToString(), dtCtrStart, 1);
                setDt(string.IsNullOrEmpty(dtCtrEnd.Text) ? string.Empty : dtCtrEnd.Dt.ToString(), dtCtrEnd, 1);
            }
        }

        /// <summary>
        /// Switches to the date page. The selected tab takes the control's dark ForeColor, the
        /// other tabs turn white, and the open child panels are hidden.
        /// </summary>
        private void label5_Click(object sender, EventArgs e)
        {
            m_bShowWifi = false;
            m_showFormIndex = 0;
            label5.ForeColor = ForeColor;
            labelWifi.ForeColor = Color.White;
            labelFontColor.ForeColor = Color.White;

            if (m_FormAddTimerWiFi != null) {
                m_FormAddTimerWiFi.Hide();
            }
            if (m_FormAddWifi != null) {
                m_FormAddWifi.Hide();
            }

            if (m_FormAddFontColor != null) {
                m_FormAddFontColor.Hide();
            }

            // Uses the same height rule as repeate_itmeChanged, so the date page gets back its
            // size after a child panel was shown.
            Height = CWidgetScale.getScale(349) + (m_CTimeSel.Height > 0 ? m_CTimeSel.Height + CWidgetScale.getScale(10) : 0);
        }

        public void labelWifi_Click(object sender, EventArgs e)
        {
            // Child panels are placed 35 scaled pixels down, under the tab row, and Height becomes
            // the panel height plus that offset.
            int offetY = CWidgetScale.getScale(35);
            m_bShowWifi = true;
            m_showFormIndex = 1;
            label5.ForeColor =Color.White;
            labelWifi.ForeColor = ForeColor;
            labelFontColor.ForeColor = Color.White;
            if (m_FormAddFontColor != null) {
                m_FormAddFontColor.Hide();
            }
            ctlCommFun.showWin<FormAddTimerWiFi>(this, ref m_FormAddTimerWiFi, new Point(0,offetY));
            Height = m_FormAddTimerWiFi.Height + offetY;
            ctlCommFun.altHeightNotOutScreen(FormFactory.s_FormAddTimer);
        }

        public void labelFontColor_Click(object sender, EventArgs e)
        {
            int offetY = CWidgetScale.getScale(35);
            m_showFormIndex = 2;
            label5.ForeColor = Color.White;
            labelWifi.ForeColor = Color.White;
            labelFontColor.ForeColor = ForeColor;
            if (m_FormAddWifi != null)
            {
                m_FormAddWifi.Hide();
            }
           
            ctlCommFun.showWin<FormAddFontColor>(this, ref m_FormAddFontColor, new Point(0, offetY));
            Height = m_FormAddFontColor.Height + offetY;
            ctlCommFun.altHeightNotOutScreen(FormFactory.s_FormAddTimer);
        }

        /// <summary>
        /// Opens the add-WiFi panel at the same offset and clears it. m_showFormIndex is left as it
        /// was, so the header band does not change.
        /// </summary>
        public void showAddWifi()
        {
            int offetY = CWidgetScale.getScale(35);
            ctlCommFun.showWin<FormAddWifi>(this, ref m_FormAddWifi, new Point(0, offetY));
            m_FormAddWifi.clear();
            Height = m_FormAddWifi.Height + CWidgetScale.getScale(35);
        }

        private void radioUrgent_CheckedChanged(object sender, EventArgs e)
        {
        }

        public void updateWifiList()
        {
            // The update is forwarded only if the WiFi panel has been created.
            if (m_FormAddTimerWiFi != null)
            {
                m_FormAddTimerWiFi.updateWifiList();
            }
        
        }

        private void dtCtrStart_TextChanged(object sender, System.EventArgs e) {
            // Matches buttonSure_Click, where an empty start means no record, so the
            // important-event flag is only available while a start date is set.
            radioEveComm.Enabled = !string.IsNullOrEmpty(dtCtrStart.Text);
        }
    }
}
