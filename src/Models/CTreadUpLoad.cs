/*
 * Runs one background loop that triggers ModelData.modelMain.Upload. The static constructor queues
 * the loop on the thread pool the first time the class is used, and the loop then ticks every 300
 * ms. start arms the loop by zeroing the countdown, so an upload begins on the next tick. stop
 * disarms it, pushes the countdown to int.MaxValue and empties s_AltItemIds. The countdown and the
 * start flag are shared with the loop under s_objlock.
 */
using jallaza.project.jyq.Tools;
using System;
using System.Collections.Generic;
using System.Threading;

namespace jallaza.project.jyq.Models
{
    class CTreadUpLoad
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
                s_minSecLeft = 0;   //下一次启动
            }
        }
        public static void stop()
        {
            lock (s_objlock)
            {
                s_start = false;
                s_minSecLeft = int.MaxValue;
                s_AltItemIds.Clear();
            }

        }
        static CTreadUpLoad()
        {
            // The loop is queued before s_AltItemIds is created, and it never returns.
            System.Threading.ThreadPool.QueueUserWorkItem(DealRequest);
            s_AltItemIds = new List<string>();
        }
        public static List<string> s_AltItemIds;
        private static void DealRequest(Object obj)
        {
            while (true)
            {
                lock (s_objlock)
                {
                    // Each tick subtracts 300. Right after start the countdown goes from 0 to
                    // -300, which passes the test below.
                    s_minSecLeft -= s_minSecStep;
                }
                if (s_minSecLeft <= 0 && s_start == true)
                {
                    lock (s_objlock)
                    {
                        s_minSecLeft = s_minSecInter;
                    }
                    try
                    {
                        if (ModelData.modelMain != null && ModelData.appConf != null)
                        {
                            // Nothing is uploaded until both the main model and the app config
                            // exist. Exceptions from Upload are ignored, and the loop goes on.
                            ModelData.modelMain.Upload();
                        }
                    }
                    catch { }
                    lock (s_objlock)
                    {
                        // A start() during the upload set the countdown to zero and keeps its
                        // request for the next pass; otherwise clearing s_start makes this a single
                        // upload per start() call.
                        if (s_minSecLeft != 0)
                        {
                            s_minSecLeft = s_minSecInter;
                            s_start = false;
                        }
                    }
                }
                System.Threading.Thread.Sleep(s_minSecStep);
            }
        }
    }
}
