using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.GenericData;
using Xunit;

namespace LanroNia.Tests.BusinessLogic
{
    // Generic data import: the integration collectors write a BriveTor Meta XML document
    // into a segmented gzip upload; the server (GenericData) reads it back into its processor.
    public class GenericDataTests
    {
        /// <summary>
        /// Each callback is logged as one line, with a value's runtime type, so one list checks
        /// order, nesting and types. Every callback returns true.
        /// </summary>
        private class Recorder : Processor
        {
            public List<string> Calls = new List<string>();
            public override bool Begin(string version, string source, string instance, string instanceVersion, DateTime timestamp) { Calls.Add("Begin " + source + " " + instance + " " + instanceVersion); return true; }
            public override bool End() { Calls.Add("End"); return true; }
            public override bool BeginEntity(string type, string id) { Calls.Add("BeginEntity " + type + " " + id); return true; }
            public override bool EndEntity(bool commit) { Calls.Add("EndEntity " + commit); return true; }
            /// <summary>
            /// Invariant formatting keeps the expected dates and numbers the same on any machine
            /// culture.
            /// </summary>
            public override bool AddValue(string name, object value) { Calls.Add("AddValue " + name + " " + value.GetType().Name + " " + (value is byte[] ? Convert.ToBase64String((byte[])value) : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture))); return true; }
            public override bool AddRelation(string name, string src_type, string src_id, string dst_type, string dst_id, string rel_entity_type, string rel_entity_id) { Calls.Add(string.Join(" ", "AddRelation", name, src_type, src_id, dst_type, dst_id, rel_entity_type, rel_entity_id)); return true; }
        }

        [Fact]
        public void CollectedEntitiesValuesAndRelationsReachTheProcessorNestedAndTyped()
        {
            var file = new MemoryStream();
            // The file is still seeked after this block, so disposing the compressing stream
            // leaves it open. Reading starts only once it is disposed.
            using (var szip = new SegmentedGZipStream(file, CompressionMode.Compress))
            {
                var writer = new Writer(szip, "SCCM", "S01", "5");
                Entity category = writer.AddEntity("AdCategory", "cat");
                category.AddValue("Name", "Office");
                // A nested entity without an id arrives with an empty id. The int 7 is read back
                // as an Int64.
                category.AddEntity("AdCategoryCodeName").AddValue("Code", 7);
                // Flag is written after the nested entity but reaches the processor before it: an
                // entity's values come before its children.
                category.AddValue("Flag", true);
                writer.AddEntity("SccmSystem", "1").AddValue("Modified", new DateTime(2010, 5, 4, 3, 2, 1, DateTimeKind.Utc));
                // The null relation entity type and id arrive empty, hence the two trailing
                // spaces.
                writer.AddRelation("SccmCollectionMember", "SccmSystem", "1", "AdCategory", "cat", null, null);
                writer.Close();
            }
            file.Seek(0, SeekOrigin.Begin);

            var recorder = new Recorder();
            using (var gzip = new SegmentedGZipStream(file, CompressionMode.Decompress))
                Assert.True(new Reader(gzip, recorder).Read());

            Assert.Equal(new[]
            {
                "Begin SCCM S01 5",
                "BeginEntity AdCategory cat", "AddValue Name String Office", "AddValue Flag Boolean True",
                "BeginEntity AdCategoryCodeName ", "AddValue Code Int64 7", "EndEntity True", "EndEntity True",
                "BeginEntity SccmSystem 1", "AddValue Modified DateTime 05/04/2010 03:02:01", "EndEntity True",
                "AddRelation SccmCollectionMember SccmSystem 1 AdCategory cat  ",
                "End",
            }, recorder.Calls);
        }
    }
}
