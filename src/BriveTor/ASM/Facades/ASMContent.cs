/*
 * Subclasses the upload web service so each new instance is passed to
 * WebServiceFactory.InitWebServiceUrl.
 */
namespace BriveTor.ASM.Facades
{
    public class ASMFileUpload : BriveTor.ASM.Common.WebServices.ASMFileUpload
    {
        public ASMFileUpload() : base()
        {
            BriveTor.ASM.WebServiceFactory.InitWebServiceUrl(this);
        }
    }
}
