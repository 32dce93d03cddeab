/*
 * Shows one team in the group menu: its short name, its id and a logo, above a separator line
 * whose colour the menu sets. The logo is cached on disk by team id and downloaded only when that
 * file is missing. Mouse clicks on any child control are raised again as this control's Click, so
 * the whole row acts as one button.
 */
#region

using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using jallaza.project.jyq.Models.Group;
using jallaza.project.jyq.Tools;

#endregion

namespace jallaza.project.jyq.JyqControls.group
{
    public partial class GroupMenuItemControl : UserControl
    {
        private CRetTeamDetail m_data;

        public GroupMenuItemControl()
        {
            InitializeComponent();
            pictureBox1.BackgroundImageLayout = ImageLayout.Stretch;
            Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Example: teamId 42 and a logo URL ending in .png give the cache file 42.png in the group
        /// folder. If the logo is empty, has no dot after its first character, or loading throws,
        /// the picture keeps its previous image.
        /// </summary>
        public void setData(CRetTeamDetail data)
        {
            m_data = data;
            labelTeamId.Text = data.teamId.ToString();
            labelTeamName.Text = data.shortName;
            var url = data.logo;
            if (!string.IsNullOrEmpty(url))
            {
                try
                {
                    var localPath = CSerialize.getPath() + "/group/" + data.teamId;
                    var idx = url.LastIndexOf(".");
                    if (idx > 0)
                    {
                        var tail = url.Substring(idx);
                        localPath += tail;
                        if (!File.Exists(localPath))
                        {
                            CHttp.SaveImageFromWeb(url, CSerialize.getPath() + "/group/", data.teamId.ToString());
                        }
                        // Reading the bytes into memory first keeps the cache file from being held
                        // open by the image.
                        var fs = new MemoryStream(File.ReadAllBytes(localPath));
                        var img = Image.FromStream(fs);
                        // The copy lets the stream be closed; an image read by FromStream needs
                        // its stream kept open.
                        var val = new Bitmap(img);

                        pictureBox1.BackgroundImage = val;

                        img.Dispose();
                        fs.Close();
                    }
                }
                catch { }
            }
        }

        public void setLine(Color color)
        {
            labelLine.BackColor = color;
        }

        /// <summary>
        /// The designer's Controls.Add calls come through here, so each label and the picture box
        /// forward their clicks.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            e.Control.MouseClick += ctr_MouseClick;
        }

        private void ctr_MouseClick(object sender, MouseEventArgs e)
        {
            InvokeOnClick(this, e);
        }
    }
}
