using System;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

using mshtml;

namespace DirectedSpider.BHO
{
    public static class RawHtml
    {
        public static string FromDocument(HTMLDocument document)
        {
            return new HtmlFromDocument(document).Html;
        }

        public static string FromDocument(HTMLDocument document, string charset)
        {
            return new HtmlFromDocument(document, charset).Html;
        }

        public static string FromUrl(string url, string encoding)
        {
            return new HtmlFromUrl(url, encoding).Html;
        }
    }

    public class HtmlFromDocument
    {
        private const int StatFlagNoName = 1;

        private HTMLDocument document;
        private string charset;

        public string Html { get; private set; }

        public HtmlFromDocument(HTMLDocument document)
            : this(document, document.charset) //ie detects charset automatically
        {
        }

        public HtmlFromDocument(HTMLDocument document, string charset)
        {
            this.document = document;
            this.charset = charset;

            SetHtmlFromDocument();
        }

        private void SetHtmlFromDocument()
        {
            IPersistStreamInit psi = document as IPersistStreamInit;

            IStream stream = null;

            if (psi == null) return;

            try
            {
                //Save the html document to stream
                stream = GetSaveStream();

                if (stream == null) return;

                psi.Save(stream, false);

                Html = StreamToString(stream);
            }
            catch
            {
            }
            finally
            {
                if (stream != null) Marshal.ReleaseComObject(stream);
            }
        }

        private IStream GetSaveStream()
        {
            IStream stream = null;

            //create stream
            IntPtr hGlobal = Marshal.AllocHGlobal(2048);

            CreateStreamOnHGlobal(hGlobal, true, out stream);

            if (stream == null) Marshal.FreeHGlobal(hGlobal);

            return stream;
        }

        private string StreamToString(IStream stream)
        {
            System.Runtime.InteropServices.ComTypes.STATSTG statstg;

            stream.Stat(out statstg, StatFlagNoName);

            if (statstg.cbSize == 0) return null;

            //cbSize is bytes size
            int htmlSize = (int)statstg.cbSize;

            byte[] bytes = new byte[htmlSize];
            IntPtr hGlobal = IntPtr.Zero;

            if (GetHGlobalFromStream(stream, out hGlobal) != 0) return null;

            Marshal.Copy(hGlobal, bytes, 0, htmlSize);

            return Encoding.GetEncoding(charset).GetString(bytes);
        }

        [DllImport("ole32.dll")]
        static extern int CreateStreamOnHGlobal(IntPtr ptr, bool delete, out IStream pOutStm);

        [DllImport("ole32.dll")]
        static extern int GetHGlobalFromStream(IStream pstm, out IntPtr phglobal);

        [ComImport]
        [ComVisible(true)]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        [Guid("7FD52380-4E07-101B-AE2D-08002B2EC713")]
        public interface IPersistStreamInit
        {
            void GetClassID(ref Guid clsId);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            int IsDirty();

            [MethodImpl(MethodImplOptions.PreserveSig)]
            int Load(IStream stream);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            int Save(IStream stream, bool clearDirty);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            int GetSizeMax([In, Out, MarshalAs(UnmanagedType.U8)] ref long size);

            [MethodImpl(MethodImplOptions.PreserveSig)]
            int InitNew();
        }
    }

    public class HtmlFromUrl
    {
        public string Url { get; private set; }
        public Encoding Encoding { get; private set; }
        public string Html { get; private set; }

        public HtmlFromUrl(string url, Encoding encoding)
        {
            Url = url;
            Encoding = encoding;

            DownloadHtml();
        }

        public HtmlFromUrl(string url)
            : this(url, Encoding.UTF8)
        {
        }

        public HtmlFromUrl(string url, string charset)
            : this(url, string.IsNullOrEmpty(charset) ? Encoding.UTF8 : Encoding.GetEncoding(charset))
        {
        }

        private void DownloadHtml()
        {
            try
            {
                using (var web = new WebClient())
                {
                    web.Encoding = Encoding;

                    Html = web.DownloadString(Url);
                }
            }
            catch
            {
                Html = null;
            }
        }
    }
}
