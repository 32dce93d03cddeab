/*
 * Runs a background loop that checks the server for newer data. The static constructor queues it
 * on the thread pool, and it ticks every 300 ms. Once started, each check runs only while appConf
 * says the user is logged in. If no server connection is recorded, it first calls getSysNotice. It
 * then reads the server versions, asks modelMain for a sync when the server user version is
 * higher, and hands the team versions to modelGroupData. start makes the next tick check; stop
 * halts checks and empties s_delItemIds and s_Reminders. Unlike the upload loop, s_start stays set
 * after a check, so checks repeat until stop.
 */
using jallaza.project.jyq.Bussiness;
using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.Threading;

namespace jallaza.project.jyq.Models
{
    class CTreadUpdate
    {
        static object s_objlock = new object();
        static int s_minSecLeft = int.MaxValue;
        static int s_minSecStep = 300;
        static int s_minSecInter = 10 * 1000;
        static bool s_start = false;
        public static void start()
        {
            lock (s_objlock)
            {
                s_start = true;
                s_minSecLeft = 0;  //下一次启动
            }
        }
        public static void stop()
        {
            lock (s_objlock)
            {
                s_start = false;
                s_minSecLeft = int.MaxValue;
                s_delItemIds.Clear();
                s_Reminders.Clear();
            }
        }
        static CTreadUpdate()
        {
            // The loop is queued before the two lists are created, and it never returns.
            System.Threading.ThreadPool.QueueUserWorkItem(DealRequest);
            s_delItemIds = new List<string>();
            s_Reminders = new List<CUpdateWinNoMain.CRemider>();
        }
        static public List<string> s_delItemIds;
        static public List<CUpdateWinNoMain.CRemider> s_Reminders;

        private static void DealRequest(Object obj)
        {
            while (true)
            {
                lock (s_objlock)
                {
                    s_minSecLeft -= s_minSecStep;
                }
                if (s_minSecLeft <= 0 && s_start == true)
                {
                    lock (s_objlock)
                    {
                        // The countdown is reset before the check. 10000 ms falls to zero or below
                        // after 34 ticks of 300 ms, so checks come about 10.2 seconds apart, plus
                        // the time each check takes.
                        s_minSecLeft = s_minSecInter;
                    }
                    try
                    {
                        if (ModelData.modelMain != null && ModelData.appConf != null && ModelData.appConf.bLogin == true)
                        {
                            // The notice reply is not used here.
                            if (ModelData.appConf.isLogin() && !ModelData.appConf.isConnServ())
                            {
                                //get net state
                                CServFun.getSysNotice();
                            }
                            CRetData<CRetVer> retVal = CRetVer.getServData();
                            if (retVal.isSucc())
                            {
                                // Versions are compared as integers: for example, server 12
                                // against local 9 triggers a sync, while equal or lower does
                                // nothing. A non-numeric string makes int.Parse throw, and the
                                // catch below then skips the rest of this check.
                                if (int.Parse(retVal.data.userVersion) > int.Parse(ModelData.modelMain.version))
                                {
                                    ModelData.modelMain.updateSync(true);
                                }
                                // Team versions are handed on after every successful version
                                // reply, whether or not a sync was triggered.
                                ModelData.modelGroupData.update(retVal.data.teamVersions);
                            }
                        }
                    }
                    catch { }
                }
                System.Threading.Thread.Sleep(s_minSecStep);
            }
        }
    }
}
