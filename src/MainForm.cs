/*
 * A borderless window that lives in the tray and hosts three panels: a tag strip on the left, a
 * toolbar on top and the main editor in the centre. Toolbar mouse handlers drag the window, and
 * editor mouse handlers resize it from the bottom and right edges, with layout updates throttled
 * by a 100 ms timer. One shared timer (timeAnimation) runs one of three callbacks at a time. At
 * 300 ms it polls the mouse to decide whether the side bars collapse or the window slides off a
 * screen edge. At 15 ms it runs either that slide or the bar animation. Keyboard shortcuts go
 * through ProcessCmdKey and a global hotkey through WndProc. Private window messages posted from
 * other threads reach processMsg by way of DefWndProc and refresh the editor, the toolbar and the
 * group views. OnLoad builds the starting model and settings before it shows the login form.
 */
using jallaza.project.jyq.JyqControls.group;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Models.Group;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq
{
    /// <summary>
    /// 程序主窗体
    /// </summary>
    public class MainForm : Form, IChangeSkin
    {
        #region 变量

        /// <summary>
        /// OnLoad assigns this as the UI thread's name.
        /// </summary>
        public static string s_mainThreadName = "jallaza_jyq_thread_main";
        public static int s_threadId = -1;

        /// <summary>
        /// Used both as the toolbar height and as the y offset of the centre and left panels.
        /// scaleOnce multiplies it in place, so it is meant to be scaled once per process; a second
        /// call would scale it again.
        /// </summary>
        public static int toolsHeight = 35; //菜单高度
        /// <summary>
        /// Width of the left tag strip, and also the x offset of the top and centre panels;
        /// scaleOnce rescales it the same way as toolsHeight.
        /// </summary>
        public static int tagsWidth = 35; //标签栏宽度

        public Panel panelCenterScroll;

        /// <summary>
        /// Restarted on each use by initMouseDownTimer; when it ticks after 300 ms it turns on move
        /// mode if the left button is still held.
        /// </summary>
        private Timer m_mouseDownTimer;
        /// <summary>
        /// True while a toolbar drag is moving the window. edgeCallBack and animationHide read it
        /// so the side bars do not collapse in the middle of a drag.
        /// </summary>
        private bool m_bMoving;
        /// <summary>
        /// Offset from the window's top-left corner to the cursor at the moment of the press;
        /// subtracting it from the cursor keeps the grabbed point under the mouse.
        /// </summary>
        private Point mouseOff;
        /// <summary>
        /// Screen position of the press, used for the 3-pixel threshold that tells a drag from a
        /// click.
        /// </summary>
        private Point mouseDownPos;
        /// <summary>
        /// True when the last toolbar press landed outside the three-pixel top resize strip,
        /// meaning it may become a move rather than a resize.
        /// </summary>
        private bool topMouseDownInMoveRect;
        /// <summary>
        /// Set on a left press in the toolbar's move area and cleared in panelTop_MouseUp.
        /// </summary>
        private bool leftFlag;
        private DateTime dtTopMouseDown;
        /// <summary>
        /// True during a resize drag. It is set on a press while a resize cursor is showing and
        /// cleared in panelCenter_MouseUp.
        /// </summary>
        public bool dragSize;
        /// <summary>
        /// Set once a press has actually moved the window; canClick returns false while it is set,
        /// so a drag does not also count as a click.
        /// </summary>
        private bool m_bIsMove;
        private Timer m_timerResize;
        private Timer timeAnimation;
        /// <summary>
        /// Edge state of the window: 0 on screen or sliding back in, 1 hidden above the top edge, 2
        /// hidden past the left edge, 3 hidden past the right edge.
        /// </summary>
        private int m_animOutInScreenType;
        /// <summary>
        /// Combined monitor bounds from getScreenRect, refreshed on every ordinary timer tick and
        /// read by the slide animation.
        /// </summary>
        private Rectangle m_rectScreen;

        /// <summary>
        /// Position of the centre panel in client coordinates, that is (tagsWidth, toolsHeight). It
        /// serves as the full travel of the bar animations and as the amount added to the panel
        /// size to get the form size.
        /// </summary>
        private Point pointCenter = new Point(0, 0);

        /// <summary>
        /// Time of the last bare Ctrl press seen by ProcessCmdKey.
        /// </summary>
        public DateTime m_dtLastControlCmd = DateTime.MinValue;
        #endregion 变量

        #region Win32

        /// <summary>
        /// Standard Win32 values: WM_HOTKEY is the message sent for a registered hotkey, the two
        /// HWND values select topmost or non-topmost z-order, and the SWP flags tell SetWindowPos
        /// to keep the current size and position.
        /// </summary>
        private const int WM_HOTKEY = 0x0312;
        private const int HWND_TOPMOST = -1;
        private const int HWND_NOTOPMOST = -2;
        private const int SWP_NOSIZE = 0x0001;
        private const int SWP_NOMOVE = 0x0002;

        /// <summary>
        /// Used only by setTopWin, which changes z-order and nothing else.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowPos", CharSet = CharSet.Auto)]
        private static extern int SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y, int Width, int Height, int flags);

        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow", CharSet = CharSet.Auto)]
        private static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// A registered hotkey arrives in WndProc as WM_HOTKEY, with WParam holding the id it was
        /// registered under.
        /// </summary>
        [DllImport("user32", EntryPoint = "RegisterHotKey")]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, uint control, Keys vk);

        /// <summary>
        /// Activates the window and brings it forward; used when restoring from the tray and when
        /// sliding back onto the screen.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SwitchToThisWindow")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        [DllImport("user32.dll", EntryPoint = "MoveWindow")]
        public static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

        #endregion Win32

        #region 初始化 释放

        /// <summary>
        /// The order matters here: the designer layout is built first, then it is overwritten with
        /// the static toolbar and strip sizes, and only then is pointCenter captured from the
        /// adjusted centre panel.
        /// </summary>
        public MainForm()
        {
            // User painting with double buffering and transparent back-colour support, to cut
            // flicker while panels move during the edge animations.
            SetStyle(
                ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.SupportsTransparentBackColor |
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer, true);

            InitializeComponent();

            //初始化位置大小
            AutoSize = false;
            // The designer uses 32 and 42 pixels. These lines replace them with toolsHeight and
            // tagsWidth so that the left strip, the top bar and the centre panel tile exactly.
            panelTop.Height = toolsHeight;
            toolsCtr.Height = toolsHeight;

            panelCenter.Location = new Point(panelCenter.Location.X, toolsHeight);
            panelleft.Location = new Point(panelleft.Location.X, toolsHeight);

            panelleft.Width = tagsWidth;
            panelTop.Location = new Point(tagsWidth, panelTop.Location.Y);

            panelCenter.Location = new Point(tagsWidth, panelCenter.Location.Y);

            // Subtracting a zero size leaves the point unchanged, so before scaling pointCenter is
            // (35, 35).
            pointCenter = Point.Subtract(panelCenter.Location, new Size(0, 0));

            // With no taskbar button, the window is reached through the tray icon and the hotkeys.
            this.ShowInTaskbar = false;

            MainForm.RegisterHotKey(this.Handle, 0x00E1, 0x0001, Keys.X);
            panelCenter.AutoScroll = false;

            // Deactivate decides whether the window may slide off a screen edge once focus is
            // gone.
            Deactivate += new EventHandler(ctr_Deactivate);

            // Starts the 300 ms ordinary polling right away, before the form is even shown.
            initAnimationTimer();

            // The centre panel and the editor take the form height left below the toolbar.
            mainEditor.Height = panelCenter.Height = this.Height - panelCenter.Location.Y;

            // Lets the toolbar refresh its item background images once the sizes above are set.
            toolsCtr.resetItemBgImg();

            // This sets the base colour directly and bypasses the BackColor override. Making it
            // the TransparencyKey means any part of the form not covered by a panel becomes
            // see-through, including the area a bar leaves behind when it slides away. The
            // Ctrl+Alt+Q hotkey registered next uses id 100, the id WndProc tests for.
            base.BackColor = Color.Yellow;
            this.TransparencyKey = BackColor;

            //CTRL + ALT + Q
            Tools.HotKey.RegisterHotKey(this.Handle, 100, Tools.HotKey.KeyModifiers.Alt | Tools.HotKey.KeyModifiers.Ctrl, Keys.Q);

            // Sets the tray tooltip from the current login state.
            setNotifyIconText();
        }

        /// <summary>
        /// Multiplies the static sizes and pointCenter by the factor CWidgetScale applies, then
        /// lets the tag and line controls scale their own values. OnLoad calls it right after
        /// CWidgetScale.scaleWidget.
        /// </summary>
        public void scaleOnce()
        {
            toolsHeight = CWidgetScale.getScale(toolsHeight);
            tagsWidth = CWidgetScale.getScale(tagsWidth);
            pointCenter = CWidgetScale.getScale(pointCenter);

            TagsControl.scaleOnce();
            EditorLineControl.scaleOnce();
        }

        /// <summary>
        /// Applies a solid-colour skin. The background images are cleared so the colours show, and
        /// the editor takes the title colour.
        /// </summary>
        public void setBColor(CSColorSkin cSColorSkin)
        {
            panelTop.BackColor = cSColorSkin.colorTitle;
            toolsCtr.m_toolsSubControl.BackColor = cSColorSkin.colorTitle;
            toolsCtr.logoControl.ForeColor = cSColorSkin.colorMenuBack;

            panelCenter.BackColor = cSColorSkin.colorWinBack;
            panelTop.BackgroundImage = panelCenter.BackgroundImage = toolsCtr.m_toolsSubControl.BackgroundImage = null;

            toolsCtr.Invalidate();
            mainEditor.altSkinColor(cSColorSkin.colorTitle);
        }

        /// <summary>
        /// The setter colours the three panels but leaves base.BackColor alone, so the
        /// transparency-key colour set in the constructor is kept; the getter still returns that
        /// base colour.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                panelTop.BackColor = value;
                toolsCtr.m_toolsSubControl.BackColor =  value;
                panelCenter.BackColor = value;

                panelCenter.BackgroundImage = panelTop.BackgroundImage = toolsCtr.m_toolsSubControl.BackgroundImage = null;

                toolsCtr.Invalidate();
            }
        }

        /// <summary>
        /// Passed to CImage.maskWhiteAndOffset for the centre panel's copy of the skin image; the
        /// top bar gets the image unchanged.
        /// </summary>
        const int backWhiteSubOffset = 225;
        
        //设置背景主题
        public override Image BackgroundImage
        {
            // Neither branch stores base.BackgroundImage, so the getter returns whatever the base
            // form already holds rather than the image assigned here.
            set
            {
                panelCenter.BackgroundImage = CImage.maskWhiteAndOffset(value, backWhiteSubOffset);
                panelTop.BackgroundImage = value;
                panelCenter.BackColor = panelTop.BackColor = Color.White;
            }
            get
            {
                return base.BackgroundImage;
            }
        }

        /// <summary>
        /// Applies an image skin. Unlike the BackgroundImage setter, the centre panel uses the
        /// image as it is and the top bar takes the skin's title colour.
        /// </summary>
        public void setBImg(CImgSkin cImgSkin)
        {
            panelCenter.BackgroundImage = cImgSkin.img;
            panelTop.BackColor = cImgSkin.colorTitle;
            toolsCtr.logoControl.ForeColor = cImgSkin.colorMenuBack;
            toolsCtr.m_toolsSubControl.BackColor = cImgSkin.colorTitle;
            
            mainEditor.altSkinColor(cImgSkin.colorTitle);
        }

        /// <summary>
        /// Only the z-order changes. Because SWP_NOSIZE and SWP_NOMOVE are passed, the zero
        /// position and size arguments are ignored.
        /// </summary>
        public void setTopWin(bool val)
        {
            int insertAfter = val ? HWND_TOPMOST : HWND_NOTOPMOST;
            SetWindowPos(this.Handle, insertAfter, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE);
        }

        /// <summary>
        /// 当值为false时尝试把窗口设置顶层，如果设置底层设置失败则静默
        /// </summary>
        public void setBottomWin(bool val, bool isFirst = false)
        {
            // While the window is kept topmost, the desktop-keep request is ignored.
            if(ModelData.setting.windowTop)
            {
                return;
            }
            IntPtr hform = this.Handle;

            IntPtr hDeskTop = CWin32.GetDesktopPtr();

            // Pinning: setting GWL_HWNDPARENT makes the window owned by the desktop window, and
            // SetWindowPos sends it to the bottom without activating it or sending
            // position-changing messages.
            if (val)
            {
                TopMost = false;

                CWin32.SetWindowLong(hform, CWin32.GWLParameter.GWL_HWNDPARENT, hDeskTop.ToInt32());

                CWin32.SetWindowPos(hform, CWin32.CStatus.HWND_BOTTOM, 0, 0, 0, 0,
                            CWin32.CStatus.SWP_NOSIZE | CWin32.CStatus.SWP_NOMOVE | CWin32.CStatus.SWP_NOACTIVATE | CWin32.CStatus.SWP_NOSENDCHANGING);
            }
            else
            {

                // On the first startup call an unpinned window is left as it is, so there is
                // nothing to undo.
                if (isFirst)
                {
                    return;
                }
                TopMost = false;

                // Unpinning clears the owner (0) and places the window in the normal, non-topmost
                // band, again without activating it.
                CWin32.SetWindowLong(hform, CWin32.GWLParameter.GWL_HWNDPARENT, 0);

                CWin32.SetWindowPos(hform, CWin32.CStatus.HWND_NOTOPMOST, 0, 0, 0, 0,
                            CWin32.CStatus.SWP_NOSIZE | CWin32.CStatus.SWP_NOMOVE | CWin32.CStatus.SWP_NOACTIVATE | CWin32.CStatus.SWP_NOSENDCHANGING);
            }
        }

        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value);
        }

        /// <summary>
        /// Uses the same restore path as the tray menu's open item.
        /// </summary>
        public void setWinGoTop()
        {
            this.ToolStripMenuItem_open_Click(null, null);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Shown is hooked here, so form_Shown runs only after this load sequence has finished.
            Shown += new EventHandler(form_Shown);

            //自动缩放控件大小
            CWidgetScale.scaleWidget(this);
            // Scaling runs after CWidgetScale.scaleWidget and before the toolbar's forced resize,
            // so the toolbar lays out with the scaled static sizes.
            scaleOnce();
            toolsCtr.forceResize();

            System.Threading.Thread.CurrentThread.Name =s_mainThreadName;

            #region 初始化控制数据
            // The block below runs in dependency order: model, settings, size, editor data, tags,
            // toolbar, window level, then login and background work.
            CInit.initPreDia();

            //初始化主数据初始化
            ModelData.modelMain = new ModelMain();
            // Creates one selected default tag with empty editor data, so that data[0] exists for
            // mainEditor.setData below.
            ModelData.modelMain.data.Add(new ModelTagAndData { tag = new ModelTag { text = "默认", select = true }, data = new DataMainEditor() });

            // The setting object is replaced with a new one holding fixed skin defaults;
            // setBackColor then applies them to this form.
            ModelData.setting = new CSetting();
            ModelData.setting.skinProperty = "red2";
            ModelData.setting.newSkinColor = "#e11a25";

            ModelData.appConf.bLogin = false;
            //主界面背景设置
            ModelData.setting.setBackColor(this);
            // appConf.sizeApp holds an unscaled size. setSize scales it and calls resize(false),
            // so restoring the size does not write it back to the configuration.
            setSize(ModelData.appConf.sizeApp);

            // Binds the editor to the default tag's data created above.
            mainEditor.setData(ModelData.modelMain.data[0].data);

            //app启动时设置编辑按钮组不可交互
            mainEditor.setAllSetEnable(false);
            // Fills the tag strip from the model just built.
            tagsControl.setData(ModelData.getTags());

            //toolsControl
            toolsCtr.init();
            // Window level is applied only for the options that are switched on.
            if (ModelData.setting.windowTop)
            {
                setTopWin(ModelData.setting.windowTop);
            }
            if (ModelData.setting.desktopKeep)
            {
                setBottomWin(ModelData.setting.desktopKeep);
            }

            //显示
            FormFactory.s_showLogin = true;
            // showForm fills s_FormLogin through the ref argument, and the next line starts
            // automatic sign-in on it.
            FormFactory.showForm(ref FormFactory.s_FormLogin);
            FormFactory.s_FormLogin.startAutoLanding();

            //自动加载线程
            CInit.autoLoadLocal();
            //跨线程数据交互处理
            CMEIntervalSave.start();

            #endregion
        }

        /// <summary>
        /// Gives focus to the login form. When bShowMaskTip is set, it first moves the window to
        /// the tip position and then opens the tip image as a modal dialog, hiding the login form
        /// while the dialog is up.
        /// </summary>
        private void form_Shown(Object sender, EventArgs e)
        {
            if(FormFactory.s_FormLogin!=null)
            {
                FormFactory.s_FormLogin.Focus();
            }

            if (ModelData.appConf.bShowMaskTip)
            {
                this.Location = CAppConf.getMaskPos();
                CFormAlphaPic cFormAlphaPic = new CFormAlphaPic();
                // Fixed pixel size of the tip image, not scaled.
                cFormAlphaPic.Size = new Size(502, 677);
                cFormAlphaPic.BackgroundImage = Resources.Resource1.alphTip;
                FormFactory.s_FormLogin.Hide();
                // ShowDialog blocks this handler until the tip is closed.
                cFormAlphaPic.ShowDialog();
            }
        }

        #endregion 初始化 释放

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// 窗口置顶回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void topWinCallBack(object sender, EventArgs e)
        {
            // Switching TopMost off and then on around BringToFront re-asserts the topmost
            // z-order.
            TopMost = false;
            BringToFront();
            TopMost = true;
        }

        /// <summary>
        /// Lazily creates the 300 ms press timer and restarts it: disabling and then enabling it
        /// resets the countdown.
        /// </summary>
        private void initMouseDownTimer()
        {
            if (m_mouseDownTimer == null)
            {
                m_mouseDownTimer = new Timer();
                m_mouseDownTimer.Interval = 300;
                m_mouseDownTimer.Tick += new EventHandler(mouseDownTimerCallBack);
            }

            m_mouseDownTimer.Enabled = false;
            m_mouseDownTimer.Enabled = true;
        }

        /// <summary>
        /// Fires once per start. If the button is still down (leftFlag), it switches to move mode
        /// and the move cursor.
        /// </summary>
        private void mouseDownTimerCallBack(Object sender, EventArgs e)
        {
            m_mouseDownTimer.Enabled = false;
            if (leftFlag)
            {
                Cursor = Cursors.SizeAll;
                m_bMoving = true;
            }
        }

        /// <summary>
        /// A left press either starts a move or, inside the thin top strip, starts a top-edge
        /// resize.
        /// </summary>
        public void panelTop_MouseDown(object sender, MouseEventArgs e)
        {
            //左键
            if (e.Button == MouseButtons.Left)
            {
                mouseDownPos = MousePosition;
                //判断是否在主编辑框
                Rectangle rect = RectangleToScreen(new Rectangle(Point.Empty,new Size(mainEditor.Size.Width-5,3)));

                if (!rect.Contains(mouseDownPos))
                {
                    topMouseDownInMoveRect = true;
                    m_bIsMove = false;

                    // Point minus Size gives the cursor's offset inside the window. With the
                    // window at (100, 50) and a press at (180, 60), mouseOff is (80, 10).
                    mouseOff = MousePosition - new Size(Location.X, Location.Y);
                    leftFlag = true;

                    //如果点击图标不拉动
                    if(sender.GetType()==toolsCtr.m_toolItemClose.GetType())
                    {
                        return;
                    }

                    if (sender == toolsCtr.logoControl)
                    {
                        return;
                    }

                    Cursor = Cursors.SizeAll;
                    m_bMoving = true;
                }
                else
                {//这里代表在编辑框里面按下右下角或者下边缘拉动改变大小
                    topMouseDownInMoveRect = false;

                    // The resize cursor was set earlier by hover in panelTop_MouseMove; pressing
                    // while it shows turns the press into a resize drag.
                    Cursor cursor = Cursor;
                    if (cursor == Cursors.SizeNS || cursor ==Cursors.SizeWE || cursor==Cursors.SizeNWSE)
                    {
                        dragSize = true;
                        Cursor = cursor;
                    }
                }
            }
        }

        /// <summary>
        /// Euclidean distance between two points; for (0, 0) and (3, 4) it returns 5.
        /// </summary>
        public double distance(Point p,Point p2)
        {
            return Math.Sqrt(Math.Abs(p.X - p2.X)*Math.Abs(p.X - p2.X)+Math.Abs(p.Y - p2.Y)*Math.Abs(p.Y - p2.Y));
        }

        /// <summary>
        /// Handles three cases: dragging the window, resizing from the top edge, and setting the
        /// hover cursor when no drag is under way.
        /// </summary>
        public void panelTop_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = MousePosition;

            if (e.Button == MouseButtons.Left && topMouseDownInMoveRect)
            {
                // Moving more than 3 pixels from the press position turns the press into a move.
                // This covers presses that skipped move mode in MouseDown.
                if (distance(MousePosition, mouseDownPos) > 3)
                {
                    m_bMoving = true;
                    this.Cursor = Cursors.SizeAll;
                }
                //移动计算
                if (m_bMoving)
                {
                    // During a drag, sliding off the screen is allowed again, the edge state
                    // resets to on-screen and the timer goes back to ordinary polling, so no slide
                    // runs mid-drag.
                    m_bInvaidOutScreen = false;
                    m_animOutInScreenType = 0;
                    initAnimationTimer();

                    // The new location is the cursor minus mouseOff. Continuing the MouseDown
                    // example, a cursor at (200, 70) puts the window at (120, 60).
                    p.Offset(-mouseOff.X, -mouseOff.Y); //移动主窗口实际
                    Location = p;

                    // Only the saved position is clamped, not the live window. x is kept within
                    // the screen containing p, and y only at the top. On a 1920-wide screen at x 0
                    // with a form 342 wide, p.X of 1700 is saved as 1578. The configuration is
                    // saved on every move event.
                    Rectangle rect = Screen.GetBounds(p);
                    int newX = p.X < rect.X ? rect.X : (p.X > rect.X + rect.Width - Width ? rect.X + rect.Width - Width : p.X);
                    int newY = p.Y < rect.Y ? rect.Y : p.Y;

                    ModelData.appConf.posApp = new Point(newX, newY);
                    ModelData.appConf.save();
                    m_bIsMove = true;
                }
            }

            //sizechange
            if (dragSize && e.Button == MouseButtons.Left)
            {
                // Top-edge resize: the height grows as the cursor moves up, and the bottom edge
                // stays where it was. With a height of 600, Location.Y of 100 and the cursor at y
                // 80, the new height is 620 and Location.Y becomes 700 - 620 = 80.
                if (!topMouseDownInMoveRect)
                {
                    Size s = panelCenter.Size;
                    int bottom = Location.Y + s.Height;

                    Cursor cursor = Cursor;
                    if (cursor == Cursors.SizeNS || cursor == Cursors.SizeNWSE)
                    {
                        s.Height = s.Height - (p.Y - Location.Y);
                        // This path uses a fixed minimum of 450 pixels, not the scaled miniSize
                        // used for edge resizing, and never goes below the tag strip's height.
                        if (s.Height < 450)
                        {
                            s.Height = 450;
                        }
                        //最小高度
                        if (s.Height < tagsControl.Height)
                        {
                            s.Height = tagsControl.Height;
                        }
                    }

                    panelCenter.Size = s;
                    // The form is the panel size plus the left strip width and the toolbar height
                    // held in pointCenter.
                    Size = s + new Size(pointCenter.X, pointCenter.Y);
                    Location = new Point(Location.X, bottom - s.Height);

                    // Only panelTop is widened here; toolsCtr takes the panel's width in resize().
                    if (toolsCtr.Width != s.Width)
                    {
                        panelTop.Width = s.Width;
                    }

                    //异步设置大小，减少设置次数增加流畅性
                    if (m_bCanResize)
                    {
                        m_bCanResize = false;
                        resize(true);
                        initTimerResize();
                        m_timerResize.Start();
                    }
                }
            }
            else
            {
                //设置光标
                {//这里是编辑框上方3个像素
                    // Hovering over the top three-pixel strip shows the vertical resize cursor,
                    // which panelTop_MouseDown then treats as a resize press. The return keeps the
                    // reset below from undoing it.
                    Point pMouse = MousePosition;

                    Rectangle recttop = RectangleToScreen(new Rectangle(Point.Empty, new Size(mainEditor.Size.Width - 5, 3)));

                    if(recttop.Contains(pMouse))
                    {
                        Cursor = Cursors.SizeNS;
                        return;
                    }
                }


                // The arrow comes back only when the current cursor is a vertical or horizontal
                // resize cursor, so other cursors are left alone.
                if (Cursor == Cursors.SizeNS || Cursor == Cursors.SizeWE)
                {
                    Cursor = Cursors.Arrow;
                }
            }
        }

        /// <summary>
        /// Ends a toolbar move. dragSize is not touched here; panelCenter_MouseUp clears it.
        /// </summary>
        public void panelTop_MouseUp(object sender, MouseEventArgs e)
        {
            if (leftFlag)
            {
                Cursor = Cursors.Arrow;
                leftFlag = false;
                m_bMoving = false;
            }
        }

        /// <summary>
        /// Starts an edge resize when the press comes while a resize cursor is already showing.
        /// </summary>
        public void panelCenter_MouseDown(object sender, MouseEventArgs e)
        {
            //左键
            if (e.Button == MouseButtons.Left)
            {
                Cursor cursor = Cursor;
                if (cursor == Cursors.SizeNS || cursor == Cursors.SizeWE || cursor == Cursors.SizeNWSE)
                {
                    dragSize = true;
                    Cursor = cursor;
                }
            }
        }

        /// <summary>
        /// Lets another control take part in edge resizing by routing its mouse events to the same
        /// handlers the editor uses.
        /// </summary>
        public void allowSizeChange(Control ctr)
        {
            ctr.MouseDown += panelCenter_MouseDown;
            ctr.MouseUp += panelCenter_MouseUp;
            ctr.MouseMove += panelCenter_MouseMove;
        }

        /// <summary>
        /// True only when the last press was in the move area and did not turn into a drag.
        /// </summary>
        public bool canClick()
        {
            return !m_bIsMove && topMouseDownInMoveRect;
        }

        /// <summary>
        /// Bottom, right and corner resizing. The top-left corner stays fixed, so only Size
        /// changes.
        /// </summary>
        public void panelCenter_MouseMove(object sender, MouseEventArgs e)
        {
            Point p = MousePosition;
            //用鼠标拉动panelCenter改变窗口大小
            if (dragSize && e.Button == MouseButtons.Left)
            {
                Size s = panelCenter.Size;

                Cursor cursor = Cursor;

                Size miniSize = CWidgetScale.getScaleSize(new Size(300,450));
                if (cursor == Cursors.SizeNS || cursor == Cursors.SizeNWSE)
                {
                    // Height is the distance from the centre panel's top to the cursor. With
                    // Location.Y 100, toolsHeight 35 and the cursor at y 800, the height is 665.
                    s.Height = p.Y - Location.Y - toolsHeight;
                    if (s.Height < miniSize.Height)
                    {
                        s.Height = miniSize.Height;
                    }
                    //最小高度
                    if (s.Height < tagsControl.Height)
                    {
                        s.Height = tagsControl.Height;
                    }
                }
                if (cursor == Cursors.SizeWE || cursor == Cursors.SizeNWSE)
                {
                    // With Location.X 100, pointCenter.X 35 and the cursor at x 500, the width is
                    // 365, raised to the minimum if it falls below it.
                    s.Width = p.X - Location.X - pointCenter.X;

                    if (s.Width < miniSize.Width)
                    {
                        s.Width = miniSize.Width;
                    }
                }

                panelCenter.Size = s;
                Size = s + new Size(pointCenter.X, pointCenter.Y);

                // As in the top-edge path, only panelTop is widened here and resize() catches
                // toolsCtr up.
                if (toolsCtr.Width != s.Width)
                {
                    panelTop.Width = s.Width;
                }

                //异步设置大小，减少设置次数增加流畅性
                if (m_bCanResize)
                {
                    m_bCanResize = false;
                    resize(true);
                    initTimerResize();
                    m_timerResize.Start();
                }
            }
            else
            {
                //设置光标
                {//这里是编辑框下方和右方边缘
                    Point pMouse = MousePosition;

                    // Hover zones in client coordinates, measured from pointCenter: a three-pixel
                    // strip along the editor's bottom (width minus 5), a six-pixel strip
                    // straddling its right edge (height minus 5), and a 6 by 6 corner square. The
                    // three rectangles do not overlap, so the order of the tests does not matter.
                    Rectangle rectbottom = RectangleToScreen(new Rectangle(pointCenter+new Size(0,mainEditor.Height-3), new Size(mainEditor.Size.Width-5, 3)));
                    Rectangle rectright = RectangleToScreen(new Rectangle(pointCenter+new Size(mainEditor.Width-3,0), new Size(6, mainEditor.Height-5)));
                    Rectangle rectcorner = RectangleToScreen(new Rectangle(pointCenter + new Size(mainEditor.Width - 3, mainEditor.Height - 3), new Size(6, 6)));

                    if (rectbottom.Contains(pMouse))
                    {
                        Cursor = Cursors.SizeNS;
                        return;
                    }
                    if(rectright.Contains(pMouse))
                    {
                        Cursor = Cursors.SizeWE;
                        return;
                    }
                    if(rectcorner.Contains(pMouse))
                    {
                        Cursor = Cursors.SizeNWSE;
                        return;
                    }
                    
                }


                // Leaving the zones restores the arrow only from SizeNS or SizeWE; a SizeNWSE
                // cursor is not reset here.
                if(Cursor == Cursors.SizeNS || Cursor==Cursors.SizeWE)
                {
                    Cursor = Cursors.Arrow;
                }
            }
        }

        /// <summary>
        /// Gate for the resize throttle: false from the immediate layout until the timer callback
        /// reopens it.
        /// </summary>
        bool m_bCanResize = true;

        /// <summary>
        /// resize计时器
        /// </summary>
        void initTimerResize()
        {
            if (m_timerResize == null)
            {
                m_timerResize = new Timer();
                m_timerResize.Tick += new EventHandler((object sender, EventArgs e) =>
                  {
                      timerResizeCallBack();
                  });
                m_timerResize.Interval = 100;
            }
        }

        /// <summary>
        /// Lays out again so the last drag position is applied. It then blocks the UI thread for
        /// 100 ms before reopening the gate, so immediate layouts come at least about 200 ms apart.
        /// Stopping the timer makes it fire once per burst.
        /// </summary>
        void timerResizeCallBack()
        {
            resize();
            System.Threading.Thread.Sleep(100);
            m_bCanResize = true;
            m_timerResize.Stop();
        }

        /// <summary>
        /// Copies the centre panel size to the editor, the toolbar width and any open overlay
        /// windows (current child, lock, message, add-timer and group control).
        /// </summary>
        public void resize(bool bSave = true)
        {
            mainEditor.Size = panelCenter.Size;
            toolsCtr.Width = panelTop.Width;
            toolsCtr.Invalidate();

            CWinBase cWinBase = FormFactory.s_curShow;
            if (cWinBase != null)
            {
                cWinBase.setSize(FormFactory.getMainForm().panelCenter.Size);
            }

            if (FormFactory.s_FormLock != null)
            {
                FormFactory.s_FormLock.setSize(FormFactory.getMainForm().panelCenter.Size);
            }

            if (FormFactory.s_CMsg != null)
            {
                FormFactory.s_CMsg.altLocation();
            }

            if (FormFactory.s_FormAddTimer != null)
            {
                // Centres the form horizontally within this form's width: with Width 342 and a
                // child 300 wide, x = 21.
                FormFactory.s_FormAddTimer.Location = new Point((Width - FormFactory.s_FormAddTimer.Width) / 2, 0); //窗体位置永远处于正中间
            }

            //保存app大小
            if (bSave)
            {
                // Stores the size unscaled through getScaleInvSize, the reverse of the
                // getScaleSize call in setSize, so the stored value keeps the same scale across
                // restarts.
                ModelData.appConf.sizeApp = CWidgetScale.getScaleInvSize(panelCenter.Size);
                ModelData.appConf.save();
            }

            if (FormFactory.s_GroupControl != null)
            {
                FormFactory.s_GroupControl.setSize(panelCenter.Size);
                FormFactory.s_GroupControl.Invalidate();
            }

        }

        /// <summary>
        /// Takes an unscaled size, scales it and sets the panels and the form: the form size is the
        /// panel size plus the left strip width and the top bar height.
        /// </summary>
        public void setSize(Size sizeIn)
        {
            Size tsize = CWidgetScale.getScaleSize(sizeIn);

            panelCenter.Size = tsize;
            panelTop.Size = new Size(tsize.Width, panelTop.Height);
            Size = tsize + new Size(panelleft.Width, panelTop.Height);

            // Passing false lays out without saving, so restoring a stored size does not rewrite
            // it.
            resize(false);
        }

        /// <summary>
        /// Ends any edge resize and always resets the cursor to the arrow.
        /// </summary>
        public void panelCenter_MouseUp(object sender, MouseEventArgs e)
        {
            Cursor = Cursors.Arrow;
            dragSize = false;
        }

        /// <summary>
        /// Detaches all three possible tick handlers. Removing one that is not attached does
        /// nothing, and each mode setter calls this before attaching its own, so one callback runs
        /// per tick.
        /// </summary>
        private void clearAnimation()
        {
            timeAnimation.Tick -= edgeCallBack;
            timeAnimation.Tick -= animOutInScreenCallBack;
            timeAnimation.Tick -= animTimerOrdinaryCallBack;
        }

        /// <summary>
        /// 显示顶栏和侧栏(供应触边弹出使用)
        /// </summary>
        private void assureSideShow()
        {
            panelTop.Location = new Point(panelTop.Location.X, 0);
            panelleft.Location = new Point(0, panelleft.Location.Y);
        }

        /// <summary>
        /// 触边动画
        /// </summary>
        int m_animationStep = 20;
        /// <summary>
        /// Direction of the bar animation: -1 shows the bars (moving them toward 0), 1 hides them
        /// (moving them toward pointCenter). The value also serves as the sign of each step.
        /// </summary>
        int animationType = -1;
        /// <summary>
        /// Bars are hidden by shifting them toward the centre panel. panelCenter is added to
        /// Controls first, so it sits above both bars and covers them as they slide.
        /// </summary>
        private void edgeCallBack(Object sender, EventArgs e)
        {
            int anmtOffset = 0;

            Point pCurTop = panelTop.Location;
            Point pCurLeft = panelleft.Location;

            if ((animationType == -1 && pCurTop.Y > 0 || animationType == 1 && (pCurTop.Y < pointCenter.Y && !m_bMoving)))
            {
                // Step per tick is pointCenter.Y * 100 / 20. With a 35-pixel toolbar that is 175,
                // more than the whole 35-pixel travel, so the clamps finish the move in one tick.
                anmtOffset = pointCenter.Y * 100 / m_animationStep;
                int newtop = pCurTop.Y + anmtOffset * animationType;
                newtop = newtop > pointCenter.Y ? pointCenter.Y : newtop;
                newtop = newtop < 0 ? 0 : newtop;
                panelTop.Location = new Point(pCurTop.X, newtop);
            }
            // Hiding advances only while no move drag is active. The switch back to ordinary
            // polling depends only on the left strip's test.
            if (animationType == -1 && pCurLeft.X > 0 || animationType == 1 && (pCurLeft.X < pointCenter.X && !m_bMoving))
            {
                anmtOffset = pointCenter.X * 100 / m_animationStep;
                int newleft = pCurLeft.X + anmtOffset * animationType;
                newleft = newleft > pointCenter.X ? pointCenter.X : newleft;
                newleft = newleft < 0 ? 0 : newleft;
                panelleft.Location = new Point(newleft, pCurLeft.Y);
            }
            else
            {
                //不是动画了设置普通定时器
                initAnimationTimer();
            }
        }

        /// <summary>
        /// 触边弹出动画
        /// </summary>
        public void animationShow()
        {
            // Shows both bars using the 15 ms bar animation.
            animationType = -1;
            if (timeAnimation == null)
            {
                timeAnimation = new Timer();
            }
            timeAnimation.Interval = 15;

            clearAnimation();

            timeAnimation.Tick += edgeCallBack;

            timeAnimation.Enabled = true;
        }

        /// <summary>
        /// 收回
        /// </summary>
        void animationHide()
        {
            // Hiding is skipped while the side lock is on or while a resize or move drag is in
            // progress.
            if (ModelData.appConf.bLockSide || dragSize || m_bMoving)
            {
                return;
            }

            animationType = 1;
            if (timeAnimation == null)
            {
                timeAnimation = new Timer();
            }
            timeAnimation.Interval = 15;

            clearAnimation();

            timeAnimation.Tick += edgeCallBack;

            timeAnimation.Enabled = true;
        }

        /// <summary>
        /// Slides the whole window. In state 1 it moves up 50 pixels per tick until it sits fully
        /// above the screen's top (m_rectScreen.Y minus its height). In states 2 and 3 it moves 30
        /// pixels per tick until it sits just past the left or right edge. In state 0 it moves back
        /// in, trying top, then left, then right. Once nothing is left to move it returns to
        /// ordinary polling.
        /// </summary>
        private void animOutInScreenCallBack(Object sender, EventArgs e)
        {
            int anmtOffset = 0;

            Point pCurWinLoc = Location;

            if (m_animOutInScreenType == 0 && pCurWinLoc.Y < m_rectScreen.Y ||
                m_animOutInScreenType == 1 && pCurWinLoc.Y > m_rectScreen.Y - this.Height)
            {
                anmtOffset = 50;
                // Example: with a screen top at 0 and a form 632 high, state 1 goes 0, -50, -100
                // and so on, reaching the clamp of -632 after 13 ticks, about 195 ms at 15 ms per
                // tick.
                int newpos = pCurWinLoc.Y + anmtOffset * (m_animOutInScreenType == 1 ? -1 : 1);
                newpos = newpos < m_rectScreen.Y - this.Height ? m_rectScreen.Y - this.Height : newpos;
                newpos = newpos > m_rectScreen.Y ? m_rectScreen.Y : newpos;
                Location = new Point(pCurWinLoc.X, newpos);
            }
            else if (m_animOutInScreenType == 0 && pCurWinLoc.X < m_rectScreen.X ||
                m_animOutInScreenType == 2 && pCurWinLoc.X > m_rectScreen.X - this.Width)
            {
                anmtOffset = 30;
                int newpos = pCurWinLoc.X + anmtOffset * (m_animOutInScreenType > 0 ? -1 : 1);
                newpos = newpos < m_rectScreen.X - this.Width ? m_rectScreen.X - this.Width : newpos;
                newpos = newpos > m_rectScreen.X ? m_rectScreen.X : newpos;
                Location = new Point(newpos, pCurWinLoc.Y);
            }
            else if (m_animOutInScreenType == 0 && pCurWinLoc.X > m_rectScreen.X + m_rectScreen.Width - this.Width ||
               m_animOutInScreenType == 3 && pCurWinLoc.X < m_rectScreen.X + m_rectScreen.Width)
            {
                anmtOffset = 30;
                int newpos = pCurWinLoc.X + anmtOffset * (m_animOutInScreenType > 0 ? 1 : -1);
                // For the right edge the hidden position puts the window's left side on the
                // screen's right boundary, and the shown position is the right boundary minus the
                // width.
                newpos = newpos > m_rectScreen.X + m_rectScreen.Width ? m_rectScreen.X + m_rectScreen.Width : newpos;
                newpos = newpos < m_rectScreen.X + m_rectScreen.Width - this.Width ? m_rectScreen.X + m_rectScreen.Width - this.Width : newpos;
                Location = new Point(newpos, pCurWinLoc.Y);
            }
            else
            {
                initAnimationTimer();
            }

            // rectAndWin is the part of the window now on screen. The branches below invalidate
            // the band just uncovered by this tick's move, whose size equals the distance moved,
            // so that it repaints.
            Rectangle rectScreenBound = Screen.GetBounds(this);
            Rectangle rectAndWin = Rectangle.Intersect(rectScreenBound, new Rectangle(Location, Size));
            //有些主控无法重绘，强制重绘
            Point pNewWinLoc = Location;
            if (pNewWinLoc.Y > pCurWinLoc.Y)//向下需要重绘，并且之前的要保留
            {
                this.Invalidate(new Rectangle(PointToClient(rectAndWin.Location), new Size(this.Width, Location.Y - pCurWinLoc.Y)), true);
            }
            else if (pNewWinLoc.X > pCurWinLoc.X && rectScreenBound.X > pCurWinLoc.X)//向左边重绘，并且之前的要保留
            {
                this.Invalidate(new Rectangle(PointToClient(rectAndWin.Location), new Size(Location.X - pCurWinLoc.X, this.Height)), true);
            }
            else if (pNewWinLoc.X < pCurWinLoc.X && rectScreenBound.X + rectScreenBound.Width < pCurWinLoc.X + this.Width)//向右边重绘，并且之前的要保留
            {
                // When coming in from the right, the band is at the right end of the visible part,
                // so its x is the visible width minus the distance moved.
                this.Invalidate(new Rectangle(PointToClient(rectAndWin.Location + new Size(rectAndWin.Width - (pCurWinLoc.X - Location.X), 0)),
                    new Size(pCurWinLoc.X - Location.X, this.Height)), true);
            }
        }

        /// <summary>
        /// Ordinary mode: a 300 ms poll, plus a repaint of the editor and the tag strip whenever
        /// the mode is entered.
        /// </summary>
        private void initAnimationTimer()
        {
            if (timeAnimation == null)
            {
                timeAnimation = new Timer();
            }

            clearAnimation();
            timeAnimation.Interval = 300;
            timeAnimation.Tick += animTimerOrdinaryCallBack;
            timeAnimation.Enabled = true;
            mainEditor.Invalidate();

            tagsControl.Invalidate();
        }


        /// <summary>
        /// When true, the window may not slide off a screen edge. A move drag clears it; restoring
        /// from the tray and ctr_Deactivate set it.
        /// </summary>
        bool m_bInvaidOutScreen = true;
        public void setCanOutScreen(bool bCan)
        {
            m_bInvaidOutScreen = !bCan;
        }
        /// <summary>
        /// Sliding off is allowed only when it has not been blocked and no sub-window is open.
        /// </summary>
        public bool getCanOutScreen()
        {
            if(m_bInvaidOutScreen)
            {
                return false;
            }
            //如果打开子窗口。仍然不移动
            if (CCtrCommon.isSubWinShow())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 普通模式下的动画函数,检查窗口是否可以判断触边
        /// </summary>
        void animTimerOrdinaryCallBack(Object sender, EventArgs e)
        {
            //初始化屏幕可显示区域
            m_rectScreen = getScreenRect();

            if (m_animOutInScreenType == 1) //窗口处于屏幕上方
            {
                // Example for state 1 with a screen top at 0: the band runs from y -5 to y 4
                // across the window's width.
                Rectangle checkRect = new Rectangle(Location.X, m_rectScreen.Y - 5, this.Width, 10);
                if (checkRect.Contains(MousePosition))
                {
                    setAnimInScreen();
                }
            }
            else if (m_animOutInScreenType == 2) //窗口处于屏幕左边
            {
                Rectangle checkRect = new Rectangle(m_rectScreen.X - 5, Location.Y, 10, this.Height);
                if (checkRect.Contains(MousePosition))
                {
                    setAnimInScreen();
                }
            }
            else if (m_animOutInScreenType == 3) //窗口处于屏幕右边
            {
                Rectangle checkRect = new Rectangle(m_rectScreen.X + m_rectScreen.Width - 5, Location.Y, 10, this.Height);
                if (checkRect.Contains(MousePosition))
                {
                    setAnimInScreen();
                }
            }
            else //普通模式
            {
                // Touching the top edge: the window slides up once the mouse is outside the centre
                // panel, the tag strip and the top bar, provided sliding off is allowed.
                if (Location.Y <= m_rectScreen.Y)
                {
                    Rectangle rectCenter = RectangleToScreen(panelCenter.Bounds);
                    if (!rectCenter.Contains(MousePosition))
                    {
                        Rectangle rectleft = RectangleToScreen(tagsControl.Bounds);
                        if (!rectleft.Contains(MousePosition))
                        {
                            Rectangle rectTop = RectangleToScreen(panelTop.Bounds);
                            if (!rectTop.Contains(MousePosition) && getCanOutScreen())
                            {
                                setAnimTopOutScreen();
                            }
                        }
                    }
                }
                else if (Location.X <= m_rectScreen.X)
                {
                    Rectangle rect = this.Bounds;
                    if (!rect.Contains(MousePosition) && getCanOutScreen())
                    {
                        setAnimLeftOutScreen();
                    }
                }
                else if ((Location.X + this.Width) >= m_rectScreen.X + m_rectScreen.Width)
                {
                    Rectangle rectCenter = RectangleToScreen(panelCenter.Bounds);
                    if (!rectCenter.Contains(MousePosition))
                    {
                        Rectangle rectleft = RectangleToScreen(tagsControl.Bounds);
                        if (!rectleft.Contains(MousePosition))
                        {
                            Rectangle rectTop = RectangleToScreen(panelTop.Bounds);
                            if (!rectTop.Contains(MousePosition) && getCanOutScreen())
                            {
                                setAnimRightOutScreen();
                            }
                        }
                    }
                }
                else
                {
                    // Not at any edge: the mouse over any of the three areas shows the bars, and
                    // the mouse outside all of them with no button held hides them.
                    Rectangle rectCenter = RectangleToScreen(panelCenter.Bounds);
                    if (!rectCenter.Contains(MousePosition))
                    {

                        Rectangle rectleft = RectangleToScreen(tagsControl.Bounds);
                        // tagsControl.Bounds are relative to panelleft, which sits pointCenter.Y
                        // below the form top, so the mouse is shifted up by that amount before the
                        // test.
                        if (!rectleft.Contains(MousePosition - new Size(0, pointCenter.Y)))
                        {
                            Rectangle rectTop = RectangleToScreen(panelTop.Bounds);
                            if (!rectTop.Contains(MousePosition))
                            {
                                if (MouseButtons == MouseButtons.None)
                                {
                                    animationHide();
                                }
                            }
                            else
                            {
                                animationShow();
                            }
                        }
                        else
                        {
                            animationShow();
                        }
                    }
                    else
                    {
                        animationShow();
                    }
                }
            }
        }

        /// <summary>
        /// Slide mode: a 15 ms timer attached to animOutInScreenCallBack.
        /// </summary>
        void initOutInScreenTimer()
        {
            if (timeAnimation == null)
            {
                timeAnimation = new Timer();
            }
            timeAnimation.Interval = 15;

            clearAnimation();

            timeAnimation.Tick += animOutInScreenCallBack;
            timeAnimation.Enabled = true;
        }

        void setAnimTopOutScreen()
        {
            m_animOutInScreenType = 1;
            initOutInScreenTimer();
        }

        void setAnimLeftOutScreen()
        {
            m_animOutInScreenType = 2;
            initOutInScreenTimer();
        }

        void setAnimRightOutScreen()
        {
            m_animOutInScreenType = 3;
            initOutInScreenTimer();
        }

        /// <summary>
        /// Activates the window, starts sliding it back (state 0) and shows both bars at once.
        /// </summary>
        void setAnimInScreen()
        {
            SwitchToThisWindow(Handle, true);
            m_animOutInScreenType = 0;
            initOutInScreenTimer();
            this.assureSideShow();
        }

        /// <summary>
        /// Builds one rectangle across monitors. The vertical extent comes from monitors whose
        /// horizontal span contains the window's centre x, and the horizontal extent from monitors
        /// whose vertical span contains its centre y.
        /// </summary>
        private Rectangle getScreenRect()
        {
            //单个屏幕最左边
            Point MinPoint = Point.Empty;
            //单个屏幕最右边
            Point MaxPoint = Point.Empty;

            foreach (Screen item in Screen.AllScreens)
            {
                // When the window is hidden left or right, its centre x lies off every monitor, so
                // in those states all monitors count for the vertical extent; state 1 does the
                // same for the horizontal extent.
                if (this.m_animOutInScreenType == 2 || this.m_animOutInScreenType == 3 ||
                    !(item.Bounds.X > this.Location.X + this.Width / 2 || (item.Bounds.X + item.Bounds.Width) <= (this.Location.X + this.Width / 2)))
                {
                    // The min and max start at (0, 0), so the result always includes the origin. A
                    // single 1920 by 1080 monitor at (0, 0) gives (0, 0, 1920, 1080), and adding a
                    // monitor at x -1920 that meets the window's centre row moves the left edge to
                    // -1920.
                    MinPoint.Y = MinPoint.Y > item.Bounds.Y ? item.Bounds.Y : MinPoint.Y;
                    MaxPoint.Y = MaxPoint.Y < (item.Bounds.Y + item.Bounds.Height) ?
                        (item.Bounds.Y + item.Bounds.Height) : MaxPoint.Y;
                }
                if (m_animOutInScreenType == 1
                    || !(item.Bounds.Y > this.Location.Y + this.Height / 2 || (item.Bounds.Y + item.Bounds.Height) <= (this.Location.Y + this.Height / 2)))
                {
                    MinPoint.X = MinPoint.X > item.Bounds.X ? item.Bounds.X : MinPoint.X;
                    MaxPoint.X = MaxPoint.X < (item.Bounds.X + item.Bounds.Width) ?
                        (item.Bounds.X + item.Bounds.Width) : MaxPoint.X;
                }
            }
            return Rectangle.FromLTRB(MinPoint.X, MinPoint.Y, MaxPoint.X, MaxPoint.Y);
        }

        public void panelCenter_MouseEnter(object sender, EventArgs e)
        {
        }

        public void panelCenter_MouseLeave(object sender, EventArgs e)
        {
        }


        public void panelLeft_MouseLeave(object sender, EventArgs e)
        {
        }

        private void panelTop_MouseLeave(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// A left click restores the window; a right click opens the tray menu assigned in
        /// InitializeComponent.
        /// </summary>
        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ToolStripMenuItem_open_Click(null, null);
            }
        }
        /// <summary>
        /// Shortcuts work only when the shortcut setting is on. Handled keys return true so they go
        /// no further; any other key returns false, and base.ProcessCmdKey is never called.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool bHandled = false;

            //快捷键开关
            if (ModelData.setting != null && ModelData.setting.shortcutOpen)
            {
                switch (keyData)
                {
                    // F1 opens help but is not marked handled, so the key still reaches the
                    // focused control.
                    case Keys.F1:
                        CUtils.showHelp();
                        break;
                        
                    // Space (32) plus MButton (4) equals the Home key code (36), so this case is
                    // Ctrl+Home.
                    case Keys.Control | Keys.Space | Keys.MButton:
                        mainEditor.goTop();
                        bHandled = true;
                        break;

                    // Space (32) plus LButton (1) plus RButton (2) equals the End key code (35),
                    // so this case is Ctrl+End.
                    case Keys.Control | Keys.Space | Keys.LButton | Keys.RButton:
                        mainEditor.goEnd();
                        bHandled = true;
                        break;
                    
                    // A bare Ctrl press only records its time; it is not handled.
                    case Keys.Control | Keys.ControlKey:
                        m_dtLastControlCmd = DateTime.Now;
                        break;

                    //下面为用户快捷方式行为
                    case Keys.Alt | Keys.S:
                        {
                            FormFactory.getMainForm().toolsCtr.setLockIcon();
                            FormFactory.showForm<FormLock>(ref FormFactory.s_FormLock);
                            bHandled = true;
                        }
                        break;

                    // Alt+V is swallowed with no action.
                    case Keys.Alt | Keys.V:
                        
                        bHandled = true;
                        break;

                    case Keys.Alt | Keys.T:
                        {
                            if (FormFactory.s_CMsg != null)
                            {
                                if (!FormFactory.s_CMsg.Visible)
                                {
                                    FormFactory.s_CMsg.Show();
                                }
                                else
                                {
                                    FormFactory.s_CMsg.Hide();
                                }
                            }
                            bHandled = true;
                        }
                        break;

                    // Marked handled so the default Alt+F4 processing is not reached; the form is
                    // hidden instead of closed, so the program keeps running in the tray.
                    case Keys.Alt | Keys.F4: //设置alt + F4不退出
                        FormFactory.getMainForm().Hide();
                        bHandled = true;
                        break;

                    case Keys.Alt | Keys.D: //置顶切换
                        {
                            // Toggles topmost, applies it and stores the change through
                            // CSetting.updateSetting.
                            ModelData.setting.windowTop = !ModelData.setting.windowTop;
                            setTopWin(ModelData.setting.windowTop);

                            CSetting.updateSetting(EStatusSetting.statusWindowTop);
                            bHandled = true;
                        }
                        break;

                    case Keys.Alt | Keys.G:
                        {
                            FormFactory.showForm<FormLogDateLine>(ref FormFactory.s_FormLogDateLine);
                            if (FormFactory.s_FormLogDateLine != null)
                            {
                                FormFactory.s_FormLogDateLine.showFormByTime();
                            }
                            bHandled = true;
                        }
                        break;
                    case Keys.Alt | Keys.R:
                        {
                            FormFactory.showForm<FormLogDateLine>(ref FormFactory.s_FormLogDateLine);
                            FormFactory.s_FormLogDateLine.showlogAxis();
                            bHandled = true;
                        }
                        break;

                    case Keys.Alt | Keys.C:
                        {
                            FormFactory.showForm<FormSearch>(ref FormFactory.s_FormSearch);
                            bHandled = true;
                        }
                        break;


                    case Keys.Alt | Keys.B:
                        {
                            // Toggles the side lock, which animationHide reads, and refreshes the
                            // toolbar toggle.
                            ModelData.appConf.bLockSide = !ModelData.appConf.bLockSide;
                            toolsCtr.updateToggle();
                            bHandled = true;
                        }
                        break;


                    case Keys.Alt | Keys.Z:
                        {
                            FormFactory.showForm<FormSetting>(ref FormFactory.s_FormSetting);
                            bHandled = true;
                        }
                        break;

                    default:

                        break;
                }
            }

            return bHandled;
        }

        /// <summary>
        /// Exposes the protected key handler to other code with the same return value.
        /// </summary>
        public bool ProcessCmdKeyP(ref Message msg, Keys keyData)
        {
            return ProcessCmdKey(ref msg, keyData);
        }

        #region 全局热键
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_HOTKEY:
                    // Only hotkey id 100 (Ctrl+Alt+Q) is acted on, and only when shortcuts are
                    // enabled; it toggles between hidden and restored. Every message is still
                    // passed to base.WndProc afterwards.
                    if (m.WParam.ToString().Equals("100") && ModelData.setting != null && ModelData.setting.shortcutOpen) 
                    {
                        if (this.Visible)
                        {
                            this.Hide();
                        }
                        else
                        {
                            ToolStripMenuItem_open_Click(null, null);
                        }
                    }
                    break;
                default:
                    break;
            }
            base.WndProc(ref m);
        }

        #endregion

        /// <summary>
        /// Restores from the tray: the window becomes visible and normal, is activated and moved to
        /// the saved position. It is also reset to the on-screen state with sliding off blocked
        /// until the user drags it again.
        /// </summary>
        private void ToolStripMenuItem_open_Click(object sender, EventArgs e)
        {
            this.Visible = true;
            this.WindowState = FormWindowState.Normal;
            MainForm.SwitchToThisWindow(this.Handle, true);
            Location = ModelData.appConf.getAppPos();
            Invalidate(true);
            m_animOutInScreenType = 0;
            m_bInvaidOutScreen = true;

            // Calling Show again on an already visible settings form keeps it visible after the
            // main form comes back.
            if (FormFactory.s_FormSetting != null && FormFactory.s_FormSetting.Visible)
            {
                FormFactory.s_FormSetting.Show();
            }
        }

        /// <summary>
        /// Once the dialog step has reached the progress stage, the window may slide off only when
        /// no window or this window is in the foreground; in every other case sliding off is
        /// blocked.
        /// </summary>
        private void ctr_Deactivate(Object sender, EventArgs arg)
        {
            IntPtr hForeground = MainForm.GetForegroundWindow();
            if (FormFactory.s_nDialogStep >= (ulong)EDialog.EDialog_progress)
            {
                if (hForeground == new IntPtr(0) || hForeground == this.Handle)
                {
                    m_bInvaidOutScreen = false;
                }
                else
                {
                    m_bInvaidOutScreen = true;
                }
            }
            else
            {
                m_bInvaidOutScreen = true;
            }
            // Clears the held-Ctrl flag so that it does not stay set after focus leaves.
            CCtrData.s_KeyCtrDown = false;
        }

        private void ToolStripMenuItem_lock_Click(object sender, EventArgs e)
        {
            Show();
            FormFactory.getMainForm().toolsCtr.setLockIcon();
            FormFactory.showForm<FormLock>(ref FormFactory.s_FormLock);
        }

        private void ToolStripMenuItem_min_Click(object sender, EventArgs e)
        {
            Hide();
        }

        private void ToolStripMenuItem_exit_Click(object sender, EventArgs e)
        {
            // Environment.Exit ends the process at once, without going through the form's closing
            // events.
            Environment.Exit(Environment.ExitCode);
        }

        #region 消息响应处理

        /// <summary>
        /// Private message numbers, all above WM_USER (1024), so they cannot collide with system
        /// messages; for example 1281 is WM_USER + 257. Senders post them by these names. WParam
        /// and LParam arrive in processMsg as indexClass and indexItem.
        /// </summary>
        public const int Download_mw = 1281;
        public const int Upload_mw = 1282;
        public const int UpDownload_mw = 1283;
        public const int UpdateItem_mw = 1284;
        public const int LevelMenuAdd_mw = 1285;
        public const int updatUserInfoDialog_mw = 1286;
        public const int UpdateSettingReally_mw = 1287;
        public const int ConnectState_mw = 1288;
        public const int UpdateOutdate_mw = 1289;
        public const int InvalidateLine_mw = 1290;
        public const int InvalidateAllLine_mw = 1291;
        public const int ItemsAltered_mw = 1292;
        public const int ReminderAltered_mw = 1293;
        public const int HyperlinkDistinguish_mw = 1295;
        public const int Logout_mw = 1299;
        public const int UpdateReminders_mw = 1300;
        public const int AlterBackColor_mw = 1310;
        public const int WindowTop_mw = 1311;
        public const int AutoStart_mw = 1312;
        public const int WifiAlarm_mw = 1313;
        public const int WifiListUpdate_mw = 1314;
        public const int DesktopKeep_mw = 1315;
        public const int ItemsAlteredOther_mw = 1316;
        public const int AutoLanding_mw = 1317;
        public const int GroupInvalidateAllLine_mw = 1340;
        public const int GroupUpdateTitle_mw = 1341;
        public const int GroupUpdateOnline_mw = 1342;
        public const int GroupHide_mw = 1343;
        public const int GroupLogUpdate_mw = 1344;

        /// <summary>
        /// Form's default WndProc passes unhandled messages here. WM_COPYDATA (0x4A) goes to
        /// CAppCopyData, private messages go to processMsg, and anything processMsg does not
        /// recognise falls through to base.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            int wpram = 0;
            int lpram = 0;
            // On a 64-bit OS the parameters are read as 64-bit values and cast to int. If a
            // conversion throws, the catch leaves both at 0.
            try
            {
                //32err
                if (Environment.Is64BitOperatingSystem)
                {
                    wpram = (int)m.WParam.ToInt64();
                    lpram = (int)m.LParam.ToInt64();
                }
                else
                {
                    wpram = m.WParam.ToInt32();
                    lpram = m.LParam.ToInt32();
                }
            }
            catch
            {

            }
            if (m.Msg == 0x4A)
            {
                CAppCopyData.processMsg(m);
            }
            else if (!processMsg(m.Msg, wpram, lpram))
            {
                base.DefWndProc(ref m);
            }
        }

        //处理消息
        public bool processMsg(int type, int indexClass, int indexItem)
        {
            // Returns true for every recognised message type; only the default case returns false,
            // which sends the message on to base.DefWndProc.
            bool handle = true;
            switch (type)
            {
                case UpdateItem_mw:
                    {
                        //未选中有效分组时才刷新主编辑框
                        // The main editor is refreshed only when no valid group is selected,
                        // meaning there is no group data, or m_index is negative or past the end
                        // of listData.
                        if (ModelData.modelGroupData == null || ModelData.modelGroupData.m_index < 0
                            || ModelData.modelGroupData.m_index >= ModelData.modelGroupData.listData.Count())
                        {
                            mainEditor.update();
                        }
                        break;
                    }
                    
                case UpdateOutdate_mw:
                    
                    {
                        mainEditor.updateOutdate();
                    }
                    break;
                case InvalidateLine_mw:
                    {
                        mainEditor.invalidLine(indexClass);
                    }
                    break;

                case InvalidateAllLine_mw:
                    {
                        mainEditor.invalidAllLine();
                    }
                    break;

                case ItemsAltered_mw:
                    {
                        mainEditor.itemsAltered(null);
                    }
                    break;

                // indexClass selects the tag in modelMain.data and indexItem selects the line
                // within that tag's listLines.
                case ReminderAltered_mw:
                    {
                        mainEditor. reminderAltered(ModelData.modelMain.data[indexClass].data.listLines[indexItem]
                           ,ModelData.modelMain.data[indexClass].tag.id,ModelData.modelMain.data[indexClass].tag.text, true);
                    }
                    break;


                case HyperlinkDistinguish_mw:
                    {
                        mainEditor.hyperlinkDistinguish(ModelData.setting.hyperlinkDistinguish);
                    }
                    break;
                //菜单添加
                case LevelMenuAdd_mw:
                    {
                        tagsControl.setData(ModelData.getTags());
                    }
                    break;
                case updatUserInfoDialog_mw:
                    {
                        if (FormFactory.s_FormUserinfo != null)
                        {
                            FormFactory.s_FormUserinfo.update(false);
                        }

                        setNotifyIconText();
                    }
                    break;

                case UpdateSettingReally_mw:
                    {
                        if (FormFactory.s_FormSetting != null)
                        {
                            FormFactory.s_FormSetting.update(ModelData.setting);
                        }
                        break;
                    }

                // Worker threads fill these shared lists. Each one is copied and cleared inside
                // its lock, so entries added meanwhile are kept for the next message, and the UI
                // work runs after the lock is released.
                case UpdateReminders_mw:
                    {
                        List<CUpdateWinNoMain.CRemider> reminders = new List<CUpdateWinNoMain.CRemider>();
                        lock (CTreadUpdate.s_Reminders)
                        {
                            reminders.AddRange(CTreadUpdate.s_Reminders);
                            CTreadUpdate.s_Reminders.Clear();
                        }
                        if (reminders.Count > 0)
                        {
                            CUpdateWinNoMain.reminderChanged(reminders);
                        }

                        List<string> delItemIds = new List<string>();
                        lock (CTreadUpdate.s_delItemIds)
                        {
                            delItemIds.AddRange(CTreadUpdate.s_delItemIds);
                            CTreadUpdate.s_delItemIds.Clear();
                        }
                        if (delItemIds.Count > 0)
                        {
                            CUpdateWinNoMain.removeByIds(delItemIds);
                        }

                        // The editor is refreshed even when both lists were empty.
                        mainEditor.update();
                        break;
                    }

                case Download_mw:
                    {
                        toolsCtr.setDownload();
                        break;
                    }

                case Upload_mw:
                    {
                        toolsCtr.setUpload();
                        break;
                    }

                case UpDownload_mw:
                    {
                        toolsCtr.setUpDownload();
                        break;
                    }

                case ConnectState_mw:
                    {
                        toolsCtr.setConn();
                        break;
                    }

                case Logout_mw:
                    {
                        FormUserinfo.logout();
                        break;
                    }

                case AlterBackColor_mw:
                    {
                        ModelData.setting.alterBackColor();
                        if (FormFactory.s_FormSkin != null)
                        {
                            FormFactory.s_FormSkin.reSel();
                        }
                        break;
                    }

                case WindowTop_mw:
                    {
                        setTopWin(ModelData.setting.windowTop);
                        break;
                    }

                case AutoStart_mw:
                    {
                        if (ModelData.setting != null)
                        {
                            // If switching auto-start fails, the flag is flipped back and saved,
                            // and the message is chosen from the restored value: a restored true
                            // means the user was trying to turn auto-start off.
                            bool bSuccess = ModelData.setting.alterautoStart();
                            if (!bSuccess)
                            {
                                ModelData.setting.autoStart = !ModelData.setting.autoStart;
                                CSetting.setSettingToFile(ModelData.setting, false);
                                if (FormFactory.s_FormSetting != null)
                                {
                                    FormFactory.s_FormSetting.update(ModelData.setting);
                                    FormFactory.showMsg(FormFactory.s_FormSetting, ModelData.setting.autoStart ? "取消开机启动失败" : "设置开机启动失败", null, 0, false);
                                }
                            }
                            else
                            {
                                FormFactory.showMsg(FormFactory.s_FormSetting, !ModelData.setting.autoStart ? "取消开机启动成功！" : "设置开机启动成功！", null, 0, false);
                            }
                        }
                        break;
                    }

                case WifiAlarm_mw:
                    {
                        // indexClass of 1 is passed as true; any other value passes false.
                        CAlarmWifi.processWifiAlarm(indexClass == 1);
                        break;
                    }

                case WifiListUpdate_mw:
                    {
                        if (FormFactory.s_FormAddTimer != null)
                        {
                            FormFactory.s_FormAddTimer.ctrChild().updateWifiList();
                        }
                        break;
                    }

                case DesktopKeep_mw:
                    {
                        setDesktopKeep();
                        break;
                    }

                case ItemsAlteredOther_mw:
                    {
                        mainEditor.itemsAltered(null);
                        break;
                    }

                case AutoLanding_mw:
                    {
                        if (FormFactory.s_FormLogin != null)
                        {
                            FormFactory.s_FormLogin.autoLanding();
                        }
                        break;
                    }

                // Group messages act only when the group control exists and the current group
                // index is valid.
                case GroupInvalidateAllLine_mw:
                    {
                        if (FormFactory.s_GroupControl != null && FormFactory.s_GroupControl.m_GroupEditorControl != null
                            && ModelData.modelGroupData != null && ModelData.modelGroupData.curIndexValid())
                        {
                            FormFactory.s_GroupControl.m_GroupEditorControl.invalidAllLine();
                        }
                        break;
                    }

                case GroupUpdateTitle_mw:
                    {
                        if (FormFactory.s_GroupControl != null && ModelData.modelGroupData != null && ModelData.modelGroupData.curIndexValid())
                        {
                            FormFactory.s_GroupControl.updateTitle();
                            if (FormFactory.s_GroupControl.m_GroupManageControl != null)
                            {
                                FormFactory.s_GroupControl.m_GroupManageControl.setData(ModelData.modelGroupData.toDtoGroupManage());
                            }
                        }
                        break;
                    }

                case GroupUpdateOnline_mw:
                    {
                        if (FormFactory.s_GroupControl != null && ModelData.modelGroupData != null && ModelData.modelGroupData.curIndexValid())
                        {
                            FormFactory.s_GroupControl.updateOnline();
                        }
                        break;
                    }

                case GroupHide_mw:
                    {
                        if (FormFactory.s_GroupControl != null)
                        {
                            FormFactory.s_GroupControl.Hide();
                        }
                        break;
                    }

                case GroupLogUpdate_mw:
                    {
                        if (FormFactory.s_GroupControl != null)
                        {
                            if (FormFactory.s_GroupControl.m_FormGroupLog != null)
                            {
                                FormFactory.s_GroupControl.m_FormGroupLog.filterAndSetData();
                            }
                            CFormMenu<GroupEditorLineLogControl> groupEditorLineLogControl = GroupEditorLineLogControl.getGroupEditorLineLogControl();
                            Console.WriteLine("groupEditorLineLogControl.Visible   :   " + groupEditorLineLogControl.Visible.ToString());
                            if (groupEditorLineLogControl.Visible)
                            {
                                GroupEditorLineLogControl.updateGroupEditorLineLogControl();
                            }
                        }
                        break;
                    }

                default:
                    handle = false;
                    break;

            }

            return handle;
        }

        /// <summary>
        /// 桌面固定设置
        /// </summary>
        public void setDesktopKeep(bool isFirst = false)
        {
            // Passes isFirst through, so the startup call leaves an unpinned window as it is.
            if(ModelData.setting != null)
            {
                setBottomWin(ModelData.setting.desktopKeep, isFirst);
            }
        }

        /// <summary>
        /// Tooltip text is a fixed prefix plus either a logged-out note or the user's nick. A nick
        /// that is empty or only whitespace falls back to the account name. Any exception leaves
        /// the old text in place.
        /// </summary>
        public void setNotifyIconText()
        {
            try
            {
                string content = "敬业签：";
                if (!ModelData.appConf.isLogin())
                {
                    content += "未登录";
                }
                else
                {
                    content += (String.IsNullOrEmpty(ModelData.userConf.cRetUserInfo.nick)
                        || String.IsNullOrEmpty(ModelData.userConf.cRetUserInfo.nick.Trim())) ?
                        ModelData.userConf.getAccount() : ModelData.userConf.cRetUserInfo.nick;
                }
                notifyIcon1.Text = content;
            }catch
            {
 
            }

        }


        #endregion 消息响应处理

        #region 系统生成

        private IContainer components;
        /// <summary>
        /// The tag strip inside panelleft; its height is also the lower bound on resize height.
        /// </summary>
        public TagsControl tagsControl;
        public MainEditorControl mainEditor;
        private Panel panelleft;
        private Panel panelTop;
        public ToolsControl toolsCtr;
        /// <summary>
        /// The centre panel holding the editor. Its size drives the form size, the saved size and
        /// the layout of the overlay windows.
        /// </summary>
        public Panel panelCenter;
        public NotifyIcon notifyIcon1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem ToolStripMenuItem_open;
        private ToolStripMenuItem ToolStripMenuItem_lock;
        private ToolStripMenuItem ToolStripMenuItem_min;
        private ToolStripMenuItem ToolStripMenuItem_exit;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer builds the layout with 42-pixel and 32-pixel bars, which the constructor
        /// then replaces. The editor's mouse events go to the panelCenter handlers and the
        /// toolbar's to the panelTop handlers. panelCenter is added first, so it sits above the two
        /// bars. AutoScaleMode None leaves all scaling to CWidgetScale.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            this.panelleft = new Panel();
            this.panelTop = new Panel();
            this.panelCenter = new Panel();
            this.notifyIcon1 = new NotifyIcon(this.components);
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.ToolStripMenuItem_open = new ToolStripMenuItem();
            this.ToolStripMenuItem_lock = new ToolStripMenuItem();
            this.ToolStripMenuItem_min = new ToolStripMenuItem();
            this.ToolStripMenuItem_exit = new ToolStripMenuItem();
            this.mainEditor = new MainEditorControl();
            this.toolsCtr = new ToolsControl();
            this.tagsControl = new TagsControl();
            this.panelleft.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelCenter.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelleft
            // 
            this.panelleft.Controls.Add(this.tagsControl);
            this.panelleft.Location = new Point(0, 32);
            this.panelleft.Name = "panelleft";
            this.panelleft.Size = new Size(42, 2000);
            this.panelleft.TabIndex = 0;
            // 
            // panelTop
            // 
            this.panelTop.BackColor = Color.AliceBlue;
            this.panelTop.Controls.Add(this.toolsCtr);
            this.panelTop.Location = new Point(42, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new Size(300, 32);
            this.panelTop.TabIndex = 1;
            // 
            // panelCenter
            // 
            this.panelCenter.AutoScroll = true;
            this.panelCenter.Controls.Add(this.mainEditor);
            this.panelCenter.Location = new Point(42, 32);
            this.panelCenter.Name = "panelCenter";
            this.panelCenter.Size = new Size(300, 600);
            this.panelCenter.TabIndex = 2;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseClick += new MouseEventHandler(this.notifyIcon1_MouseClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.ToolStripMenuItem_open,
            this.ToolStripMenuItem_lock,
            this.ToolStripMenuItem_min,
            this.ToolStripMenuItem_exit});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(125, 92);
            // 
            // ToolStripMenuItem_open
            // 
            this.ToolStripMenuItem_open.Name = "ToolStripMenuItem_open";
            this.ToolStripMenuItem_open.Size = new Size(124, 22);
            this.ToolStripMenuItem_open.Text = "打开窗口";
            this.ToolStripMenuItem_open.Click += new EventHandler(this.ToolStripMenuItem_open_Click);
            // 
            // ToolStripMenuItem_lock
            // 
            this.ToolStripMenuItem_lock.Name = "ToolStripMenuItem_lock";
            this.ToolStripMenuItem_lock.Size = new Size(124, 22);
            this.ToolStripMenuItem_lock.Text = "锁屏";
            this.ToolStripMenuItem_lock.Click += new EventHandler(this.ToolStripMenuItem_lock_Click);
            // 
            // ToolStripMenuItem_min
            // 
            this.ToolStripMenuItem_min.Name = "ToolStripMenuItem_min";
            this.ToolStripMenuItem_min.Size = new Size(124, 22);
            this.ToolStripMenuItem_min.Text = "最小化";
            this.ToolStripMenuItem_min.Click += new EventHandler(this.ToolStripMenuItem_min_Click);
            // 
            // ToolStripMenuItem_exit
            // 
            this.ToolStripMenuItem_exit.Name = "ToolStripMenuItem_exit";
            this.ToolStripMenuItem_exit.Size = new Size(124, 22);
            this.ToolStripMenuItem_exit.Text = "退出软件";
            this.ToolStripMenuItem_exit.Click += new EventHandler(this.ToolStripMenuItem_exit_Click);
            // 
            // mainEditor
            // 
            this.mainEditor.BackColor = Color.Transparent;
            this.mainEditor.Location = new Point(0, 0);
            this.mainEditor.Margin = new Padding(0);
            this.mainEditor.Name = "mainEditor";
            this.mainEditor.Size = new Size(300, 600);
            this.mainEditor.TabIndex = 0;
            this.mainEditor.MouseDown += new MouseEventHandler(this.panelCenter_MouseDown);
            this.mainEditor.MouseEnter += new EventHandler(this.panelCenter_MouseEnter);
            this.mainEditor.MouseLeave += new EventHandler(this.panelCenter_MouseLeave);
            this.mainEditor.MouseMove += new MouseEventHandler(this.panelCenter_MouseMove);
            this.mainEditor.MouseUp += new MouseEventHandler(this.panelCenter_MouseUp);
            // 
            // toolsCtr
            // 
            this.toolsCtr.BackColor = Color.Transparent;
            this.toolsCtr.Location = new Point(0, 0);
            this.toolsCtr.Margin = new Padding(0);
            this.toolsCtr.Name = "toolsCtr";
            this.toolsCtr.Size = new Size(300, 32);
            this.toolsCtr.TabIndex = 1;
            this.toolsCtr.MouseDown += new MouseEventHandler(this.panelTop_MouseDown);
            this.toolsCtr.MouseLeave += new EventHandler(this.panelTop_MouseLeave);
            this.toolsCtr.MouseMove += new MouseEventHandler(this.panelTop_MouseMove);
            this.toolsCtr.MouseUp += new MouseEventHandler(this.panelTop_MouseUp);
            // 
            // tagsControl
            // 
            this.tagsControl.BackColor = Color.Transparent;
            this.tagsControl.Location = new Point(0, 0);
            this.tagsControl.MaximumSize = new Size(42, 2000);
            this.tagsControl.MinimumSize = new Size(42, 84);
            this.tagsControl.Name = "tagsControl";
            this.tagsControl.Size = new Size(42, 378);
            this.tagsControl.TabIndex = 0;
            this.tagsControl.MouseLeave += new EventHandler(this.panelLeft_MouseLeave);
            // 
            // MainForm
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Snow;
            this.ClientSize = new Size(342, 632);
            this.Controls.Add(this.panelCenter);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelleft);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.ShowInTaskbar = false;
            this.Text = "敬业签";
            this.panelleft.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelCenter.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion 系统生成
    }
}
