/*
 * Draws one person row with a round-cropped avatar, a name, a duty and a creation-date line. The
 * parent stacks these rows using the static nLineHeight, and calls setTypeMem once on member rows
 * to switch to the compact layout without the date. setData finds the avatar in a local cache
 * folder and downloads it there when the file is missing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using jallaza.project.jyq.Models.Group;
using jallaza.project.jyq.Resources;
using jallaza.project.jyq.Tools;
using System.IO;

namespace jallaza.project.jyq.JyqControls.group {
    public class GroupManageLineControl : System.Windows.Forms.UserControl {
        /// <summary>
        /// Height of a member row; the parent control also reads it to space rows.
        /// </summary>
        public static int nLineHeight = 40;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelDuty;
        private System.Windows.Forms.Label labelLine;
        private System.Windows.Forms.Label labelTm;

        public GroupManageLineControl() {
            this.InitializeComponent();
            this.pictureBox1.BackgroundImage = Resource1.userInfo_default;
            this.pictureBox1.BackgroundImageLayout = ImageLayout.Stretch;
            this.BackColor = Color.White;
            this.labelTm.ForeColor = Color.FromArgb(158, 157, 155);
            this.labelLine.Hide();
        }

        public void setTypeMem() {
            // The offsets are relative, so each call moves the labels another 6 px down; call it
            // once per row.
            this.labelName.Location += new Size(0, 6);
            this.labelDuty.Location += new Size(0, 6);
            this.pictureBox1.Location = new Point(5, 5);
            this.pictureBox1.Size = new Size(30, 30);
            this.labelLine.Hide();
            this.labelTm.Hide();
            this.Height = nLineHeight;
        }
        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="val"></param>
        /// <param name="strTm"></param>
        public void setData(DtoClerk val, string strTm = "") {
            // The cache file name is whatever follows the last '/' or, if there is none, the last
            // '\'. For example, "img/u/42.png" gives "42.png", and the download uses the base name
            // "42".
            string logo = val.avatar;
            if (!string.IsNullOrEmpty(logo)) {
                // Any download or load failure is swallowed and shows the default image.
                try {
                    string dir = CSerialize.getPath() + "/group/logo/";
                    int lastIndex = logo.LastIndexOf("/");
                    if (lastIndex < 0) {
                        lastIndex = logo.LastIndexOf("\\");
                    }
                    string name = string.Empty;

                    // If there is no separator, or it sits at index 0, the picture box keeps
                    // whatever image it already had.
                    if (lastIndex > 0) { //下载logo
                        string fileName = logo.Substring(lastIndex + 1);
                        dir += fileName;
                        // A download is tried only when the file is not cached and its name has an
                        // extension after the first character.
                        if (!File.Exists(dir)) {
                            int extentIndex = fileName.LastIndexOf(".");
                            if (extentIndex > 0) {
                                name = fileName.Substring(0, extentIndex);
                                CHttp.SaveImageFromWeb(logo, CSerialize.getPath() + "/group/logo/", name);
                            }
                        }
                        // If the file is still absent, FromFile throws and the catch shows the
                        // default image. The source is disposed after cropping, and the cropped
                        // copy stays on the picture box.
                        Image iSrc = Image.FromFile(dir);
                        Image iDst = CDraw.CutEllipse(iSrc, new Rectangle(Point.Empty, iSrc.Size), iSrc.Size);
                        this.pictureBox1.BackgroundImage = iDst;
                        iSrc.Dispose();
                    }
                } catch {
                    this.pictureBox1.BackgroundImage = Resource1.userInfo_default;
                }
            } else {
                this.pictureBox1.BackgroundImage = Resource1.userInfo_default;
            }
            this.labelName.Text = val.clerkName;
            this.labelDuty.Text = val.clerkDuty;
            // The date is formatted as year-month-day and the suffix is appended; member rows hide
            // this label.
            this.labelTm.Text = CCommon.altDtFormate(strTm, CCommon.EN_DateType.yMd) + " 建立此团签";
        }

        protected override void OnResize(EventArgs e) {
            // Keeps the line ending 10 px before the right edge. For example, width 300 with X at
            // 55 gives a width of 235.
            this.labelLine.Width = this.Width - this.labelLine.Location.X - 10;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelName = new System.Windows.Forms.Label();
            this.labelDuty = new System.Windows.Forms.Label();
            this.labelLine = new System.Windows.Forms.Label();
            this.labelTm = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(5, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(30, 30);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // labelName
            // 
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(59, 10);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(65, 12);
            this.labelName.TabIndex = 1;
            this.labelName.Text = "管理员姓名";
            // 
            // labelDuty
            // 
            this.labelDuty.Location = new System.Drawing.Point(145, 10);
            this.labelDuty.Name = "labelDuty";
            this.labelDuty.Size = new System.Drawing.Size(140, 12);
            this.labelDuty.TabIndex = 1;
            this.labelDuty.Text = "管理员职务";
            this.labelDuty.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelLine
            // 
            this.labelLine.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.labelLine.Location = new System.Drawing.Point(55, 29);
            this.labelLine.Name = "labelLine";
            this.labelLine.Size = new System.Drawing.Size(242, 1);
            this.labelLine.TabIndex = 1;
            this.labelLine.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelTm
            // 
            this.labelTm.AutoSize = true;
            this.labelTm.Location = new System.Drawing.Point(59, 28);
            this.labelTm.Name = "labelTm";
            this.labelTm.Size = new System.Drawing.Size(149, 12);
            this.labelTm.TabIndex = 1;
            this.labelTm.Text = "2018年2月12日 建立次团签";
            // 
            // GroupManageLineControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelLine);
            this.Controls.Add(this.labelDuty);
            this.Controls.Add(this.labelTm);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.pictureBox1);
            this.Name = "GroupManageLineControl";
            this.Size = new System.Drawing.Size(300, 40);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
