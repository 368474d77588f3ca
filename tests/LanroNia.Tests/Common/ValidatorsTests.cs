using BriveTor.ASM.Common;
using Xunit;

namespace LanroNia.Tests.Common
{
    // The name rule the OS import and rename dialogs apply to an image's name before it is sent to the server.
    public class ValidatorsTests
    {
        [Fact]
        public void StrictNameTakesWordsAndPunctuationButNotEmptyOrOtherSigns()
        {
            // An empty string means the name complies; otherwise the message names the field it
            // was given.
            Assert.Equal("", Validators.IsStrictNameCompliant("Windows 7 SP1 (x64) - gold_2.0", "Image name"));
            Assert.Contains("Image name", Validators.IsStrictNameCompliant("  ", "Image name"));
            // Signs such as the semicolon and the slash are refused even between word characters.
            Assert.NotEqual("", Validators.IsStrictNameCompliant("Win7;DROP", "Image name"));
            Assert.NotEqual("", Validators.IsStrictNameCompliant("a/b", "Image name"));
        }
    }
}
