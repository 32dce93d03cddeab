/*
 * A fixed-border dialog that hosts one WebBrowser, which init creates on demand and OnClosed
 * disposes. The browser's page text is logged each time a document finishes loading.
 */
using jallaza.project.jyq.Tools;
using System;
using System.Windows.Forms;

namespace jallaza.project.jyq.JyqControls
{
    public class CWebBrowser : Form
    {
        public WebBrowser m_webBrowser;
        public CWebBrowser()
        {
            this.Text = "敬业签";
            ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
        }
        /// <summary>
        /// The browser is built only when none exists, so a second call before closing keeps the
        /// first scripting object. obj is passed to ObjectForScripting, which makes it reachable
        /// from page script.
        /// </summary>
        public void init(object obj = null)
        {
            if (m_webBrowser == null)
            {
                WebBrowser webBrowser = new WebBrowser();
                webBrowser.Size = new System.Drawing.Size(500, 600);
                this.FormBorderStyle = FormBorderStyle.FixedSingle;
                this.Size = webBrowser.Size;
                this.StartPosition = FormStartPosition.CenterParent;
                Controls.Add(webBrowser);
                m_webBrowser = webBrowser;
                m_webBrowser.ObjectForScripting = obj;
                m_webBrowser.DocumentCompleted += webBrowser_DocumentCompleted;
            }
        }
        /// <summary>
        /// Disposing the browser and nulling the field lets a later init call build a fresh
        /// browser.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            m_webBrowser.Dispose();
            m_webBrowser = null;
        }
        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Logs the whole DocumentText on every DocumentCompleted event.
            Log.Debug("webBrowser_DocumentCompleted", m_webBrowser.DocumentText);
        }
    }
}
