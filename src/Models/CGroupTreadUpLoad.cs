/*
 * Runs one background loop that wakes every 300 ms and, when a shared countdown allows, uploads
 * pending group note changes and then the current team's detail to the server. The countdown, the
 * start and stop flags and the per-team snapshots are shared with the UI side under one lock.
 * start() zeroes the countdown so the next tick uploads at once. After each pass the countdown is
 * reset to the interval. stop() makes every later tick skip the upload until start() is called
 * again.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using jallaza.project.jyq.Models.Group;
using jallaza.project.jyq.Tools;

namespace jallaza.project.jyq.Models {
    /// <summary>
    /// 上传线程
    /// </summary>
    class CGroupTreadUpLoad {
        /// <summary>
        /// Guards the countdown and both flags, which are written from UI calls and from the worker
        /// loop.
        /// </summary>
        static private object s_objlock;
        /// <summary>
        /// Milliseconds left before the next upload; it drops by s_minSecStep on each tick and may
        /// go negative.
        /// </summary>
        static private int s_minSecLeft;
        static private int s_minSecStep; //步长
        static private int s_minSecInter; //上传间隔
        static private bool s_start;
        static private bool s_stop;
        static public Dictionary<int, List<string>> s_AltItemIds; //就OLD Alt列表

        // 上传
        static CGroupTreadUpLoad() {
            s_objlock = new object();
            s_minSecLeft = int.MaxValue;
            s_minSecStep = 300;
            s_minSecInter = 10000;
            s_start = false;
            s_stop = true;
            // The worker is queued once, on first use of the class, and never leaves its loop;
            // while s_stop stays true it only counts down and sleeps.
            ThreadPool.QueueUserWorkItem(DealRequest);
            s_AltItemIds = new Dictionary<int, List<string>>();
        }

        static public void start() {
            lock(s_objlock) {
                s_start = true;
                // Zero makes the next tick give 0 − 300 = −300, so an upload runs within one sleep
                // instead of waiting out the interval.
                s_minSecLeft = 0;
                s_stop = false;
            }
        }
        static public void stop() {
            lock(s_objlock) {
                s_stop = true;
                s_start = false;
                s_minSecLeft = Int32.MaxValue;
                s_AltItemIds.Clear();
            }
        }

        static private void DealRequest(object obj) {
            while(true) {
                lock(s_objlock) {
                    s_minSecLeft -= s_minSecStep;
                }
                if(s_minSecLeft <= 0) {
                    // Without a start request a pass waits until the countdown is a full interval
                    // below zero. From 10000 that takes 67 ticks of 300 ms, reaching −10100, so
                    // background uploads come about every 20 seconds.
                    if(s_start || s_minSecLeft <= -s_minSecInter) {
                        if(!s_stop) {
                            Console.WriteLine("进入循环： " + s_start + "  s_minSecLeft: " + s_minSecLeft + " s_minSecInter:  " + s_minSecInter);
                            lock(s_objlock) {
                                // Set before the upload so that a start() arriving during it can
                                // be seen afterwards by its zero value.
                                s_minSecLeft = s_minSecInter;
                            }
                            // Uploads only once the group list and app config are loaded; any
                            // exception is swallowed so a failing pass does not end the loop.
                            try {
                                if(ModelData.modelGroupData.listData != null && ModelData.appConf != null) {
                                    ModelGroupNoteUpload.Upload();
                                    if(ModelGroupData.s_bNoteSave) {
                                        CRetTeamDetail.setDataToServ(ModelData.modelGroupData.getCurTeam());
                                    }
                                }
                            } catch {
                            }
                            lock(s_objlock) {
                                // A start() during the upload set the countdown to zero and keeps
                                // its request for the next pass.
                                if(s_minSecLeft != 0) {
                                    s_minSecLeft = s_minSecInter;
                                    s_start = false;
                                }
                            }
                        }
                    }
                }
                Thread.Sleep(s_minSecStep);
            }
        }

        /// <summary>
        /// Returns the stored list by reference, creating and registering an empty one on the first
        /// request for a team; callers overwrite its contents to remember the alter ids seen on the
        /// previous upload.
        /// </summary>
        static public List<string> getListAlt(int teamId) {
            var listAlt = new List<string>();
            if(s_AltItemIds.ContainsKey(teamId)) {
                listAlt = s_AltItemIds[teamId];
            } else {
                s_AltItemIds.Add(teamId, listAlt);
            }
            return listAlt;
        }
    }
}
