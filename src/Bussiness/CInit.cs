/*
 * Startup helpers. initPreDia queues terminal loading on the thread pool and then starts the
 * updater and the system notice. autoLoadLocal reloads the app for a local user who chose not to
 * log in within the last seven days. initTerminal fills ModelData.terminals from a cached file
 * first and then refreshes it from the server in the background, so ModelData.terminals can be
 * replaced from a pool thread.
 */
using jallaza.project.jyq.JyqControls;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace jallaza.project.jyq.Bussiness
{
    class CInit
    {
        public static void initPreDia()
        {
            // Queued work runs alongside the updater and notice start-up, so terminals may still
            // be loading when they begin.
            ThreadPool.QueueUserWorkItem(Object =>
            {
                initTerminal();
            }, null);

            Tools.CJyqUpdater.start();
            FormSysNotice.start();
        }

        public static void autoLoadLocal()
        {
            if (ModelData.appConf.isLocalUser() && ModelData.appConf.bNotLoginClick)
            {
                // A not-login click three days ago triggers the reload, while one eight days ago
                // leaves the app as it is.
                if (ModelData.appConf.dtNotLoginClick > DateTime.Now.AddDays(-7))
                {
                    ToolsControl.reloadApp();
                }
            }
        }

        public static void initTerminal()
        {
            string localFile = "terminal";
            string strContent = CSerialize.readAppContent(localFile);
            ModelData.terminals = CSaveData<List<CRetTerminal>>.getDataOnly(strContent);//优先本地，使localstream先显示

            // A null server result keeps the cached list; a list held is written back to the
            // cache file.
            ThreadPool.QueueUserWorkItem(Object =>
            {
                ModelData.terminals = CServFun.getTerminal().data ?? ModelData.terminals;
                if (ModelData.terminals != null)
                {
                    string objStr = CSaveData<List<CRetTerminal>>.stringifyOnly(ModelData.terminals);

                    CSerialize.WriteAppContent(localFile, objStr);
                }

            }, null);

        }
    }
}
