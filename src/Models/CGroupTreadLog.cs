using System;
using System.Threading;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.Models {
    /// <summary>
    /// 日志线程
    /// </summary>
    class CGroupTreadLog {
        static private object s_objlock;
        static private int s_minSecLeft;
        static private int s_minSecStep; //步长
        static private int s_minSecInter; //更新间隔
        static private bool s_start;

        // The worker loop starts with the class and never exits. After the first start() it
        // brings the shown team's log (ModelData.modelLogSave) up to date at once and then every
        // 10 s, saves what came and tells the log views (message 1344).
        static CGroupTreadLog() {
            s_objlock = new object();
            s_minSecLeft = int.MaxValue;
            s_minSecStep = 300;
            s_minSecInter = 10000;
            s_start = false;
            ThreadPool.QueueUserWorkItem(DealRequest);
        }

        static public void start() {
            lock(s_objlock) {
                s_start = true;
                s_minSecLeft = 0;
            }
        }

        static private void DealRequest(object obj) {
            while(true) {
                lock(s_objlock) {
                    s_minSecLeft -= s_minSecStep;
                }
                if(s_start && s_minSecLeft <= 0) {
                    lock(s_objlock) {
                        s_minSecLeft = s_minSecInter;
                    }
                    try {
                        var modelLogSave = ModelData.modelLogSave;
                        if(modelLogSave != null && ModelData.appConf.isConnServ() && modelLogSave.combinServ(modelLogSave.teamIdS)) {
                            modelLogSave.setDataToFile(modelLogSave.teamIdS);
                            CWin32Msg.sendMsgToMainTread(MainForm.GroupLogUpdate_mw, 0, 0);
                        }
                    } catch {
                    }
                }
                Thread.Sleep(s_minSecStep);
            }
        }
    }
}
