using System.Linq;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Models.Group;
using jallaza.project.jyq.Tools;
using Xunit;

namespace jallaza.project.jyq.Tests
{
    /// <summary>
    /// The server-backed jobs, through the client's own calls against the notes server (stubs/server).
    /// </summary>
    public class ServerTests
    {
        private const string c_seed = @"{
            ""accounts"": [{""userName"": ""li"", ""pwd"": ""123456""}, {""userName"": ""wang"", ""pwd"": ""654321""},
                           {""userName"": ""zhao"", ""pwd"": ""111111""}],
            ""teams"": [{""teamId"": 7, ""name"": ""销售部"", ""members"": [
                {""userName"": ""li"", ""roleType"": ""team"", ""roleName"": ""管理员"", ""userRealName"": ""李四""},
                {""userName"": ""wang"", ""userRealName"": ""王五""}]}]}";

        [Fact]
        public void SignsInAndRefusesAWrongPassword()
        {
            using (var server = new TestServer(c_seed))
            {
                var wrong = server.signIn("li", "654321");
                Assert.False(wrong.isSucc());
                Assert.False(CServFun.getUserInfo().isSucc());

                Assert.True(server.signIn("li", "123456").isSucc());
                var info = CServFun.getUserInfo();
                Assert.True(info.isSucc());
                Assert.Equal("li", info.data.account);
            }
        }

        [Fact]
        public void ARefreshedTokenReplacesTheOldKey()
        {
            using (var server = new TestServer(c_seed))
            {
                server.signIn("li", "123456");
                string oldKey = ModelData.appConf.userKey;

                Assert.True(CServFun.refreshAccessToken().isSucc());
                Assert.NotEqual(oldKey, ModelData.appConf.userKey);
                Assert.True(CServFun.getUserInfo().isSucc());

                ModelData.appConf.userKey = oldKey;
                Assert.False(CServFun.getUserInfo().isSucc());
            }
        }

        [Fact]
        public void KeepsTheWifiList()
        {
            using (var server = new TestServer(c_seed))
            {
                server.signIn("li", "123456");
                var wifi = new CWifiData("家", "HomeNet");
                string wifiId = CWifiDataSave.addToServ(wifi);
                Assert.False(string.IsNullOrEmpty(wifiId));
                Assert.False(CCommon.isTempId(wifiId));

                wifi.wifiId = wifiId;
                wifi.alias = "家里";
                Assert.True(CWifiDataSave.modifyToServ(wifi));
                Assert.Equal("家里", CWifiDataSave.getDataFromServ().Single(m => m.wifiId == wifiId).alias);

                Assert.True(CWifiDataSave.deleteToServ("HomeNet"));
                Assert.Empty(CWifiDataSave.getDataFromServ());
            }
        }

        [Fact]
        public void OnlyMembersReachATeam()
        {
            using (var server = new TestServer(c_seed))
            {
                server.signIn("zhao", "111111");
                Assert.Equal(0, CRetTeams.getServData().data.count);
                Assert.False(CRetTeamAlt.getServData(7, "0").isSucc());

                server.signIn("wang", "654321");
                Assert.Equal(7, CRetTeams.getServData().data.datas.Single().teamId);
                var users = CRetTeamUsers.getServData(7, "0").data.datas;
                Assert.Equal(new[] { "李四", "王五" }, users.Select(m => m.detail.userRealName));
            }
        }
    }
}
