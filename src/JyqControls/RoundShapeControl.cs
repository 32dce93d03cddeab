/*
 * Owner-drawn WinForms controls and three small settings popups built from them. CLabel is the
 * workhorse: its setters change colours, font and flags, then repaint through OnPaint, which
 * layers a CDraw background, an image scaled by CWidgetScale, centred text and an optional
 * drop-down arrow. The popups (feedback, result message, custom sound) create their child controls
 * in the constructor, clip themselves with CDraw.GetFilletRect, and hide themselves rather than
 * close. CSettingSuggest posts feedback through CHttp and reports the outcome in a
 * CSettingComplete. CSettingMusic copies a chosen audio file into the data folder and passes the
 * copy to the settings form.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;
using jallaza.project.jyq.Resources;

namespace jallaza.project.jyq.JyqControls
{
	/// <summary>
	/// Transparent panel whose only drawing is a vertical axis line.
	/// </summary>
	class CTimeAxisLine : Panel
	{
		public CTimeAxisLine()
		{
			BackColor = Color.Transparent;
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Color c = Color.FromArgb(161, 161, 161);
			Graphics g = e.Graphics;
			Pen pen = new Pen(c, 2);
			// Fixed x of 20 with a 2-pixel pen; the line spans the full current height, and a
			// resize repaints it.
			g.DrawLine(pen, new Point(20, 0), new Point(20, Height));
		}
	}
	class CTimeAxisPanel : Panel
	{
		public CTimeAxisPanel(){
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
		}
	}
	/// <summary>
	/// Clickable owner-drawn label that also serves as a button: it implements IButtonControl so it
	/// can stand where a button is expected, and its look is switched by the set* methods.
	/// </summary>
	class CLabel : UserControl, IButtonControl
	{
		public int radiusEdge = 10;//圆角矩形边角半径
		public bool bHaveBorder = false;
		public bool bVertical = false;

		/// <summary>
		/// Set by the first hover and cleared on leave, so each transition repaints once instead of
		/// on every mouse event.
		/// </summary>
		private bool m_mouseHover = false;
		private Image m_imgHove = null;
		private bool m_bList = false;

		/// <summary>
		/// Selection marker: -1 after setUnSelected (and initially), -2 after setSelected;
		/// isSelected only tests for -2.
		/// </summary>
		private int m_nType = -1;
		/// <summary>
		/// When true, OnPaint skips the background and border and draws only the image and text.
		/// </summary>
		private bool m_showBgOnly = false;
		/// <summary>
		/// Returned through IButtonControl.DialogResult; starts as Cancel until a caller sets it.
		/// </summary>
		private DialogResult m_DialogResult = DialogResult.Cancel;

		public static Color s_colorSel = Color.FromArgb(255, 173, 59);
		public static Color s_colorSel1 = Color.FromArgb(47, 204, 135);
		public static Color s_colorSel0 = Color.FromArgb(231, 72, 86);

		public CLabel()
		{
			Size = new Size(23, 23);
			// All painting goes through OnPaint with double buffering, and ResizeRedraw repaints
			// the whole control on any size change.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
				| ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			Cursor = Cursors.Hand;
		}
		[Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override string Text
		{
			get { return base.Text; }
			set // 当窗口标题发生变化时，让窗口重绘
			{
				base.Text = value;
				Invalidate();
			}
		}
		/// <summary>
		/// Outside readers always get Color.Empty; the colour actually set is kept in
		/// base.BackColor, which OnPaint uses for the background fill.
		/// </summary>
		public override Color BackColor
		{
			get { return Color.Empty; }
			set { base.BackColor = value; }
		}
		/// <summary>
		/// Same pattern as BackColor: the getter hides the image, and OnPaint reads
		/// base.BackgroundImage directly.
		/// </summary>
		public override Image BackgroundImage
		{
			get { return null; }
			set { base.BackgroundImage = value; }
		}
		public void setList(bool bList = true)
		{
			m_bList = bList;
		}
		/// <summary>
		/// Repaints only when the hover state actually flips.
		/// </summary>
		protected override void OnMouseHover(EventArgs e)
		{
			if (!m_mouseHover)
			{
				m_mouseHover = true;
				Invalidate();
			}
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			if (m_mouseHover)
			{
				m_mouseHover = false;
				Invalidate();
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.HighQuality;
			g.PixelOffsetMode = PixelOffsetMode.HighQuality;
			// Background and optional SlateGray border are drawn with radiusEdge corners over the
			// whole client rectangle.
			if (!m_showBgOnly)
			{
				//背景
				Rectangle rect = new Rectangle(0, 0, Width, Height);
				CDraw.fillRRect(rect, e.Graphics, radiusEdge, base.BackColor, 0);
				if (bHaveBorder) CDraw.drawRRect(rect, e.Graphics, radiusEdge, Color.SlateGray, 0);
			}
			//图片
			if (base.BackgroundImage != null)
			{
				Image img = base.BackgroundImage;
				if (m_mouseHover && m_imgHove != null)
				{
					img = m_imgHove;
				}
				// The image is drawn at its CWidgetScale size and centred; for a 100x30 control
				// and a scaled 20x20 image it lands at (40, 5). In vertical mode it is pinned to
				// the top instead.
				Size imgSize = CWidgetScale.getScaleSize(img.Size);
				Point imgPoint = new Point((Width - imgSize.Width) / 2, (Height - imgSize.Height) / 2);
				if (bVertical)
					imgPoint = new Point((Width - imgSize.Width) / 2, 0);
				g.DrawImage(img, new Rectangle(imgPoint, imgSize));
			}
			//标题
			Brush fontBrush = new SolidBrush(ForeColor);
			SizeF strSize = g.MeasureString(Text, Font);
			// Text is centred from MeasureString, then nudged down by a scaled 3 pixels: a 100x30
			// control with 60x14 text gives (20, 8) before the nudge.
			int strX = (int)(Size.Width - strSize.Width) / 2;
			int strY = (int)(Size.Height - strSize.Height) / 2;
			Point strPoint = new Point(strX, strY + CWidgetScale.getScale(3));
			// Vertical mode places the text below the image at its height plus 5, scaled, so a
			// background image must be set for this mode.
			if (bVertical)
				strPoint = new Point(strX, CWidgetScale.getScale(base.BackgroundImage.Height + 5));
			g.DrawString(Text, Font, fontBrush, strPoint);
			//list select
			if (m_bList)
			{
				// Small down-pointing triangle 20 pixels from the right edge: with Width 100 and
				// Height 30 the corners are (80, 11), (92, 11) and (86, 19).
				int drawX = Width - 20;
				int drawY = (Height - 8) / 2;
				g.FillPolygon(new SolidBrush(ForeColor), new Point[] {
					new Point(drawX, drawY),
					new Point(drawX + 12, drawY),
					new Point(drawX + 6, drawY + 8)
				});
			}
		}
		/// <summary>
		/// Resets to the unselected look: black text, transparent background, bordered, 12-pixel
		/// Arial, and marks m_nType as unselected.
		/// </summary>
		public void setUnSelected()
		{
			ForeColor = Color.Black;
			BackColor = Color.Transparent;
			Font = new Font("Arial", 12, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
			bHaveBorder = true;
			Invalidate();
			m_nType = -1;
		}
		/// <summary>
		/// Type 1 picks s_colorSel1; any other value falls back to s_colorSel0. The font size is in
		/// pixels, and the border is dropped.
		/// </summary>
		public void setSelected(int type = 0, int fontSize = 12)
		{
			ForeColor = Color.White;
			Color color = s_colorSel0;
			switch (type)
			{
				case 1:
					color = s_colorSel1;
					break;
				default:
					break;
			}
			BackColor = color;
			Font = new Font("Arial", fontSize, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
			bHaveBorder = false;
			Invalidate();
			m_nType = -2;
		}
		public void setVertical()
		{
			bVertical = true;
			bHaveBorder = false;
			// Expects BackgroundImage to be set already; the height stacks the image, one line of
			// text and 20 pixels, for example 32 + 16 + 20 = 68.
			Height = (int)(base.BackgroundImage.Height + Font.GetHeight() + 20);
			Invalidate();
		}
		public bool isSelected()
		{
			return m_nType == -2;
		}
		/// <summary>
		/// Types 0 to 2 choose the text colour; any other value keeps the current colour but still
		/// resets the font and border.
		/// </summary>
		public void setUrl(int nType)
		{
			switch (nType)
			{
				case 0: // url
					ForeColor = Color.FromArgb(43, 120, 228);
					break;
				case 1: //install
					ForeColor = s_colorSel;
					break;
				case 2: //使用中
					ForeColor = Color.Black;
					break;
				default:
					break;
			}
			Font = new Font("Arial", 12, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
			bHaveBorder = false;
			Invalidate();
		}
		public void setWhiteBlack()
		{
			ForeColor = Color.Black;
			bHaveBorder = false;
			BackgroundImage = Properties.Resources.button_bgSel;
		}
		/// <summary>
		/// Only colours and cursor change; type 1 keeps the hand cursor, while every other value
		/// switches to the arrow.
		/// </summary>
		public void setDisable(int type = 0)
		{
			if (type == 1)
			{
				ForeColor = Color.White;
				BackColor = Color.FromArgb(166, 166, 166);
				Cursor = Cursors.Hand;
			}
			else
			{
				BackColor = Color.FromArgb(217, 217, 217);
				ForeColor = Color.FromArgb(153, 153, 153);
				Cursor = Cursors.Arrow;
			}
			bHaveBorder = false;
		}
		/// <summary>
		/// One-way switch: no method in this class turns the background back on.
		/// </summary>
		public void setShowBgImgOnly()
		{
			m_showBgOnly = true;
		}

		#region IButtonControl 成员

		public DialogResult DialogResult
		{
			get { return this.m_DialogResult; }
			set { this.m_DialogResult = value; }
		}
		public void NotifyDefault(bool value)
		{
		}
		/// <summary>
		/// Raises Click with null event arguments, so Click handlers must not rely on the
		/// EventArgs.
		/// </summary>
		public void PerformClick()
		{
			this.OnClick(null);
		}

		#endregion
	}
	/// <summary>
	/// Rounded colour swatch whose selected state draws a dim overlay and a check image.
	/// </summary>
	class CRButtonSolidColor : UserControl
	{
		private bool m_sel = false;
		public CRButtonSolidColor() 
		{
		}
		public void setSelected(bool sel)
		{
			// Repaints only when the selection really changes.
			bool chg = m_sel != sel;
			m_sel = sel;
			if (chg)
				this.Invalidate();
		}

		public override Color BackColor
		{
			get { return Color.Empty; }
			set { base.BackColor = value; }
		}
		public Color getBackColor()
		{
			return base.BackColor;
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			//背景
			Rectangle rect = new Rectangle(0, 0, Width, Height);
			CDraw.fillRRect(rect, e.Graphics, 15, base.BackColor, 0);
			if (m_sel)
			{
				// A 20-alpha dark fill darkens the swatch, then skin_selected is centred at its
				// unscaled size.
				CDraw.fillRRect(rect, e.Graphics, 15, Color.FromArgb(20, 20, 20, 20), 0);
				g.DrawImage(Resource1.skin_selected, new Point((Width - Resource1.skin_selected.Width) / 2,
					(Height - Resource1.skin_selected.Height) / 2));
			}
			// The hand cursor is reassigned on every paint rather than once in the constructor.
			Cursor = Cursors.Hand;
		}
	}
	/// <summary>
	/// Skin preview tile: a centred, scaled background image, a white frame and the same selection
	/// image as the swatch.
	/// </summary>
	class CRButtonSkin : UserControl
	{
		private bool m_sel = false;
		public CRButtonSkin() 
		{
		}

		public override Color BackColor
		{
			get { return Color.Empty; }
			set { base.BackColor = value; }
		}
		public Color getBackColor()
		{
			return base.BackColor;
		}
		public override Image BackgroundImage
		{
			get { return null; }
			set { base.BackgroundImage = value; }
		}
		public void setSelected(bool sel)
		{
			bool chg = m_sel != sel;
			m_sel = sel;
			if (chg)
				this.Invalidate();
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Rectangle rect = new Rectangle(0, 0, Width, Height);
			//背景
			Size size = CWidgetScale.getScaleSize(base.BackgroundImage.Size);
			g.DrawImage(base.BackgroundImage, new Rectangle((Width - size.Width) / 2, (Height - size.Height) / 2,
				size.Width, size.Height));
			// Width and height are reduced by 1 because DrawRectangle draws its right and bottom
			// edges on x+width and y+height, which would fall outside the client area.
			g.DrawRectangle(new Pen(Color.White), new Rectangle(rect.Location, new Size(rect.Width - 1, rect.Height - 1)));
			if (m_sel)
			{
				size = CWidgetScale.getScaleSize(Resource1.skin_selected.Size);
				g.DrawImage(Resource1.skin_selected, new Rectangle((Width - size.Width) / 2,
					(Height - size.Height) / 2, size.Width, size.Height));
			}
		}
	}
    /// <summary>
    /// Flat, borderless button that paints a rounded fill and fixed purple caption over the
    /// standard rendering.
    /// </summary>
    class CRButton : Button
    {
        public CRButton()
        {
            Size = new Size(23, 23);
            this.FlatAppearance.BorderSize = 0;
            this.FlatStyle = FlatStyle.Flat;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // The base button paints first, and everything after this call draws on top of it.
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle rect = new Rectangle(0, 0, Width, Height);
            CDraw.fillRRect(rect, e.Graphics, 10, BackColor, 0);
            Font font = new Font("Arial", 10, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
            Brush brush = new SolidBrush(Color.Purple);
            g.DrawString("敬业签", font, brush, 4, 5);
        }
    }
	/// <summary>
	/// Transparent button that shows only its background image, scaled and centred.
	/// </summary>
	class CButtonTrans : Button
	{
		public CButtonTrans(){
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = System.Drawing.Color.Transparent;
		}
		public override Image BackgroundImage
		{
			get { return null; }
			set { base.BackgroundImage = value; }
		}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// The standard button drawing runs first; the scaled image is drawn over it from
			// base.BackgroundImage, which must be set.
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.HighSpeed;
			// 缩放部分
			Size size = CWidgetScale.getScaleSize(base.BackgroundImage.Size);
			//背景
			g.DrawImage(base.BackgroundImage, new Rectangle((Width - size.Width) / 2, (Height - size.Height) / 2,
				size.Width, size.Height));
		}
	}
    /// <summary>
    /// Feedback popup: a title, a multi-line suggestion box, an email box and submit/close labels,
    /// fixed at 271x244.
    /// </summary>
    public class CSettingSuggest : UserControl
    {
		/// <summary>
		/// Kept so the submit handler and clear() can read and reset the two inputs.
		/// </summary>
		private CInputMulti inputSuggest = null;
		private CInput inputEmail = null;

		private Color colorTitleBack;
		public CSettingSuggest()
		{
			// title
			Label label = new Label();
			colorTitleBack = Color.FromArgb(218, 218, 218);
			label.BackColor = colorTitleBack;
			label.Font = new Font("黑体", 19, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
			label.Location = new Point(0, 10);
			label.TextAlign = ContentAlignment.MiddleCenter;
			label.Size = new Size(250, 20);
			label.Text = "意见反馈";
			label.ForeColor = Color.Black;
			this.Controls.Add(label);
			// 建议
			CInputMulti input = new CInputMulti();
			input.Multiline = true;
			input.Location = new Point(20, 50);
			input.Size = new Size(230, 90);
			input.setTip("非常期待您的宝贵建议和意见");
			input.ForeColor = ColorTranslator.FromHtml("#ababab");
			input.Font = new Font("方正细黑", 15, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
			this.Controls.Add(input);
			// The bottom-line style is applied after the control has been added to the panel.
			input.setStyle(CInputMulti.EN_TypeStyle.bottomLine);
			inputSuggest = input;
			// 回函邮箱[文本]
			label = new Label();
			label.Location = new Point(20, 160);
			label.Size = new Size(70, 30);
			label.Text = "回函邮箱：";
			this.Controls.Add(label);
			// 回函邮箱[编辑]
			CInput inputbox = new CInput();
			inputbox.Multiline = true;
			inputbox.Location = new Point(90, 145);
			inputbox.Size = new Size(170, 30);
			inputbox.setNoEdge(true);
			// The email box gets the title-band colour as its background, with no edge.
			inputbox.setBg(colorTitleBack);
			this.Controls.Add(inputbox);
			inputEmail = inputbox;

			// submit
			CLabel buttonSubmit = new CLabel();
			buttonSubmit.Location = new Point(150, 190);
			buttonSubmit.Size = new Size(100, 30);
			buttonSubmit.Text = "提交反馈";
			buttonSubmit.BackColor = CStaticData.formMsgBackColor;
			this.Controls.Add(buttonSubmit);
			// Submit validates and posts; close only hides the panel.
			buttonSubmit.Click += buttonSubmit_Click;
			// close
			buttonSubmit = new CLabel();
			buttonSubmit.Location = new Point(30, 190);
			buttonSubmit.Size = new Size(100, 30);
			buttonSubmit.Text = "关闭";
			buttonSubmit.BackColor = CStaticData.formMsgBackColor;
			this.Controls.Add(buttonSubmit);
			buttonSubmit.Click += buttonClose_Click;

			this.Size = new Size(271, 244);
			Rectangle rect = new Rectangle(0, 0, Width, Height);
			// The window region is clipped to the same 10-pixel fillet path that OnPaint fills, so
			// the corners outside it are not shown.
			Region = new Region(CDraw.GetFilletRect(rect, 10, 10, 10, 10));
		}
		/// <summary>
		/// Builds one result popup for every outcome: empty email, bad format, server error or
		/// success. The panel hides itself only on success.
		/// </summary>
		void buttonSubmit_Click(object sender, EventArgs arg){
			bool bOK = false;
			CSettingComplete complete = new CSettingComplete();
			// Allows leading and trailing whitespace around the address, and a final domain part
			// of 2 to 5 word characters.
			Regex reg = new Regex(@"^\s*([A-Za-z0-9_-]+(\.\w+)*@(\w+\.)+\w{2,5})\s*$");
			if (!String.IsNullOrEmpty(inputEmail.Text)) {
				if (reg.IsMatch(inputEmail.Text))
				{
					// The email is sent as typed, whitespace included; the suggestion text itself
					// is not checked and may be empty.
					string strjson = CSerialize.jsonObjToString(new { content = inputSuggest.Text, email = inputEmail.Text });
					List<string> listRet = CHttp.HttpPostToServer("/user/feedback", strjson, 0);
					// Only code 200 counts as success, which leaves CSettingComplete's default
					// thank-you text; any other code shows the server's msg.
					CRetData<CRetResult> retData = CRetData<CRetResult>.getData(listRet);
					if (retData.code == 200){
						bOK = true;
					}else{
						complete.setMsg(retData.msg);
					}
				}
				else
				{
					complete.setMsg("邮箱格式不正确！");
				}
			}
			else {
				complete.setMsg("邮箱不能为空！");
			}
			// The tip is shown on the parent in every case, including validation failures.
			ctlCommFun.showTips(this.Parent, complete, 1);
			if(bOK)this.Hide();
		}
		/// <summary>
		/// Empties both inputs so the panel can be reused for a new submission.
		/// </summary>
		public void clear()
		{
			inputSuggest.Text = string.Empty;
			inputEmail.Text = string.Empty;
		}
		void buttonClose_Click(object sender, EventArgs arg){
			this.Hide();
		}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
			//背景
			Rectangle rect = new Rectangle(0, 0, Width, Height);
			// White rounded body, then a 40-pixel title band, an edge and a shadow strip under the
			// title, painted in that order.
			g.FillPath(new SolidBrush(Color.White), CDraw.GetFilletRect(rect, 10, 10, 10, 10));
			//标题
			rect = new Rectangle(0, 0, Width, 40);
			// The title band passes zero for two of the four radii, unlike the body and edge
			// paths.
			g.FillPath(new SolidBrush(colorTitleBack), CDraw.GetFilletRect(rect, 10, 10, 0, 0));
			//边缘
			rect = new Rectangle(0, 0, Width - 2, Height - 2);
			// The rectangle shrinks by 2 so the 2-pixel pen stays inside the clipped region.
			g.DrawPath(new Pen(colorTitleBack, 2f), CDraw.GetFilletRect(rect, 10, 10, 10, 10));
			//阴影
			Color shadowColor = CStaticData.shadow_colorGray;
			LinearGradientBrush lgBrush = new LinearGradientBrush(new Point(0, 0), new Point(Width, 0), shadowColor, BackColor);
			// A 6-pixel band directly under the 40-pixel title.
			Point[] points = { new Point(0, 40), new Point(Width, 40), new Point(Width, 46), new Point(0, 46) };
			lgBrush.Dispose();
			// Vertical gradient from y 40 to 47, slightly taller than the band so the band ends
			// before the last colour.
			lgBrush = new LinearGradientBrush(new Point(0, 40), new Point(0, 47), shadowColor, BackColor);
			ColorBlend clrBlend = new ColorBlend();
			clrBlend.Positions = new float[] { 0, 0.3f, 1 };
			// The shadow colour at the top, black at half its alpha at 30 percent (alpha 80 gives
			// 40), and fading to BackColor at the bottom.
			clrBlend.Colors = new Color[] { shadowColor, Color.FromArgb(shadowColor.A / 2, 0, 0, 0), BackColor };
			lgBrush.InterpolationColors = clrBlend;
			g.FillPolygon(lgBrush, points);
			lgBrush.Dispose();

		}
    }
	/// <summary>
	/// Small rounded message popup with a thank-you image and one line of text.
	/// </summary>
	public class CSettingComplete : UserControl
    {
		Label m_label;
		public CSettingComplete(){
			this.Font = new Font("方正细黑", 15, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
			Label label = new Label();
			label.Location = new Point(10, 20);
			label.Size = new Size(185, 30);
			label.Image = Resource1.setting_thank;
			label.ImageAlign = ContentAlignment.MiddleCenter;
			this.Controls.Add(label);
			label = new Label();
			label.Location = new Point(10, 60);
			label.Size = new Size(185, 25);
			// Default success text; setMsg replaces it for error outcomes.
			label.Text = "提交完成， 感谢您的反馈！";
			label.TextAlign = ContentAlignment.MiddleCenter;
			this.Controls.Add(label);
			m_label = label;
			
			this.Size = new Size(205, 102);
			Rectangle rect = new Rectangle(0, 0, Width, Height);
			Region = new Region(CDraw.GetFilletRect(rect, 10, 10, 10, 10));
		}
		public void setMsg(string msg)
		{
			m_label.Text = msg;
		}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			Rectangle rect = new Rectangle(0, 0, Width, Height);
			g.FillPath(new SolidBrush(CStaticData.formMsgBackColor), CDraw.GetFilletRect(rect, 10, 10, 10, 10));
			// The inner border is inset 5 pixels on each side inside the filled background.
			rect = new Rectangle(5, 5, Width - 10, Height - 10);
			g.DrawPath(new Pen(CStaticData.formMsgEdgeInner, 2f), CDraw.GetFilletRect(rect, 10, 10, 10, 10));
		}
	}
	/// <summary>
	/// Popup for choosing a custom sound file, copying it into the app's data folder and handing it
	/// to the settings form.
	/// </summary>
	public class CSettingMusic : UserControl {
		private Label m_labelFile;
		/// <summary>
		/// Empty until a file is chosen or set; submit treats empty as having nothing to do.
		/// </summary>
		private String m_strFileName = string.Empty;
		public CSettingMusic(){
			this.ForeColor = Color.FromArgb(102, 99, 89);
			this.ForeColor = Color.FromArgb(61, 60, 60);
			Label title = new Label();
			title.Location = new Point(15, 25);
			title.Size = new Size(280, 30);
			title.Font = new Font("Arial", 16, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
			title.Text = "此设置仅在本机有效";
			this.Controls.Add(title);
			CLabel buttonSel = new CLabel();
			buttonSel.Location = new Point(30, 70);
			buttonSel.Size = new Size(65, 25);
			buttonSel.Text = "选择文件";
			buttonSel.BackColor = CStaticData.formMsgEdgeInner;
			this.Controls.Add(buttonSel);
			buttonSel.Click += buttonSel_Click;
			title = new Label();
			title.Location = new Point(120, 40);
			title.Size = new Size(150, 90);
			title.TextAlign = ContentAlignment.MiddleLeft;
			title.Text = "未选择任何文件";
			this.Controls.Add(title);
			m_labelFile = title;
			title = new Label();
			title.Location = new Point(30, 110);
			title.Size = new Size(260, 30);
			title.ForeColor = Color.FromArgb(153, 150, 141);
			title.Font = new Font("Arial", 12, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel);
			title.Text = "仅支持mp3 mid wma flac mod mav rm格式";
			this.Controls.Add(title);
			
			CLabel buttonSubmit = new CLabel();
			buttonSubmit.Location = new Point(50, 155);
			buttonSubmit.Size = new Size(70, 30);
			buttonSubmit.Text = "确定";
			buttonSubmit.BackColor = CStaticData.formMsgEdgeInner;
			this.Controls.Add(buttonSubmit);
			buttonSubmit.Click += buttonSubmit_Click;
			buttonSubmit = new CLabel();
			buttonSubmit.Location = new Point(150, 155);
			buttonSubmit.Size = new Size(70, 30);
			buttonSubmit.Text = "取消";
			buttonSubmit.BackColor = CStaticData.formMsgEdgeInner;
			this.Controls.Add(buttonSubmit);
			buttonSubmit.Click += buttonCancel_Click;

			this.Size = new Size(269, 211);
			Rectangle rect = new Rectangle(0, 0, Width, Height);
			Region = new Region(CDraw.GetFilletRect(rect, 10, 10, 10, 10));
		}
		void buttonSel_Click(object sender, EventArgs arg){
			OpenFileDialog dialog = new OpenFileDialog();
			// The filter lists the same extensions as the hint label, and the dialog accepts only
			// existing files.
			dialog.Filter = "音频文件|*.mp3;*.mid;*.wma;*.flac;*.mod;*.mav;*.rm";
			dialog.ValidateNames = true;
			dialog.CheckPathExists = true;
			dialog.CheckFileExists = true;
			// Cancelling the dialog leaves the previous selection untouched.
			if (dialog.ShowDialog() == DialogResult.OK){
				setFileName(dialog.FileName);
			}
		}
		void buttonSubmit_Click(object sender, EventArgs arg){
			// With no file chosen, submit just hides the panel.
			if (string.IsNullOrEmpty(m_strFileName)) {
				this.Hide();
				return;
			}
			System.IO.FileInfo file = new System.IO.FileInfo(m_strFileName);
			string filename = file.Name;
			// The target is data/sound/custom under CSerialize.PathFiles, created on first use;
			// the copy keeps the source file name, for example b.mp3 becomes custom/b.mp3.
			String destName = CSerialize.PathFiles + @"data/sound/custom";
			if (!System.IO.Directory.Exists(destName)) System.IO.Directory.CreateDirectory(destName);
			destName += @"/" + filename;
			// If the chosen file is already the copy in that folder, copying and re-selecting are
			// skipped. The two paths are compared in their full form.
			if (file.FullName != new System.IO.FileInfo(destName).FullName) {
				// Overwrite is on, so a file with the same name from another folder replaces the
				// earlier copy.
				System.IO.File.Copy(m_strFileName, destName, true);
				FormFactory.s_FormSetting.setMusicFileSel(destName);
			}
			this.Hide();
		}
		void buttonCancel_Click(object sender, EventArgs arg){
			this.Hide();
		}
		/// <summary>
		/// The field is always updated, but the label changes only for a non-empty name, so
		/// clearing leaves the old path shown.
		/// </summary>
		public void setFileName(string fileName){
			m_strFileName = fileName;
			if (!string.IsNullOrEmpty(m_strFileName)){
				m_labelFile.Text = m_strFileName;
			}
		}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			Rectangle rect = new Rectangle(0, 0, Width, Height);
			g.FillPath(new SolidBrush(CStaticData.formMsgBackColor), CDraw.GetFilletRect(rect, 10, 10, 10, 10));
			// The inset here is 12 in total against 10 in CSettingComplete, so this border sits 7
			// pixels from the right and bottom edges.
			rect = new Rectangle(5, 5, Width - 12, Height - 12);
			g.DrawPath(new Pen(CStaticData.formMsgEdgeInner, 2f), CDraw.GetFilletRect(rect, 10, 10, 10, 10));
		}
	}
}
