using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Models.Group;

namespace jallaza.project.jyq.JyqControls {
  /// <summary>
  /// Team log view: shows the current team's log lines in a flow panel, filtered by member and
  /// action type, and loads more lines in chunks as the user scrolls.
  /// </summary>
  public class FormGroupLog : CWinBase {
    /// <summary>
    /// 必需的设计器变量。
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// 清理所有正在使用的资源。
    /// </summary>
    /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region 组件设计器生成的代码

    /// <summary>
    /// 设计器支持所需的方法 - 不要
    /// 使用代码编辑器修改此方法的内容。
    /// </summary>
    private void InitializeComponent() {
      this.panelFilter = new System.Windows.Forms.Panel();
      this.buttonAll = new jallaza.project.jyq.JyqControls.CLabel();
      this.cbMember = new jallaza.project.jyq.JyqControls.CComboBox();
      this.comboBox1 = new jallaza.project.jyq.JyqControls.CComboBox();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.m_panelContainer.SuspendLayout();
      this.panelFilter.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelFilter
      // 
      this.panelFilter.Controls.Add(this.buttonAll);
      this.panelFilter.Controls.Add(this.cbMember);
      this.panelFilter.Controls.Add(this.comboBox1);
      this.panelFilter.Location = new System.Drawing.Point(6, 0);
      this.panelFilter.Name = "panelFilter";
      this.panelFilter.Size = new System.Drawing.Size(294, 42);
      this.panelFilter.TabIndex = 4;
      // 
      // buttonAll
      // 
      this.buttonAll.Cursor = System.Windows.Forms.Cursors.Hand;
      this.buttonAll.DialogResult = System.Windows.Forms.DialogResult.None;
      this.buttonAll.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
      this.buttonAll.Location = new System.Drawing.Point(2, 14);
      this.buttonAll.Name = "buttonAll";
      this.buttonAll.Size = new System.Drawing.Size(68, 25);
      this.buttonAll.TabIndex = 1;
      this.buttonAll.Click += new System.EventHandler(this.buttonAll_Click);
      // 
      // cbMember
      // 
      this.cbMember.ForeColor = System.Drawing.Color.Black;
      this.cbMember.Location = new System.Drawing.Point(76, 14);
      this.cbMember.Name = "cbMember";
      this.cbMember.SelectedText = "";
      this.cbMember.SelectedValue = "";
      this.cbMember.Size = new System.Drawing.Size(108, 25);
      this.cbMember.TabIndex = 2;
      // 
      // comboBox1
      // 
      this.comboBox1.ForeColor = System.Drawing.Color.Black;
      this.comboBox1.Location = new System.Drawing.Point(190, 14);
      this.comboBox1.Name = "comboBox1";
      this.comboBox1.SelectedText = "";
      this.comboBox1.SelectedValue = "";
      this.comboBox1.Size = new System.Drawing.Size(100, 25);
      this.comboBox1.TabIndex = 2;
      // 
      // flowLayoutPanel1
      // 
      this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 45);
      this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      this.flowLayoutPanel1.Size = new System.Drawing.Size(294, 555);
      this.flowLayoutPanel1.TabIndex = 3;
      // 
      // FormGroupLog
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this.flowLayoutPanel1);
      this.Controls.Add(this.panelFilter);
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "FormGroupLog";
      this.Size = new System.Drawing.Size(300, 600);
      this.m_panelContainer.ResumeLayout(false);
      this.panelFilter.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion
    private Dictionary<int, string> dicLogSearchType = new Dictionary<int, string>();
    private Dictionary<int, string> dicMember = new Dictionary<int, string>();
    private List<GroupLogLineControl> m_listLogLineCtr = new List<GroupLogLineControl>();
    private List<CRetTeamLogItem> data = new List<CRetTeamLogItem>();
    /// <summary>
    /// One tuple per chunk held in data, in the same order as data: (chunk index passed to
    /// ModelLogSave.getSubDataFromFile, count of filtered items taken from it). The first entry is
    /// the base for fetching newer chunks, and the last entry is the base for older ones.
    /// </summary>
    private List<System.Tuple<int, int>> listDataDes = new List<System.Tuple<int, int>>();
    private List<string> m_listSelClassify;
    private System.Drawing.Point m_posWinTagsSel = new System.Drawing.Point(6, 50);
    private int m_teamId = -1;
    /// <summary>
    /// "0" means no filter. Both selections are compared as strings with actionType.ToString() and
    /// userId.ToString(), so they match the dictionary keys given to the combo boxes.
    /// </summary>
    private string m_actionSel = "0";
    private string m_MemberSel = "0";
    /// <summary>
    /// Position in data of the item a line control shows. It is shifted whenever items are put
    /// before the start of data.
    /// </summary>
    private class LineTag {
      public int index;
    }
    public FormGroupLog() {
      InitializeComponent();
      flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
      flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
      flowLayoutPanel1.HorizontalScroll.Visible = false;
      this.Load += ctr_Load;
      buttonAll.Text = "查看全部";
      buttonAll.setSelected();
      dicLogSearchType.Add(0, "全部条件");
      dicLogSearchType.Add(1, "只查看新增");
      dicLogSearchType.Add(2, "只查看修改");
      dicLogSearchType.Add(3, "只查看删除");
      dicLogSearchType.Add(4, "只查看已完成");
      dicLogSearchType.Add(5, "只查看非内容");
      comboBox1.setData(dicLogSearchType);
      comboBox1.itmeChanged += SelActionChanged;

      updataMemList();
      cbMember.itmeChanged += cbMemberChanged;
      flowLayoutPanel1.MouseDown += FormFactory.getMainForm().panelCenter_MouseDown;
      flowLayoutPanel1.MouseUp += FormFactory.getMainForm().panelCenter_MouseUp;
      flowLayoutPanel1.MouseMove += FormFactory.getMainForm().panelCenter_MouseMove;

      this.VisibleChanged += ctr_VisibleChanged;
      this.BackColor = System.Drawing.Color.Transparent;
      panelFilter.BringToFront();
      Tools.CWidgetScale.scaleWidget(this, false);
    }
    public override void initInterB() {
    }
    protected override CreateParams CreateParams {
      get {
        CreateParams cp = base.CreateParams;
        cp.ExStyle |= 0x02000000;
        return cp;
      }
    }

