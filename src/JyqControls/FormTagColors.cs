/*
 * Builds a small panel with one clickable color swatch for each value in ModelTag.s_dicColors,
 * laid out four per row. Clicking a swatch colors m_tag and writes that color into the matching
 * note's data. Focusing a swatch sends focus back to the tag. Both handlers do nothing while m_tag
 * is null, so the caller must set it first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using jallaza.project.jyq.Models;

namespace jallaza.project.jyq.JyqControls {
	/// <summary>
	/// 选择标签的颜色ctr
	/// </summary>
	public class FormTagColors : CSubUserCtrSkin{
		/// <summary>
		/// Tag being recolored; while null, clicks and focus changes are ignored.
		/// </summary>
		public TagControl	m_tag;

		public FormTagColors() {
			this.Size=new System.Drawing.Size(180,120);
			ModelData.setting.setBackColor(this);
			int n=0;
			CRButtonSolidColor ctr;
			foreach(Color clr in ModelTag.s_dicColors.Values){
				ctr=new CRButtonSolidColor();
				
				// Four columns, 40 pixels apart, rows 30 apart; the fifth color (n=4) goes to
				// (12,45), back in the first column.
				ctr.Location=new System.Drawing.Point(12+(n%4)*40,15+(n/4)*30);
				ctr.Size=new System.Drawing.Size(40,25);
				
				ctr.BackColor=clr;
				this.Controls.Add(ctr);
				
				ctr.Click+=new EventHandler(solidColor_Click);
				ctr.Enter+=new EventHandler(Ctr_Enter);
				n++;
			}
			ModelData.setting.setBackColor(this);
		}

		void solidColor_Click(object sender, EventArgs eArg){
			CRButtonSolidColor ctr=(CRButtonSolidColor)sender;
			if(m_tag!=null){
                m_tag.BackColor = ctr.getBackColor();
                // Saves the color into the note data at the tag's index past the team tags, so the
                // choice is stored with that note.
                ModelData.modelMain.data[m_tag.getIndex() - FormFactory.getMainForm().tagsControl.getGroupTagCount()].tag.bgColor = m_tag.getBackColor();
            }
		}

		/// <summary>
		/// Moves focus from the swatch back to the tag whenever a swatch gains it.
		/// </summary>
		void Ctr_Enter(object sender, EventArgs eArg){
			if(m_tag!=null){
				m_tag.Focus();
			}
		}
	}
}
