// Part of the stand-in for the notes service (see Program.cs): teams, their members, notes, versions, logs and completions.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NotesServer
{
    /// <summary>
    /// Teams, made on the website and so read from the seed file: their members, their shared notes
    /// with a team version that grows on every save, and the team's completion and change logs. Only
    /// members reach a team.
    /// </summary>
    public partial class Server
    {
        private List<Team> m_teams = new List<Team>();

        private void addTeam(JObject t)
        {
            var team = new Team { detail = t.ToObject<TeamDetail>() };
            if (team.detail.teamId == 0)
            {
                team.detail.teamId = m_teams.Count + 1;
            }
            if (string.IsNullOrEmpty(team.detail.createTime))
            {
                team.detail.createTime = now();
            }
            foreach (var m in t["members"] ?? new JArray())
            {
                var acc = findAccount(str(m, "userName"));
                if (acc == null)
                {
                    throw new Exception("seed: team member " + str(m, "userName") + " is not an account");
                }
                var member = m.ToObject<Member>();
                member.teamId = team.detail.teamId;
                member.userId = acc.userId;
                member.userRealName = member.userRealName ?? acc.info.nick;
                member.joinTime = team.detail.createTime;
                member.touch(team.version);
                team.members.Add(member);
            }
            var creator = team.members.Find(m => m.roleType == "team") ?? team.members.FirstOrDefault();
            if (creator != null)
            {
                team.detail.createUserId = creator.userId;
                team.detail.createUserName = creator.userRealName;
            }
            m_teams.Add(team);
        }

        private List<Team> teamsOf(Account acc)
        {
            return m_teams.Where(m => m.members.Exists(n => !n.deleted && n.userId == acc.userId)).ToList();
        }

        private Team teamFor(Req r, out Member member)
        {
            var acc = r.signedIn();
            var team = m_teams.Find(m => m.detail.teamId == num(r.p, "teamId"));
            if (team == null)
            {
                throw new Fail(400, "团队不存在");
            }
            member = team.members.Find(m => !m.deleted && m.userId == acc.userId);
            if (member == null)
            {
                throw new Fail(403, "不是团队成员");
            }
            return team;
        }

        /// <summary>
        /// Members with a signed-in copy of the client.
        /// </summary>
        private int onLineCount(Team team)
        {
            return team.members.Count(m => !m.deleted && m_keys.Values.Any(n => n.userId == m.userId));
        }

        private object teamsItem(Team team)
        {
            return new { teamId = team.detail.teamId, actionType = 1, name = team.detail.name, version = team.version.ToString(), versionChangeTime = team.detail.createTime };
        }

        private object membersSince(Team team, int since)
        {
            var members = Versioned.since(team.members, since);
            foreach (var m in members)
            {
                var acc = m_accounts.Find(n => n.userId == m.userId);
                m.userAvatar = acc.info.avatar;
                m.userNick = acc.info.nick;
            }
            return new
            {
                count = members.Count,
                datas = members.Select(m => new { userId = m.userId, actionType = m.actionSince(since), versionChangeTime = m.changeTime, detail = m })
            };
        }

        private object myTeams(Req r)
        {
            var teams = teamsOf(r.signedIn());
            return new { count = teams.Count, datas = teams.Select(m => teamsItem(m)) };
        }

        /// <summary>
        /// The client's CRetTeamAlt: the members, the team's detail and the notes changed since the
        /// client's team version (version "0" or empty: everything).
        /// </summary>
        private object teamSync(Req r)
        {
            Member me;
            var team = teamFor(r, out me);
            int since = num(r.p, "version");
            var detail = team.detail.copy();
            detail.version = team.version.ToString();
            detail.userCount = team.members.Count(m => !m.deleted);
            detail.userOnLineCount = onLineCount(team);
            detail.isShowClass = me.isShowClass;
            var notes = Versioned.since(team.notes, since);
            return new
            {
                version = team.version.ToString(),
                syncUserResult = membersSince(team, since),
                syncInfoResult = new { isChange = since == 0, detail = detail },
                syncNoteResult = new
                {
                    count = notes.Count,
                    datas = notes.Select(m => new { cId = m.cId, actionType = m.actionSince(since), versionChangeTime = m.changeTime, detail = m })
                }
            };
        }

        private object teamUsers(Req r)
        {
            Member me;
            var team = teamFor(r, out me);
            return membersSince(team, num(r.p, "version"));
        }

        /// <summary>
        /// The member's own view of the team: isShowClass.
        /// </summary>
        private object teamModifyMyInfo(Req r)
        {
            Member me;
            teamFor(r, out me);
            me.isShowClass = num(r.p, "isShowClass");
            return new { result = true };
        }

        /// <summary>
        /// The client's body {teamId, version, notes} in, CRetUpload out. actionType 1 makes a note and
        /// gives a server id for its temporary one (clientId), 2 changes, 3 deletes; a status going to
        /// 1 completes the note. isChange tells whether the note was changed by this save. The whole
        /// save is one new team version.
        /// </summary>
        private object teamNoteSave(Req r)
        {
            Member me;
            var team = teamFor(r, out me);
            var acc = r.user;
            int v = team.version + 1;
            bool bChanged = false;
            var results = new List<object>();
            var touched = new List<TeamNote>();
            Func<string, string> serverId = id => id != null && team.ids.ContainsKey(id) ? team.ids[id] : id;

            foreach (var n in r.p["notes"] ?? new JArray())
            {
                int actionType = num(n, "actionType");
                string clientId = str(n, "clientId");
                string cId = serverId(actionType == 1 ? clientId ?? str(n, "cId") : str(n, "cId"));
                var note = team.notes.Find(m => m.cId == cId);
                bool bSave = true, bChange = false;
                if (actionType == 1 && note == null)
                {
                    note = new TeamNote { cId = newId(), createTime = now(), createUserId = acc.userId };
                    team.notes.Add(note);
                    if (clientId != null)
                    {
                        team.ids[clientId] = note.cId;
                    }
                }
                if (note == null || note.deleted)
                {
                    // Deleting a note already deleted has its way; anything else on it fails.
                    bSave = note != null && actionType == 3;
                }
                else
                {
                    string before = JsonConvert.SerializeObject(note), oldContent = note.content, oldNextId = note.nextId;
                    int oldStatus = note.status;
                    bool bNew = note.createVersion == 0;
                    if (actionType == 3)
                    {
                        note.deleted = true;
                    }
                    else
                    {
                        note.content = str(n, "content") ?? note.content;
                        note.lineFeed = num(n, "lineFeed");
                        note.status = num(n, "status");
                    }
                    bChange = bNew || note.deleted || before != JsonConvert.SerializeObject(note);
                    if (actionType != 3)
                    {
                        note.nextId = str(n, "nextId") ?? note.nextId;
                    }
                    if (!bChange && note.nextId != oldNextId)
                    {
                        // A re-send for the next id alone only moves the note: who changed it and
                        // when stay, and nothing is logged.
                        note.touch(v);
                        touched.Add(note);
                        bChanged = true;
                    }
                    if (bChange)
                    {
                        note.updateUserId = acc.userId;
                        note.updateUserAvatar = acc.info.avatar;
                        note.updateTime = now();
                        note.touch(v);
                        touched.Add(note);
                        bChanged = true;
                        if (bNew || note.deleted || oldContent != note.content)
                        {
                            teamLog(team, me, acc, note, bNew ? 1 : note.deleted ? 3 : 2, bNew ? string.Empty : oldContent);
                        }
                        if (!note.deleted && oldStatus != 1 && note.status == 1)
                        {
                            teamLog(team, me, acc, note, 4, note.content);
                            var creator = team.members.Find(m => m.userId == note.createUserId) ?? me;
                            team.comps.Add(new TeamCompItem
                            {
                                tId = newId(), cId = note.cId, content = note.content, completedTime = note.updateTime,
                                userId = acc.userId, userAvatar = acc.info.avatar, userRealName = me.userRealName,
                                createUserId = creator.userId, createUserRealName = creator.userRealName, createTime = note.createTime
                            });
                        }
                    }
                }
                results.Add(new
                {
                    cId = note == null ? cId : note.cId,
                    clientId = clientId,
                    isSave = bSave,
                    msg = bSave ? string.Empty : "内容不存在",
                    updateTime = note == null ? string.Empty : note.updateTime,
                    isChange = bChange
                });
            }
            // A nextId may name a note made later in the same save.
            touched.ForEach(m => m.nextId = serverId(m.nextId));
            if (bChanged)
            {
                team.version = v;
            }
            return new { teamId = team.detail.teamId, version = team.version.ToString(), notesResult = results };
        }

        private void teamLog(Team team, Member me, Account acc, TeamNote note, int actionType, string oldContent)
        {
            team.log.Add(new TeamLogItem
            {
                tId = newId(), cId = note.cId, actionType = actionType, logTime = now(), userId = acc.userId,
                userAvatar = acc.info.avatar, userRealName = me.userRealName, logObj = diff(oldContent, note.content)
            });
        }

        private object teamNoteCompleted(Req r)
        {
            Member me;
            var team = teamFor(r, out me);
            return page(team.comps, str(r.p, "indexId"), num(r.p, "pageSize"));
        }

        /// <summary>
        /// actionType 0 asks for every kind of entry, another value for that kind only.
        /// </summary>
        private object teamNoteLog(Req r)
        {
            Member me;
            var team = teamFor(r, out me);
            int actionType = num(r.p, "actionType");
            return page(team.log, str(r.p, "indexId"), num(r.p, "pageSize"), m => actionType == 0 || m.actionType == actionType);
        }
    }

    /// <summary>
    /// A team: its detail, members and notes with the team's version (1 as seeded), the client's
    /// temporary ids and the server ids given for them, and its logs.
    /// </summary>
    public class Team
    {
        public TeamDetail detail;
        public int version = 1;
        public List<Member> members = new List<Member>();
        public List<TeamNote> notes = new List<TeamNote>();
        public Dictionary<string, string> ids = new Dictionary<string, string>();
        public List<TeamLogItem> log = new List<TeamLogItem>();
        public List<TeamCompItem> comps = new List<TeamCompItem>();
    }

    /// <summary>
    /// The client's CRetTeamDetail.
    /// </summary>
    public class TeamDetail
    {
        public int teamId;
        public int vipLevel;
        public string shortName = string.Empty;
        public string name = string.Empty;
        public string describe = string.Empty;
        public string logo = string.Empty;
        public int userCountLimit;
        public int userCount;
        public int userOnLineCount;
        public int userJoinType;
        public string userJoinPassword = string.Empty;
        public int isShowClass;
        public int status;
        public string version;
        public string createTime;
        public int createUserId;
        public string createUserName = string.Empty;
        public string createUserMobile = string.Empty;

        public TeamDetail copy()
        {
            return (TeamDetail)MemberwiseClone();
        }
    }

    /// <summary>
    /// The client's CRetTeamUsersItemDetail; roleType "team" for the team's manager, "employee" for
    /// the others.
    /// </summary>
    public class Member : Versioned
    {
        public int teamId;
        public int userId;
        public int joinType = 2;
        public string roleType = "employee";
        public string roleName = "员工";
        public string userRealName;
        public string userJob = string.Empty;
        public string userAvatar = string.Empty;
        public string userNick = string.Empty;
        public string joinTime;
        [JsonIgnore] public int isShowClass;
    }

    /// <summary>
    /// The client's CRetTeamAltContentItemDetail; status 0 open, 1 completed.
    /// </summary>
    public class TeamNote : Versioned
    {
        public string cId;
        public string content = string.Empty;
        public int lineFeed;
        public string nextId = string.Empty;
        public int status;
        public string createTime;
        public int updateUserId;
        public string updateUserAvatar = string.Empty;
        public string updateTime = string.Empty;
        [JsonIgnore] public int createUserId;
    }

    /// <summary>
    /// The client's CRetTeamLogItem: actionType 1 made, 2 changed, 3 deleted, 4 completed.
    /// </summary>
    public class TeamLogItem : LogItem
    {
        public string cId;
        public int actionType;
        public string logTime;
        public int userId;
        public string userAvatar;
        public string userRealName;
        public Diff logObj;
        public List<string> logItems = new List<string>();
    }

    /// <summary>
    /// The client's CRetTeamCompItem.
    /// </summary>
    public class TeamCompItem : LogItem
    {
        public string cId;
        public string content;
        public string completedTime;
        public int userId;
        public string userAvatar;
        public string userRealName;
        public int createUserId;
        public string createUserRealName;
        public string createTime;
    }
}
