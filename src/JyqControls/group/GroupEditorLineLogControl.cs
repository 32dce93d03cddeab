/*
 * Shows a list of log entries for one record as rows in a white panel. The static accessor lazily
 * creates one shared CFormMenu around the control. updateGroupEditorLineLogControl merges the item
 * from searchItemHis for the current team and s_cId with matching entries in
 * ModelData.modelLogSave, then passes the converted rows to setData. setData stores the rows and
 * estimates a height, and OnPaint draws the rows and sets the final height. s_cId should be set
 * before updating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;

using jallaza.project.jyq.Models.Group;

namespace jallaza.project.jyq.JyqControls.group
{
  public class GroupEditorLineLogControl : UserControl
  {
    private static CFormMenu<GroupEditorLineLogControl> m_GroupEditorLineLogControl;
    public static CFormMenu<GroupEditorLineLogControl> getGroupEditorLineLogControl()
    {
      // The wrapper is created on the first call only, so every update refreshes the same form.
      if (m_GroupEditorLineLogControl == null)
      {
        m_GroupEditorLineLogControl = new CFormMenu<GroupEditorLineLogControl>(0);
      }
      return m_GroupEditorLineLogControl;
    }

    public static string s_cId;

    public static CFormMenu<GroupEditorLineLogControl> updateGroupEditorLineLogControl()
    {
      var _form = getGroupEditorLineLogControl();
      var _teamId = FormFactory.s_GroupControl.m_data.teamId;
      

      var _item = ModelLogSave.searchItemHis(_teamId,s_cId);

      var _datas = ModelData.modelLogSave.datas.Where(m => m.cId == s_cId);

      Console.WriteLine(ModelData.modelLogSave.datas.Count() +
        " Models.ModelData.modelLogSave.datas  ,  modelLogSave.datas: " + _item.datas.Count);

      // Entries already on the item come first, and Distinct keeps the first of any entries the
      // comparer treats as equal, so existing entries win over the appended copies.
      _item.datas.AddRange(_datas);

      _item.datas = _item.datas.Distinct(new ModelLogSave.ModelLogSaveCIdComparer()).ToList();


      _form.ctrChild().setData(_item.datas.ConvertAll(m => m.toDtoGroupLineLog()));

      _form.Invalidate();
      return _form;

    }

    List<DtoGroupLineLog> data = new List<DtoGroupLineLog>();
    public static Padding m_padding = new Padding(11, 5, 13, 2);

    public GroupEditorLineLogControl()
    {
      Width = 260;
      Font = new Font("Arial", 11, FontStyle.Regular,GraphicsUnit.Pixel);
      BackColor = Color.White;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      var _graphics = e.Graphics;
      _graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
      Pen pen1=new Pen(Brushes.Olive,(float)0.5);
      pen1.DashStyle = System.Drawing.Drawing2D.DashStyle.Custom;
      float[] dashValues = { 5, 2 };
      pen1.DashPattern = dashValues;

      var scale10 = CWidgetScale.getScale(10);

      if( data!=null)
      {
        var _point=new Point(m_padding.Left+CWidgetScale.getScale(5),m_padding.Top);
        for(var _i=0;_i<data.Count();_i++)
        {
          var item = data[_i];
          // Each row advances 5 before the text, 20 before the separator and 5 after it: 30 scaled
          // units in all, matching setData's per-row estimate.
          _point += new Size(0, CWidgetScale.getScale(5));

          var _brush = new SolidBrush(Color.FromArgb(158, 157, 155));

          _graphics.DrawString(item.clerkName, Font, _brush, _point);
          _graphics.DrawString(CCommon.altDtFormate(item.tmAlt,CCommon.EN_DateType.yMdHms),
            Font, _brush, _point + new Size(CWidgetScale.getScale(50), 0));

          var _color = Color.Green;
          // The badge colour comes from the first tuple whose Item1 equals the entry type; it
          // stays green when no tuple matches.
          var _tupleType = GroupLogLineControl.ms_listType.Where(m => m.Item1 == item.type).FirstOrDefault();
          if (_tupleType != null)
          {
            _color = _tupleType.Item2;
          }
          Rectangle _rectType = new Rectangle(CWidgetScale.getScale(200), _point.Y-CWidgetScale.getScale(3), CWidgetScale.getScale(45), CWidgetScale.getScale(18));
          _graphics.FillRectangle(new SolidBrush(_color), _rectType);

          var _strTypeSize = _graphics.MeasureString(item.type,Font);
          // The label is centred horizontally in the badge as left + (width − text width) / 2.
          _graphics.DrawString(item.type, Font, new SolidBrush(Color.White),
            _rectType.Left + (_rectType.Width - _strTypeSize.Width) / 2, _point.Y);

          _point += new Size(0, CWidgetScale.getScale(20));
          _graphics.DrawLine(new Pen(Color.FromArgb(224, 223, 222), 1), _point, new Point(this.Width-m_padding.Right,_point.Y));
          _point += new Size(0, CWidgetScale.getScale(5));
        }
        // Resizes the control to fit what was drawn. For example, three rows end at 5 + 3×30,
        // giving a Height of 96 when getScale leaves values unchanged.
        Height = _point.Y + CWidgetScale.getScale(1);

      }

      pen1.Dispose();
    }

    public void setData(List<DtoGroupLineLog> data)
    {
      this.data.Clear();
      // Copies the caller's entries into the control's own list, so clearing or changing the
      // passed list afterwards does not change the rows drawn.
      this.data.AddRange(data);
      // An estimate until the next paint: three rows give 3×30 + 10 = 100 before scaling.
      Height = this.data.Count * CWidgetScale.getScale(30) + CWidgetScale.getScale(10);
    }

  }
}
