// Part of the stand-in for the notes service (see Program.cs): the user's classes and lines, their versions, sync, upload, history, completion and search.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NotesServer
{
    /// <summary>
    /// The user's own notes: classes (the client's tags) and their lines, synced down by version and
    /// uploaded with the client's temporary ids; the completion and change history; search.
    /// </summary>
    public partial class Server
    {
        /// <summary>
        /// The client's CRetMain: every change since the client's version (version "0": everything).
        /// </summary>
        private object dataSync(Req r)
        {
            var acc = r.signedIn();
            int since = num(r.p, "version");
            var classes = Versioned.since(acc.classes, since);
            var lines = Versioned.since(acc.lines, since);
            var wifis = Versioned.since(acc.wifis, since);
            var teams = since == 0 ? teamsOf(acc) : new List<Team>();
            return new
            {
                version = acc.version.ToString(),
                syncClassResult = new
                {
                    count = classes.Count.ToString(),
                    datas = classes.Select(m => new { classId = m.classId, actionType = m.actionSince(since), terminalId = 1, versionChangeTime = m.changeTime, detail = m })
                },
                syncContentResult = new
                {
                    count = lines.Count.ToString(),
                    datas = lines.Select(m => new { cId = m.cId, actionType = m.actionSince(since), terminalId = 1, versionChangeTime = m.changeTime, detail = m })
                },
                syncUserInfoResult = new { isChange = since == 0 || acc.infoVersion > since, detail = userInfo(r) },
                syncUserSetResult = new { isChange = acc.setting != null && (since == 0 || acc.settingVersion > since), detail = acc.setting },
                syncUserWifiResult = new
                {
                    count = wifis.Count,
                    datas = wifis.Select(m => new { wifiId = m.wifiId, actionType = m.actionSince(since), terminalId = 1, versionChangeTime = m.changeTime, detail = m })
                },
                syncUserTeamResult = new
                {
                    count = teams.Count,
                    datas = teams.Select(m => teamsItem(m))
                }
            };
        }

        /// <summary>
        /// The client's CMainUpLoadParam in, CRetSyncUp out. actionType 1 makes a class or line and
        /// gives a server id for its temporary one (clientId), 2 changes, 3 deletes; deleting a class
        /// deletes its lines. A temporary id in classId or nextId is read through the ids given. The
        /// whole upload is one new version.
        /// </summary>
        private object dataUpload(Req r)
        {
            var acc = r.signedIn();
            int v = acc.version + 1;
            bool bChanged = false;
            var classResults = new List<object>();
            var contentResults = new List<object>();
            var touched = new List<NoteLine>();
            Func<string, string> serverId = id => id != null && acc.ids.ContainsKey(id) ? acc.ids[id] : id;

            foreach (var c in r.p["classes"] ?? new JArray())
            {
                int actionType = num(c, "actionType");
                string clientId = str(c, "clientId");
                string classId = serverId(actionType == 1 ? clientId : str(c, "classId"));
                var cls = acc.classes.Find(m => m.classId == classId);
                if (actionType == 1 && cls == null)
                {
                    cls = new NoteClass { classId = newId() };
                    acc.classes.Add(cls);
                    if (clientId != null)
                    {
                        acc.ids[clientId] = cls.classId;
                    }
                }
                if (cls == null || cls.deleted)
                {
                    // Deleting a class already deleted has its way; anything else on it fails.
                    bool bSave = cls != null && actionType == 3;
                    classResults.Add(new { classId = classId, clientId = clientId, isSave = bSave, msg = bSave ? string.Empty : "分类不存在" });
                    continue;
                }
                if (actionType == 3)
                {
                    cls.deleted = true;
                    foreach (var line in acc.lines.Where(m => m.classId == cls.classId && !m.deleted))
                    {
                        deleteLine(acc, line, v);
                    }
                }
                else
                {
                    cls.name = str(c, "name") ?? cls.name;
                    cls.backColor = str(c, "backColor") ?? cls.backColor;
                    cls.sort = num(c, "sort");
                }
                cls.touch(v);
                bChanged = true;
                classResults.Add(new { classId = cls.classId, clientId = clientId, isSave = true, msg = string.Empty });
            }

            foreach (var c in r.p["contents"] ?? new JArray())
            {
                int actionType = num(c, "actionType");
                string clientId = str(c, "clientId");
                string cId = serverId(actionType == 1 ? clientId ?? str(c, "cId") : str(c, "cId"));
                var cls = acc.classes.Find(m => !m.deleted && m.classId == serverId(str(c, "classId") ?? str(c, "clientClassId")));
                var line = acc.lines.Find(m => m.cId == cId);
                string msg = string.Empty;
                if (actionType == 3)
                {
                    if (line != null && !line.deleted)
                    {
                        deleteLine(acc, line, v);
                        bChanged = true;
                    }
                }
                else if (cls == null)
                {
                    msg = "分类不存在";
                }
                else if (line == null && actionType != 1 || line != null && line.deleted)
                {
                    msg = "内容不存在";
                }
                else
                {
                    if (line == null)
                    {
                        line = new NoteLine { cId = newId(), createTime = now() };
                        acc.lines.Add(line);
                        if (clientId != null)
                        {
                            acc.ids[clientId] = line.cId;
                        }
                    }
                    setLine(acc, line, cls, (JObject)c, v);
                    touched.Add(line);
                    bChanged = true;
                }
                foreach (var done in c["completedList"] ?? new JArray())
                {
                    var lineCls = line == null ? null : acc.classes.Find(m => m.classId == line.classId);
                    acc.completes.Add(new CompleteItem
                    {
                        tId = newId(), cId = line == null ? cId : line.cId, terminal = s_terminal, terminalId = 1,
                        classId = lineCls == null ? string.Empty : lineCls.classId, className = lineCls == null ? string.Empty : lineCls.name,
                        content = str(done, "content"), completedTime = str(done, "completedTime") ?? now()
                    });
                }
                contentResults.Add(new
                {
                    cId = line == null ? cId : line.cId,
                    clientId = clientId,
                    classId = line == null ? str(c, "classId") : line.classId,
                    clentClassId = str(c, "clientClassId"),
                    isSave = msg.Length == 0 && line != null || actionType == 3,
                    msg = msg
                });
            }
            // A nextId may name a line made later in the same upload.
            touched.ForEach(m => m.nextId = serverId(m.nextId));
            if (bChanged)
            {
                acc.version = v;
            }
            return new { version = acc.version.ToString(), result = true, syncClassResult = classResults, syncContentResult = contentResults };
        }

        private void setLine(Account acc, NoteLine line, NoteClass cls, JObject c, int v)
        {
            string oldContent = line.content;
            bool bNew = line.createVersion == 0;
            line.classId = cls.classId;
            line.content = str(c, "content") ?? line.content;
            line.nextId = str(c, "nextId") ?? line.nextId;
            line.lineFeed = num(c, "lineFeed");
            line.fontColor = str(c, "fontColor") ?? line.fontColor;
            // A completion sent with a live line marks it completed.
            if (c["completedList"] is JArray done && done.Count > 0)
            {
                line.isCompleted = 1;
            }
            if (c["remindSetting"] is JObject remind)
            {
                line.remindSetting = num(remind, "actionType") == 3 ? null : remind;
                if (line.remindSetting != null)
                {
                    line.remindSetting["cId"] = line.cId;
                }
            }
            line.touch(v);
            if (bNew || oldContent != line.content)
            {
                acc.timeAxis.Add(new AxisItem
                {
                    tId = newId(), cId = line.cId, terminal = s_terminal, terminalId = 1, classId = cls.classId, className = cls.name,
                    actionType = bNew ? 1 : 2, content = line.content, difference = bNew ? null : diff(oldContent, line.content), createTime = now()
                });
            }
        }

        private void deleteLine(Account acc, NoteLine line, int v)
        {
            var cls = acc.classes.Find(m => m.classId == line.classId);
            line.deleted = true;
            line.touch(v);
            acc.timeAxis.Add(new AxisItem
            {
                tId = newId(), cId = line.cId, terminal = s_terminal, terminalId = 1, classId = line.classId, className = cls == null ? string.Empty : cls.name,
                actionType = 3, content = line.content, createTime = now()
            });
        }

        /// <summary>
        /// The user's lines holding the key; actionType "1" for a line never changed since it was
        /// made, "3" for one changed since.
        /// </summary>
        private object search(Req r)
        {
            var acc = r.signedIn();
            string key = str(r.p, "key") ?? string.Empty;
            int pageNo = Math.Max(num(r.p, "page"), 1), pageSize = num(r.p, "pageSize");
            var found = acc.lines.Where(m => !m.deleted && m.content.Contains(key)).ToList();
            return new
            {
                count = found.Count,
                datas = found.Skip((pageNo - 1) * pageSize).Take(pageSize > 0 ? pageSize : found.Count).Select(m => new
                {
                    cId = m.cId,
                    content = m.content,
                    actionType = m.version == m.createVersion ? "1" : "3",
                    createTime = m.createTime
                })
            };
        }

        private object logCompleted(Req r)
        {
            return page(r.signedIn().completes, str(r.p, "indexId"), num(r.p, "pageSize"));
        }

        private object logTimeAxis(Req r)
        {
            int actionType = num(r.p, "actionType");
            return page(r.signedIn().timeAxis, str(r.p, "indexId"), num(r.p, "pageSize"), m => actionType == 0 || m.actionType == actionType);
        }

        /// <summary>
        /// Stand-in: a real service mails the lines of the chosen classes (classIds, all when empty)
        /// to address; this one prints them on the server's console.
        /// </summary>
        private object pushContent(Req r)
        {
            var acc = r.signedIn();
            var classIds = (str(r.p, "classIds") ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            Console.WriteLine("push to " + str(r.p, "address") + ":");
            foreach (var line in acc.lines.Where(m => !m.deleted && (classIds.Length == 0 || classIds.Contains(m.classId))))
            {
                Console.WriteLine("  " + line.content);
            }
            return new { result = true };
        }
    }

    /// <summary>
    /// A class; the sync's detail is the client's CRetMainClasifyDetail.
    /// </summary>
    public class NoteClass : Versioned
    {
        [JsonIgnore] public string classId;
        public string name = string.Empty;
        public string backColor = string.Empty;
        public int sort;
    }

    /// <summary>
    /// A line; the sync's detail is the client's CRetMainContentDetail. remindSetting is kept as
    /// the client sent it (CMainUParamTimer, read back as CRetMainContentTimer).
    /// </summary>
    public class NoteLine : Versioned
    {
        [JsonIgnore] public string cId;
        [JsonIgnore] public string createTime;
        public string classId;
        public string content = string.Empty;
        public string fontColor = string.Empty;
        public bool isRemind { get { return remindSetting != null; } }
        public int lineFeed;
        public string nextId = string.Empty;
        public JObject remindSetting;
        public int isCompleted;
    }

    /// <summary>
    /// The client's CCompleteItem.
    /// </summary>
    public class CompleteItem : LogItem
    {
        public string cId;
        public string terminal;
        public int terminalId;
        public string classId;
        public string className;
        public string content;
        public string completedTime;
    }

    /// <summary>
    /// The client's CTimeAxisItem: actionType 1 made, 2 changed (difference against the old text),
    /// 3 deleted.
    /// </summary>
    public class AxisItem : LogItem
    {
        public string cId;
        public string terminal;
        public int terminalId;
        public string classId;
        public string className;
        public int actionType;
        public string content;
        public Diff difference;
        public string createTime;
    }
}
