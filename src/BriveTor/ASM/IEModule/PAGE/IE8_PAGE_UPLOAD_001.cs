/*
 * Flags input tags whose type attribute holds quoted text containing "file". For example, in
 * '<input name="f" type="file">' group 1 captures 'type="file"'. FilterFile returns true for a
 * non-zero FileType and also for any file whose IE8Mode is Standards.
 */
using System.Diagnostics.CodeAnalysis;

namespace BriveTor.ASM.IEModule.PAGE
{
    using ASM.BusinessLogic.RuleModuleArchitecture.Rules;
    using ASM.Common.RuleModules;
    using ASM.Common.RuleModules.Rules;
    using ASM.Common.RuleModules.webapps;
    using ASM.Common.RuleModules.WebApplicationModules;



    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "There are no fields to dispose")]
    internal class IE8_PAGE_UPLOAD_001 : WebAppRegexRule<IECaptureFile>
    {
        public IE8_PAGE_UPLOAD_001(RuleGroup rule_group, IFileRetriever<IECaptureFile> fileRetriever)
            : base(rule_group, fileRetriever)
        {
            Regexes = new System.Collections.Generic.List<string>{@"\<input.*?(type\s*=\s*?[""'].*?file.*?[""'])"};
        }

        protected override bool FilterFile(IECaptureFile file)
        {
            return (file.FileType != 0 || file.IE8Mode == Modes.Standards);
        }
    }
}