    /// <summary>
    /// The log is only reread when the team has changed since it was last shown. Both filters are
    /// reset first, so the reread data is unfiltered.
    /// </summary>
    private void ctr_VisibleChanged(object sender, System.EventArgs args) {
      if (this.Visible) {
        int nId = FormFactory.s_GroupControl.m_data.teamId;
        if (nId != m_teamId) {
          reload();
          initLogData(nId);
        }
      }
    }

    /// <summary>
    /// Key 0 stands for all members. A member whose userId is 0, or two members with the same
    /// userId, would make Dictionary.Add throw.
    /// </summary>
    public void updataMemList() {
      dicMember.Clear();
      dicMember.Add(0, "全部成员");
      if (ModelData.modelGroupData != null) {
        var list_member = ModelData.modelGroupData.getUsers();
        foreach (var member in list_member) {
          dicMember.Add(member.userId, member.detail.userRealName);
        }
      }
      cbMember.setData(dicMember);
    }
    void ctr_Load(System.Object sender, System.EventArgs e) {      
      flowLayoutPanel1.AutoScroll = true;
      // Kept 20 wider than this control, the same as in OnResize.
      flowLayoutPanel1.Width = this.Width + 20;
      flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
      flowLayoutPanel1.Scroll += flowLayoutPanel1_Scroll;
      flowLayoutPanel1.MouseWheel += flowLayoutPanel1_MouseWheel;
    }

