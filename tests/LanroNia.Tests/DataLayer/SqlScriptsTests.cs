using System;
using System.IO;
using System.Text;
using BriveTor.ASM.DataLayer.BaseLayer;
using Xunit;

namespace LanroNia.Tests.DataLayer
{
    // SqlScripts holds the statements the entities run: each line of a script file is an
    // 8-digit hex id followed by its SQL, served by id within the namespace it was cached under.
    [Collection("ServerConfiguration")]
    public class SqlScriptsTests
    {
        /// <summary>
        /// Wraps script text as UTF-8 bytes, the form CacheSql reads.
        /// </summary>
        static Stream Script(string text)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }

        [Fact]
        public void ServesEachScriptByItsHexId()
        {
            // The ids differ in letter case and the first line ends in spaces; both ids parse as
            // hex and the SQL comes back trimmed.
            SqlScripts.Singleton.CacheSql("LanroNia.Tests.Scripts",
                Script("00b00101INSERT INTO [dbo].[msi_bindimage] VALUES (@a)  \r\n00B00301SELECT [bindimage_id] FROM [dbo].[msi_bindimage]\r\n"));

            Assert.Equal("INSERT INTO [dbo].[msi_bindimage] VALUES (@a)", SqlScripts.Singleton.GetSqlScript("LanroNia.Tests.Scripts", 0xB00101));
            Assert.Equal("SELECT [bindimage_id] FROM [dbo].[msi_bindimage]", SqlScripts.Singleton.GetSqlScript("LanroNia.Tests.Scripts", 0xB00301));
            // An uncached namespace yields null, not an exception.
            Assert.Null(SqlScripts.Singleton.GetSqlScript("LanroNia.Tests.NotLoaded", 0xB00101));
        }

        [Fact]
        public void TheBriveTorScriptsAreLoadedOnlyByTheEntityLibrary()
        {
            // The "brivetor" namespace is refused by both loading routes.
            Assert.Throws<NotSupportedException>(() => SqlScripts.Singleton.CacheSql("brivetor", Script("00010101SELECT 1\r\n")));
            Assert.Throws<NotSupportedException>(() => SqlScripts.Singleton.BriveTorSql(Script("00010101SELECT 1\r\n")));
        }
    }
}
