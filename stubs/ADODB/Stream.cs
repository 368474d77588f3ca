// Stand-in for ADODB.Stream (the ADO COM library, Windows only): the bytes that CDO.Message.GetStream
// hands back, saved to a file.
using System.IO;

namespace ADODB
{
    public enum SaveOptionsEnum
    {
        adSaveCreateOverWrite = 2
    }

    public class Stream
    {
        private readonly byte[] data;

        internal Stream(byte[] data)
        {
            this.data = data;
        }

        public void SaveToFile(string FileName, SaveOptionsEnum Options)
        {
            File.WriteAllBytes(FileName, data);
        }
    }
}