    /// <summary>
    /// Replaces the held data with a single chunk and rebuilds the lines from the top. listDataDes
    /// holds exactly one entry afterwards, which getNextData relies on.
    /// </summary>
    public void setData(ModelLogSave cTimeAxis) {
      data = new List<CRetTeamLogItem>(cTimeAxis.datas);
      listDataDes.Clear();
      listDataDes.Add(System.Tuple.Create(cTimeAxis.index, cTimeAxis.datas.Count()));
      var tagsDIc = ModelData.modelMain.getTagsDic();
      flowLayoutPanel1.Controls.Clear();
      assureDataLoadInCach();
    }
    public void filterAndSetData() {
      ModelLogSave cTimeAxis = new ModelLogSave(ModelData.modelLogSave);
      filterByInterface(ref cTimeAxis);
      setData(cTimeAxis);
    }
    /// <summary>
    /// The log file is read again only when the team changes or nothing has been loaded yet. The
    /// filters are applied on every call.
    /// </summary>
    public void initLogData(int teamId) {
      if (teamId != m_teamId || ModelData.modelLogSave == null) {
        m_teamId = teamId;
        ModelData.modelLogSave = ModelLogSave.getLastDataFromFile(teamId);
      }
      CGroupTreadLog.start();
      filterAndSetData();
    }
    public void reload() {
      updataMemList();
      clearCondition();
    }
    /// <summary>
    /// Resets both filters to "0" but doesn't reload. Callers run filterAndSetData themselves when
    /// needed.
    /// </summary>
    public void clearCondition() {
      comboBox1.SelectedValue = 0;
      m_actionSel = "0";
      cbMember.SelectedValue = 0;
      m_MemberSel = "0";
    }
    private void buttonAll_Click(object sender, System.EventArgs e) {
      if (FormFactory.s_WinTagsSel != null) {
        FormFactory.s_WinTagsSel.clear();
      }
      clearCondition();
      buttonAll.setSelected();
      if (FormFactory.s_WinTagsSel != null) {
        FormFactory.s_WinTagsSel.Hide();
      }
      filterAndSetData();
      flowLayoutPanel1.Focus();
    }
    private void button_clasify_Click(object sender, System.EventArgs e) {
      if (FormFactory.s_WinTagsSel == null || !FormFactory.s_WinTagsSel.Visible) {
        if (FormFactory.s_WinTagsSel == null) {
          FormFactory.s_WinTagsSel = new WinTagsSel();
          FormFactory.s_WinTagsSel.eventSel += SelClassifyChanged;
        }
        FormFactory.s_WinTagsSel.Location = m_posWinTagsSel + new System.Drawing.Size((Width - FormFactory.s_WinTagsSel.Width) / 2, 0);
        FormFactory.s_WinTagsSel.BringToFront();
        FormFactory.s_WinTagsSel.Show();
      } else {
        FormFactory.s_WinTagsSel.Hide();
      }

      flowLayoutPanel1.Focus();
    }
    private void SelClassifyChanged(System.Collections.Generic.List<string> selClassify) {
      buttonAll.setUnSelected();
      m_listSelClassify = selClassify;
      filterAndSetData();
    }
    private void SelActionChanged(string sel) {
      m_actionSel = sel;
      filterAndSetData();
    }
    private void cbMemberChanged(string sel) {
      m_MemberSel = sel;
      filterAndSetData();
    }
    /// <summary>
    /// &amp;&amp; binds tighter than ||. A line is hidden when the classify selection excludes it
    /// and "all" is not selected, or when an action filter is set that doesn't match the line.
    /// </summary>
    void interfaceResel() {
      foreach (GroupLogLineControl item in flowLayoutPanel1.Controls) {
        if (item != null) {
          if (m_listSelClassify != null && m_listSelClassify.Count() > 0 && !m_listSelClassify.Contains(item.m_classifyid) && !buttonAll.isSelected()
            || m_actionSel != "0" && m_actionSel != item.actionType.ToString()) {
            item.Hide();
          } else {
            item.Show();
          }
        }
      }
    }
    void flowLayoutPanel1_Scroll(System.Object sender, System.Windows.Forms.ScrollEventArgs e) {
      System.Console.WriteLine(e);
    }
    void flowLayoutPanel1_MouseWheel(System.Object sender, System.Windows.Forms.MouseEventArgs e) {
      // A negative Delta (wheel down) fills lines below, and a positive one fills lines above.
      if (e.Delta < 0) {
        assureDataLoadInCach();
      }
      else if (e.Delta > 0) {
        assureDataLoadInCach(true);
      }
    }
    /// <summary>
    /// Keeps lines laid out from half a panel height above the view to 1.5 panel heights below it.
    /// For example, with a 600 panel, filling down stops once the last line's bottom reaches 900,
    /// and filling up stops once the first line's top is above -300.
    /// </summary>
    void assureDataLoadInCach(bool bStart = false) {
      int nCurrY = 0;
      if (!bStart) {
        LineTag loopTag;

        while (true) {
          loopTag = new LineTag();
          if (flowLayoutPanel1.Controls.Count > 0) {
            var last = flowLayoutPanel1.Controls[flowLayoutPanel1.Controls.Count - 1];
            // Every line added by this method gets a LineTag, so the last control's Tag is
            // expected to be one.
            loopTag.index = (last.Tag as LineTag).index + 1;
            nCurrY = last.Location.Y + last.Height;
          }

          if (nCurrY >= flowLayoutPanel1.Height * 3 / 2) {
            return;
          }          // 读取数据
          // When the next index runs past data, the next older chunk is appended and recorded at
          // the end of listDataDes.
          if (loopTag.index >= data.Count()) {
            ModelLogSave front = getNextData();
            if (front.datas.Count() > 0) {
              data.AddRange(front.datas);
              listDataDes.Add(System.Tuple.Create(front.index, front.datas.Count()));
            }
          }

          if (loopTag.index >= data.Count()) {
            break;
          }

          // 获取一个控件
          GroupLogLineControl lineAddTmp = getLineCtr(!bStart);
          lineAddTmp.setData(data[loopTag.index]);

          flowLayoutPanel1.Controls.Add(lineAddTmp);
          lineAddTmp.Tag = loopTag;
        }
      } else {
        LineTag loopTagFront;
        while (true) {
          loopTagFront = new LineTag();
          if (flowLayoutPanel1.Controls.Count > 0) {
            var first = flowLayoutPanel1.Controls[0];
            loopTagFront.index = (first.Tag as LineTag).index - 1;
            nCurrY = first.Location.Y;
          }
          if (nCurrY < flowLayoutPanel1.Height * -1 / 2) {
            return;
          }

          // When filling runs before the first item, a newer chunk is put in front of data. Every
          // existing tag is shifted by its count (5 items prepended move tag 0 to 5), and the loop
          // retries with the new first index.
          if (loopTagFront.index < 0) {
            ModelLogSave back = getNextData(true);
            if (back.datas.Count() > 0) {
              int nBack = back.datas.Count();
              back.datas.AddRange(data);
              data = back.datas;
              listDataDes.Insert(0, System.Tuple.Create(back.index, nBack));
              for (int i = 0; i < flowLayoutPanel1.Controls.Count; i++) {
                LineTag tag = flowLayoutPanel1.Controls[i].Tag as LineTag;
                tag.index += nBack;
                flowLayoutPanel1.Controls[i].Tag = tag;
              }
              continue;
            }
          }
          if (loopTagFront.index < 0 || data.Count() <= 0) {
            break;
          }

          // 获取一个控件
          GroupLogLineControl lineAddTmp = getLineCtr(!bStart);
          lineAddTmp.setData(data[loopTagFront.index]);

          flowLayoutPanel1.Controls.Add(lineAddTmp);
          // Moved to the front so the flow layout places it above the current first line.
          flowLayoutPanel1.Controls.SetChildIndex(lineAddTmp, 0);
          lineAddTmp.Tag = loopTagFront;
          // The scroll position moves down by the new line's height so the lines already shown
          // stay in place.
          if (flowLayoutPanel1.VerticalScroll.Value > lineAddTmp.Height) {
            flowLayoutPanel1.VerticalScroll.Value += lineAddTmp.Height;
          }
        }
      }
    }
    /// <summary>
    /// Reuses a line far outside the view, otherwise creates one at this control's width. With
    /// bStart, the first line is taken when its bottom is above -Height/2, and the scroll value
    /// drops by its height so the others don't jump. Without bStart, the last line is taken when
    /// its top is below 1.5×Height.
    /// </summary>
    GroupLogLineControl getLineCtr(bool bStart) {
      GroupLogLineControl lineRet = null;
      if (flowLayoutPanel1.Controls.Count > 0) {
        if (bStart) {
          var first = flowLayoutPanel1.Controls[0];
          int nCurrY = first.Location.Y;
          if (nCurrY + first.Height < -1 * flowLayoutPanel1.Height / 2) {
            flowLayoutPanel1.VerticalScroll.Value -= first.Height;
            lineRet = first as GroupLogLineControl;
            flowLayoutPanel1.Controls.Remove(first);
          }
        }
        else {
          var last = flowLayoutPanel1.Controls[flowLayoutPanel1.Controls.Count - 1];
          int nCurrY = last.Location.Y;
          if (nCurrY > flowLayoutPanel1.Height * 3 / 2) {
            lineRet = last as GroupLogLineControl;
            flowLayoutPanel1.Controls.Remove(last);
          }
        }
      }

      if (lineRet == null) {
        lineRet = new GroupLogLineControl();
        flowLayoutPanel1.Controls.Add(lineRet);
        lineRet.Width = Width;
      }

      return lineRet;
    }
    // 如果没有数据了，返回数据为0
    ModelLogSave getNextData(bool bFront = false) {
      ModelLogSave cTimeAxis = new ModelLogSave();
      if (bFront == false) {
        // Older chunks have lower indices. The walk starts one below the last held chunk and goes
        // down until a chunk keeps items after filtering, or the file returns an empty chunk (no
        // more data).
        int index = listDataDes.LastOrDefault().Item1 - 1;
        while (true) {
          // 向后穿梭时，要已最后一个为开始
          cTimeAxis = ModelLogSave.getSubDataFromFile(m_teamId, index);
          if (cTimeAxis.datas.Count() <= 0) {
            break;
          }
          filterByInterface(ref cTimeAxis);
          if (cTimeAxis.datas.Count() > 0) {
            break;
          }
          index--;
        }
      }
      else {
        // Newer chunks have higher indices. The walk goes up from one above the first held chunk
        // and skips chunks that filter to empty.
        int indexFront = listDataDes.FirstOrDefault().Item1 + 1;
        do {
          cTimeAxis = ModelLogSave.getSubDataFromFile(m_teamId, indexFront);
          if (cTimeAxis.datas.Count() <= 0) {
            break;
          }
          filterByInterface(ref cTimeAxis);
          indexFront++;
        } while (cTimeAxis.datas.Count() <= 0);
      }
      return cTimeAxis;
    }

