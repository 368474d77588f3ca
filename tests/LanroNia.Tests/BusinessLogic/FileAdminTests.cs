using System.Linq;
using System.Text;
using BriveTor.ASM.BusinessLogic;
using Xunit;

namespace LanroNia.Tests.BusinessLogic
{
    // A file's stored contents (FileAdmin.RetrieveContents) are decoded by the encoding EncodingType reads from them.
    public class FileAdminTests
    {
        [Fact]
        public void LittleEndianUnicodeFileIsDecodedAsUnicode()
        {
            byte[] contents = Encoding.Unicode.GetPreamble().Concat(Encoding.Unicode.GetBytes("[Setup]\r\nName=Sample")).ToArray();

            Encoding encoding = EncodingType.GetType(contents);

            Assert.Equal("\uFEFF[Setup]\r\nName=Sample", encoding.GetString(contents));
        }
    }
}
