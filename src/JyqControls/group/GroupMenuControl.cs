/*
 * Shows a white popup menu that lists the user's teams, one reusable item control per
 * CRetTeamDetail, with two link labels on a row below the list. setData lays the items out from
 * top to bottom, hides spare ones and resizes the menu to fit. Clicking an item saves the current
 * data, points the group model at that team and switches the main window to the group view.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Models.Group;

#endregion

namespace jallaza.project.jyq.JyqControls.group
{
    public partial class GroupMenuControl : UserControl
    {
        /// <summary>
        /// Item controls are created on demand and kept for reuse; when the list shrinks they are
        /// only hidden, never removed.
        /// </summary>
        private readonly List<GroupMenuItemControl> m_listCtrs = new List<GroupMenuItemControl>();
        private List<CRetTeamDetail> m_listData;

        public GroupMenuControl()
        {
            InitializeComponent();
            BackColor = Color.White;

            cLabelCreateTeam.Click += cLabelCreateTeam_Click;
            cLabelCreateTeam.radiusEdge = 5;
            cLabelCreateTeam.setSelected(0, 12);

            cLabelAddTeam.Click += cLabelAddTeam_Click;
            cLabelAddTeam.radiusEdge = 5;
            cLabelAddTeam.setSelected(0, 12);
            cLabelAddTeam.Font = cLabelAddTeam.Font;

            VisibleChanged += ctr_VisibleChanged;
        }

        /// <summary>
        /// Example: with the 6-pixel margin and two items 28 high, the items sit at y=6 and y=35,
        /// curY ends at 64, the labels move to y=70 and the menu height becomes 70+18+6=94.
        /// </summary>
        public void setData(List<CRetTeamDetail> list)
        {
            m_listData = list;

            var margin = 6;
            var curY = margin;
            for (var i = 0; i < m_listData.Count; i++)
            {
                if (i >= m_listCtrs.Count())
                {
                    // A new item is placed at the current offset only when it is created; a reused
                    // item keeps the position it got then.
                    var ctr = new GroupMenuItemControl();
                    ctr.Location = new Point(0, curY);
                    Controls.Add(ctr);
                    m_listCtrs.Add(ctr);
                    ctr.Click += GroupMenuItemControl_Click;
                }
                m_listCtrs[i].setData(list[i]);
                m_listCtrs[i].Show();
                curY += m_listCtrs[i].Height + 1;
            }
            for (var i = m_listData.Count; i < m_listCtrs.Count; i++)
            {
                m_listCtrs[i].Hide();
            }
            cLabelAddTeam.Location = new Point(cLabelAddTeam.Location.X, curY + margin);
            cLabelCreateTeam.Location = new Point(cLabelCreateTeam.Location.X, cLabelAddTeam.Location.Y);
            Height = cLabelAddTeam.Location.Y + cLabelAddTeam.Height + margin;
        }

        /// <summary>
        /// Runs on both show and hide, so a title colour changed in settings while the menu was
        /// hidden is applied the next time it appears.
        /// </summary>
        public void ctr_VisibleChanged(object sender, EventArgs arg)
        {
            var color = ModelData.setting.getTitleBackCol();
            cLabelCreateTeam.BackColor = color;
            cLabelAddTeam.BackColor = color;
            ForeColor = color;

            foreach (var item in m_listCtrs)
            {
                item.setLine(color);
            }
        }

        /// <summary>
        /// Opens the login page in the default browser with the account escaped as a query value; a
        /// null account gives an empty value.
        /// </summary>
        private void cLabelCreateTeam_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://web.notes-service.example/home/login?account=" + Uri.EscapeDataString(ModelData.userConf.cRetUserInfo.account ?? string.Empty));
        }

        private void cLabelAddTeam_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://web.notes-service.example/home/login?account=" + Uri.EscapeDataString(ModelData.userConf.cRetUserInfo.account ?? string.Empty));
        }

        private void GroupMenuItemControl_Click(object sender, EventArgs e)
        {
            var ctr = (GroupMenuItemControl)sender;
            if (ctr != null)
            {
                // The item's position in m_listCtrs is also its index into m_listData, because
                // setData fills both in the same order.
                var idx = m_listCtrs.IndexOf(ctr);
                if (idx != -1)
                {
                    ModelData.modelMain.clearSel();
                    ModelData.modelMain.saveDataToFile();
                    // FindIndex yields -1 when no loaded group has this team id.
                    ModelData.modelGroupData.m_index
                        = ModelData.modelGroupData.listData.FindIndex(m => m.detail.teamId == m_listData[idx].teamId);

                    // The tags are reloaded after the index changes, then the current form is
                    // swapped for the group view.
                    FormFactory.getMainForm().tagsControl.setData(ModelData.getTags());
                    FormFactory.hideCurForm();
                    FormFactory.showForm(ref FormFactory.s_GroupControl);
                    FormFactory.s_GroupControl.setData(m_listData[idx]);
                }
            }
        }
    }
}
