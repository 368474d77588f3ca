// Stand-in for Microsoft.JScript.Vsa.VsaEngine (Microsoft.JScript.dll, which Debian's Mono lacks):
// one script engine whose globals last from one evaluation to the next, run by Jint.
namespace Microsoft.JScript.Vsa
{
    public class VsaEngine
    {
        internal Jint.Engine Engine = new Jint.Engine();

        public static VsaEngine CreateEngine()
        {
            return new VsaEngine();
        }

        // Drops the globals of earlier evaluations.
        public void Restart()
        {
            Engine = new Jint.Engine();
        }
    }
}