    /// <summary>
    /// Applies the member filter, then the action filter. Either one is skipped when its selection
    /// is "0".
    /// </summary>
    void filterByInterface(ref ModelLogSave cTimeAxis) {
      if (m_MemberSel != "0") {
        cTimeAxis.datas = cTimeAxis.datas.Where(m => m.userId.ToString() == m_MemberSel).ToList();
      }
      if(m_actionSel != "0") {
        cTimeAxis.datas = cTimeAxis.datas.Where(m => m.actionType.ToString() == m_actionSel).ToList();
      }
    }

    public override void setSize(System.Drawing.Size sizeIn) {
      m_panelContainer.Size = sizeIn;
      this.Size = sizeIn - new System.Drawing.Size(0, 0);
      assureDataLoadInCach();
    }

    protected override void OnResize(System.EventArgs e) {
      // The panel stays 20 wider than this control, and its height fills what is left below its
      // top.
      flowLayoutPanel1.Size = new System.Drawing.Size(this.Width + 20, this.Height - flowLayoutPanel1.Location.Y);
      panelFilter.Location = new System.Drawing.Point((this.Width - panelFilter.Width) / 2, panelFilter.Location.Y);
      {
        foreach (var line in flowLayoutPanel1.Controls) {
          (line as Control).Width = this.Width;
          var GroupLogLine = line as GroupLogLineControl;
          var tmp = GroupLogLine.Text;
          GroupLogLine.Text = tmp;
          GroupLogLine.Invalidate();
        }
      }
      if (FormFactory.s_WinTagsSel != null) {
        FormFactory.s_WinTagsSel.Location = m_posWinTagsSel + new System.Drawing.Size((Width - FormFactory.s_WinTagsSel.Width) / 2, 0);
      }
    }
    /// <summary>
    /// Arrow-key scroll step, in pixels.
    /// </summary>
    const int ioffset = 20;
    protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData) {
      bool bDo = false;
      int new_up = 0;
      switch (keyData) {
        case System.Windows.Forms.Keys.Up:
          // Scrolling up is clamped at the minimum, then lines are filled above.
          new_up = flowLayoutPanel1.VerticalScroll.Value - ioffset;
          flowLayoutPanel1.VerticalScroll.Value = (new_up > this.VerticalScroll.Minimum) ? new_up : this.VerticalScroll.Minimum;
          flowLayoutPanel1.VerticalScroll.Value = (new_up > this.VerticalScroll.Minimum) ? new_up : this.VerticalScroll.Minimum;
          assureDataLoadInCach(true);
          bDo = true;
          break;
        case System.Windows.Forms.Keys.Down:
          // Scrolling down is clamped at the maximum, then lines are filled below.
          new_up = System.Math.Min(flowLayoutPanel1.VerticalScroll.Value + ioffset, flowLayoutPanel1.VerticalScroll.Maximum);
          flowLayoutPanel1.VerticalScroll.Value = new_up;
          flowLayoutPanel1.VerticalScroll.Value = new_up;
          assureDataLoadInCach();
          bDo = true;
          break;
        default:
          // Other keys get the default handling. Returning true for Up and Down stops them from
          // going on to the focused control.
          bDo = base.ProcessCmdKey(ref msg, keyData);
          break;
      }
      return bDo;
    }

    private CLabel buttonAll;
    private CComboBox comboBox1;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.Panel panelFilter;
    private CComboBox cbMember;
  }
}
