/*
 * Tests the SysEvent family: each boolean flag property against its bit in State, IsDifferent, how
 * ServerException builds State and Msg and survives an XML round trip, and when LoginStatus
 * reports success.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using GarreLix.Resources.Shared;
using Xunit;

namespace GarreLix.Tests
{
    public class SysEventTests
    {
        [Theory]
        [InlineData("IsLogin", 1, 0)]
        [InlineData("DBOpen", 2, 1023 & ~2 & ~8)]
        [InlineData("InTrans", 4, 1023 & ~4)]
        [InlineData("DBConnBroken", 8, 1023 & ~8)]
        [InlineData("SessionChanged", 16, 1023 & ~16)]
        [InlineData("InFatalError", 32, 1023 & ~32)]
        [InlineData("OtherErrors", 64, 1023 & ~64)]
        [InlineData("TryCommit", 128, 1023 & ~128)]
        [InlineData("TryRollback", 256, 1023 & ~256)]
        [InlineData("HasMessages", 512, 1023 & ~512)]
        public void EachFlagSetsAndClearsItsBit(string flag, int bit, int cleared)
        {
            var prop = typeof(SysEvent).GetProperty(flag);
            var e = new SysEvent();

            // A new event has State 0, so one set flag must give exactly its bit.
            prop.SetValue(e, true);
            Assert.Equal(bit, e.State);
            Assert.True((bool)prop.GetValue(e));

            // 1023 sets all ten bits, so the result shows which bits each setter drops.
            e.State = 1023;
            prop.SetValue(e, false);
            Assert.Equal(cleared, e.State);
            Assert.False((bool)prop.GetValue(e));
        }

        [Fact]
        public void IsDifferentComparesTypeStateAndMsg()
        {
            var e = new SysEvent { State = 3, Msg = "m" };

            // Local is not part of the comparison.
            Assert.False(e.IsDifferent(new SysEvent { State = 3, Msg = "m", Local = true }));
            Assert.True(e.IsDifferent(null));
            Assert.True(e.IsDifferent(new AbortMessage { State = 3, Msg = "m" }));
            Assert.True(e.IsDifferent(new SysEvent { State = 2, Msg = "m" }));
            Assert.True(e.IsDifferent(new SysEvent { State = 3, Msg = "n" }));
        }

        [Fact]
        public void ServerExceptionHoldsEachInnerExceptionAndAppendsTheNext()
        {
            var ex = new ServerException(new SysEvent { State = 3 },
                new ApplicationException("outer", new InvalidOperationException("inner")));
            ex.Add(new ArgumentException("later"));

            // The constructor keeps the given 3 and adds 32, the InFatalError bit, giving 35.
            Assert.Equal(3 | 32, ex.State);
            // The message must list the outer exception, then its inner one, then a separator
            // before each exception given to Add, with lines split by \r\n.
            int outer = ex.Msg.IndexOf("Exception: System.ApplicationException\r\nouter\r\n");
            int inner = ex.Msg.IndexOf("Exception: System.InvalidOperationException\r\ninner\r\n");
            int next = ex.Msg.IndexOf("next server exception");
            int later = ex.Msg.IndexOf("Exception: System.ArgumentException\r\nlater\r\n");
            Assert.True(0 <= outer && outer < inner && inner < next && next < later, ex.Msg);
        }

        [Fact]
        public void ServerExceptionComesBackFromXmlWhereASysEventIsDeclared()
        {
            var serializer = new XmlSerializer(typeof(SysEvent));
            var writer = new StringWriter();
            // The serializer is built for SysEvent only, yet the derived type must come back; 40
            // is bits 8 and 32.
            serializer.Serialize(writer, new ServerException { State = 40, Msg = "failed" });

            var back = serializer.Deserialize(new StringReader(writer.ToString()));

            var ex = Assert.IsType<ServerException>(back);
            Assert.Equal(40, ex.State);
            Assert.Equal("failed", ex.Msg);
        }

        [Fact]
        public void LoginSucceedsOnlyWithAnEmptyError()
        {
            // A new LoginStatus counts as successful, so its default Err must be empty; null is
            // treated as failure, not as empty.
            Assert.True(new LoginStatus().Suc);
            Assert.False(new LoginStatus { Err = "denied" }.Suc);
            Assert.False(new LoginStatus { Err = null }.Suc);
        }
    }
}
