using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using BriveTor.MSI;
using Xunit;
using Record = BriveTor.MSI.Record;

namespace LanroNia.Tests.MSI
{
    // The MSI wrapper (BriveTor.MSI) reads an MSI database as the import tasks do (views with parameters, records, summary
    // information) and writes it as the fixes do (a Modification committed to the database); the database is made by
    // wixl (msitools) and read through msi.dll's stand-in over libmsi.
    public class DatabaseTests : IDisposable
    {
        /// <summary>
        /// Each test instance has its own folder, so the fixed names sample.msi and readme.txt
        /// never collide between tests.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "lanronia_msi_" + Guid.NewGuid().ToString("N"));

        public DatabaseTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private string MakeMsi()
        {
            File.WriteAllText(Path.Combine(_dir, "readme.txt"), "hello");
            File.WriteAllText(Path.Combine(_dir, "sample.wxs"),
                "<Wix xmlns='http://schemas.microsoft.com/wix/2006/wi'>" +
                "<Product Id='*' Name='Sample' Manufacturer='Tests' Version='1.2.3' Language='1033' UpgradeCode='8D5D3B6E-0A7B-4C3C-9C7E-2B1D9A1E7F10'>" +
                "<Package InstallerVersion='200' Compressed='yes' Comments='Sample package' />" +
                "<Media Id='1' Cabinet='sample.cab' EmbedCab='yes' />" +
                "<Directory Id='TARGETDIR' Name='SourceDir'><Directory Id='ProgramFilesFolder'><Directory Id='INSTALLDIR' Name='Sample'>" +
                "<Component Id='Readme' Guid='5A0B3C42-6C1E-4D2B-8E5A-3F0C1D2E4B6A'><File Id='ReadmeFile' Source='readme.txt' /></Component>" +
                "</Directory></Directory></Directory>" +
                "<Feature Id='Main' Level='1'><ComponentRef Id='Readme' /></Feature></Product></Wix>");
            // wixl runs in _dir, so readme.txt, sample.wxs and sample.msi resolve there. Exit code
            // 0 means the package was built.
            var wixl = Process.Start(new ProcessStartInfo("wixl", "-o sample.msi sample.wxs") { WorkingDirectory = _dir, UseShellExecute = false });
            wixl.WaitForExit();
            Assert.Equal(0, wixl.ExitCode);
            return Path.Combine(_dir, "sample.msi");
        }

        private static string Property(Database db, string name)
        {
            // The ? marker is filled from the parameters record when the view executes.
            using (View view = db.OpenView("SELECT `Value` FROM `Property` WHERE `Property` = ?"))
            using (var parameters = new Record(1))
            {
                // In this wrapper the first field is index 0.
                parameters.SetField(0, name);
                view.Execute(parameters);
                using (Record row = view.Fetch())
                {
                    // Fetch returns null when no row matches, so an absent property reads as null.
                    return row == null ? null : row.GetString(0);
                }
            }
        }

        [Fact]
        public void AnMsiIsReadThroughItsViewsRecordsAndSummaryInformation()
        {
            using (var db = new Database(MakeMsi(), Database.PersistModeEnum.ReadOnly))
            {
                Assert.Equal("Sample", Property(db, "ProductName"));
                Assert.Null(Property(db, "NoSuchProperty"));

                using (View view = db.OpenView("SELECT `FileName`, `FileSize` FROM `File`"))
                {
                    view.Execute();
                    using (Record file = view.Fetch())
                    {
                        // FileName can hold a "short|long" pair, so only the ending is checked.
                        Assert.EndsWith("readme.txt", file.GetString(0));
                        // readme.txt holds "hello", which is 5 bytes.
                        Assert.Equal(5, file.GetInteger(1));
                    }
                    Assert.Null(view.Fetch());
                }

                using (SummaryInfo summary = db.GetSummaryInfo(0))
                {
                    Assert.Equal("Sample package", summary.GetString(SummaryInfo.PropertyID.Comments));
                    // In MSI summary information, PageCount holds the package's InstallerVersion,
                    // here 200.
                    Assert.Equal(200, summary.GetInteger(SummaryInfo.PropertyID.PageCount));
                }

                // A query on an unknown table fails when the view is opened, with a nonzero native
                // error.
                var error = Assert.Throws<System.ComponentModel.Win32Exception>(() => db.OpenView("SELECT * FROM `NoSuchTable`"));
                Assert.NotEqual(0, error.NativeErrorCode);
            }
        }

        [Fact]
        public void AModificationIsWrittenToTheDatabase()
        {
            string msi = MakeMsi();
            // Changes made in Transact mode are found on disk when the file is reopened read-only
            // after this database is disposed.
            using (var db = new Database(msi, Database.PersistModeEnum.Transact))
            using (var added = new Record(2))
            using (var changed = new Record(2))
            {
                added.SetField(0, "ALLUSERS");
                added.SetField(1, "1");
                new Modification("SELECT `Property`, `Value` FROM `Property`", null, Modification.TypeEnum.Insert, added).Apply(db, null);
                changed.SetField(0, "ProductName");
                changed.SetField(1, "Sample (fixed)");
                using (var key = new Record(1))
                {
                    key.SetField(0, "ProductName");
                    // The key record selects the ProductName row, and the changed record is
                    // written into it.
                    new Modification("SELECT `Property`, `Value` FROM `Property` WHERE `Property` = ?", key, Modification.TypeEnum.Update, changed).Apply(db, null);
                }
            }
            using (var db = new Database(msi, Database.PersistModeEnum.ReadOnly))
            {
                Assert.Equal("1", Property(db, "ALLUSERS"));
                Assert.Equal("Sample (fixed)", Property(db, "ProductName"));
            }
        }
        // the tasks read an MSI and make one on several worker threads at once
        [Fact]
        public void TwoMsisMadeSideBySideAreBothWhole()
        {
            string sample = MakeMsi();
            // 100 iterations run on pool threads. Each reads the shared sample and creates its own
            // file.
            Parallel.For(0, 100, i =>
            {
                string msi = Path.Combine(_dir, i + ".msi"), name;
                using (var db = new Database(sample, Database.PersistModeEnum.ReadOnly))
                    name = Property(db, "ProductName") + " " + i;
                using (var db = new Database(msi, Database.PersistModeEnum.Create))
                {
                    // The created table needs its PRIMARY KEY clause.
                    using (View create = db.OpenView("CREATE TABLE `Property` (`Property` CHAR(72) NOT NULL, `Value` LONGCHAR NOT NULL PRIMARY KEY `Property`)"))
                        create.Execute();
                    // The name is "Sample" plus a number, with no quote that would break the SQL
                    // literal.
                    using (View insert = db.OpenView("INSERT INTO `Property` (`Property`, `Value`) VALUES ('ProductName', '" + name + "')"))
                        insert.Execute();
                }
                using (var db = new Database(msi, Database.PersistModeEnum.ReadOnly))
                    Assert.Equal(name, Property(db, "ProductName"));
            });
        }

        // msi.dll's MsiOpenDatabase answers ERROR_OPEN_FAILED for a file that is missing or not an MSI
        [Fact]
        public void AFileThatIsNotAnMsiIsRefusedAtOpen()
        {
            string text = Path.Combine(_dir, "readme.txt");
            File.WriteAllText(text, "not an msi");
            foreach (string path in new[] { text, Path.Combine(_dir, "missing.msi") })
                Assert.Equal(110, Assert.Throws<System.ComponentModel.Win32Exception>(() => new Database(path, Database.PersistModeEnum.Transact)).NativeErrorCode);
        }
    }
}
