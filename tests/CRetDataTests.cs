/*
 * Checks how CRetData<T>.getData turns a raw server reply into a typed result. The reply text is
 * passed as the first item of a list whose second item is empty. A good reply fills code, msg and
 * data, null strings read as empty strings, and empty or non-JSON text is reported by
 * isSerializeErr rather than thrown.
 */
using System.Collections.Generic;
using jallaza.project.jyq.Models;
using Xunit;

namespace jallaza.project.jyq.Tests
{
    public class CRetDataTests
    {
        [Fact]
        public void ReadsAnUnencryptedServerReply()
        {
            var reply = "{\"code\":200,\"msg\":\"ok\",\"data\":{\"accessToken\":\"t1\",\"userKey\":\"k1\"}}";

            var ret = CRetData<CRetLogin>.getData(new List<string> { reply, "" });

            Assert.True(ret.isSucc());
            Assert.Equal("t1", ret.data.accessToken);
            Assert.Equal("k1", ret.data.userKey);
        }

        [Fact]
        public void NullStringsOfAReplyReadAsEmpty()
        {
            var reply = "{\"code\":200,\"msg\":null,\"data\":{\"accessToken\":null,\"userKey\":\"k1\"}}";

            var ret = CRetData<CRetLogin>.getData(new List<string> { reply, "" });

            Assert.Equal("", ret.msg);
            Assert.Equal("", ret.data.accessToken);
        }

        [Fact]
        public void AnEmptyOrBrokenReplyIsAParseError()
        {
            // Empty text and an HTML start both count as a parse error, not as a failed call.
            Assert.True(CRetData<CRetLogin>.getData(new List<string> { "", "" }).isSerializeErr());
            Assert.True(CRetData<CRetLogin>.getData(new List<string> { "<html>", "" }).isSerializeErr());
        }
    }
}
