using System; 
using System.IO; 
using System.IO.Compression; 

/**
* Allows a large Gzip stream to be split into several GZip streams, each
* of which can be individually decompressed.
* 
* eg You can compress a 100GB file into a 10GB file, but currently unArj and .NET
* provide no way to unzip the big file without unziping the whole thing. ::endsigh::
*/
namespace BriveTor.ASM.Common
{
    /// <summary>
    /// A wrapper around GZipStreams to allow very large files to be compressed and
    /// decompressed.
    /// 
    /// If can compress enough data to overcome the overhead of the GZip file format
    /// You can find the files off-line and decompress them to reduce memory and disk
    /// requirements.
    /// 
    /// Attempts to alleviate the limitations of:
    ///     GZip: http://www.gzip.org/
    /// 
    /// Wraps around:
    ///     System.IO.Compression.GZipStream: http://msdn.microsoft.com/en-us/library/system.io.compression.gzipstream.aspx
    /// </summary>
    public class SegmentedGZipStream : Stream
    {
        // Segments are split in a somewhat arbitrary multiple of GZip's file size limit
        private const uint MaxSize = 1000000000;

        private bool _own_stream;
        /// <summary>
        /// Uncompressed bytes written to the current segment. Write keeps this at or below MaxSize.
        /// </summary>
        private long _size;
        /// <summary>
        /// In Compress mode this is the position of the current segment's 4-byte length prefix. In
        /// Decompress mode it is the position just past the end of the current segment.
        /// </summary>
        private long _segment_start;
        private Stream _stream;
        private GZipStream _gzip;
        private CompressionMode _mode;

        #region constructor, destructors

        /// <summary>
	    ///	The constructor of an GZip segment file.
	    /// </summary>
	    /// <param name="stream">
	    /// A data connection to a physical file.
	    /// This class will reference this stream, you should never work with this stream while the
	    /// SegmentedGZipStream is still accessing it! (see the utility functions below) 
	    /// </param>
        public SegmentedGZipStream(Stream stream, CompressionMode mode)
        {
            _own_stream = false;
            _mode = mode;

            // Output layout: the bytes 'S','G','Z',0, then segments. Each segment is a 4-byte
            // big-endian compressed length followed by one complete GZip stream of that length.
            if (mode == CompressionMode.Compress)
            {
                _stream = stream;
                _stream.WriteByte((byte)'S');
                _stream.WriteByte((byte)'G');
                _stream.WriteByte((byte)'Z');
                _stream.WriteByte((byte)0);
            }
            else
            {
                // The wrapper stops GZipStream from reading past the end of the current segment.
                _stream = new SegmentReadStream(stream);
                
                byte[] data = new byte[4];
                ((_stream as SegmentReadStream)).Limit = data.Length;
                _stream.Read(data, 0, data.Length);              

                if (data[0] != (byte)'S' || data[1] != (byte)'G'
                                         || data[2] != (byte)'Z' || data[3] != (byte)0)
                    throw new Exception("Invalid SegmentedGZipStream");
            }

            BeginSegment();
        }
        /// <summary>
        /// _own_stream is set after the chained constructor runs. Only streams opened here are
        /// closed by Close and Dispose.
        /// </summary>
        public SegmentedGZipStream(string filename, CompressionMode mode)
            : this(new FileStream(filename, mode == CompressionMode.Compress ? FileMode.Create : FileMode.Open, mode == CompressionMode.Compress ? FileAccess.Write : FileAccess.Read), mode) 
        { _own_stream = true; }

        public override void Close()
        {
            EndSegment();
            if (OwnStream)
                _stream.Close();
        }
        public void Dispose()
        {
            if (_mode == CompressionMode.Compress)
                EndSegment();
            if (_gzip != null)
                _gzip.Dispose();
            if (_stream != null && OwnStream)
                _stream.Dispose();
        }
        #endregion

        #region private functions
        /// <summary>
        /// Returns false only in Decompress mode when no further length prefix exists, which is the
        /// normal end of data.
        /// </summary>
        private bool BeginSegment()
        {
            EndSegment();

            if (_mode == CompressionMode.Compress)
            {
                _segment_start = _stream.Position;
                // Reserves room for the length prefix, which EndSegment fills in. The output
                // stream must therefore be seekable.
                _stream.Seek(4, SeekOrigin.Current);
            }
            else
            {
                byte[] data = new byte[4];
                ((_stream as SegmentReadStream)).Limit += 4;
                int count = _stream.Read(data, 0, data.Length);
                if (count == 0)
                    return false;

                if (count != 4)
                    throw new Exception("Invalid SegmentedGZipStream");

                // Big-endian: bytes 00 00 01 2C give a segment of 300 bytes.
                uint length = ((uint)data[0] << 24) | ((uint)data[1] << 16) | ((uint)data[2] << 8) | data[3];
                // In this mode _segment_start holds the segment's end position.
                _segment_start = _stream.Position + length;
                ((_stream as SegmentReadStream)).Limit = _segment_start;
            }

            if (_gzip != null)
                _gzip.Dispose();
            // leaveOpen is true so disposing a segment's GZipStream leaves the shared stream open
            // for the next segment.
            _gzip = new GZipStream(_stream, _mode, true);
            _size = 0;
            return true;
        }
        private void EndSegment()
        {
            // With no open segment there is nothing to finish, so repeated calls are harmless.
            if (_gzip == null)
                return;
            // Closing writes the GZip trailer, so the position read below covers the whole
            // segment.
            _gzip.Close();
            _gzip.Dispose();
            _gzip = null;

            if (_mode == CompressionMode.Compress)
            {
                long curpos = _stream.Position;
                // Excludes the 4-byte prefix: a prefix at 4 and a current position of 1008 give
                // 1000.
                uint size = (uint)(curpos - _segment_start - 4);

                _stream.Seek(_segment_start, SeekOrigin.Begin);
                _stream.WriteByte((byte)(size >> 24));
                _stream.WriteByte((byte)(size >> 16));
                _stream.WriteByte((byte)(size >> 8));
                _stream.WriteByte((byte)(size));

                // Restores the write position so the next segment follows this one.
                _stream.Seek(curpos, SeekOrigin.Begin);
            }
            else
            {
                // GZipStream may stop before the limit. Seeking to the segment end puts the next
                // length prefix under the read position.
                if (_segment_start != _stream.Position)
                    _stream.Seek(_segment_start, SeekOrigin.Begin);
            }
        }
	    #endregion

        #region Public accessors
        public override bool CanRead
        {
            get { return _mode == CompressionMode.Decompress; }
        }
        public override bool CanSeek
        {
            get { return false; }
        }
        public override bool CanWrite
        {
            get { return _mode == CompressionMode.Compress; }
        }
        public override long Length
        {
            get { throw new NotSupportedException("SegmentedGZipStream does not support Length"); }
        }
        public override long Position
        {
            get { throw new NotSupportedException("SegmentedGZipStream does not support Position"); }
            set { throw new NotSupportedException("SegmentedGZipStream does not support Position"); }
        }
        public override void Flush()
        {
            if (_gzip != null)
                _gzip.Flush();
        }
        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException("SegmentedGZipStream does not support Seek");
        }
        public override void SetLength(long value)
        {
            throw new NotSupportedException("SegmentedGZipStream does not support SetLength");
        }
        /// <summary>
        /// Reads across segment boundaries. Returns less than count only when the last segment is
        /// exhausted.
        /// </summary>
        public override int Read (byte[] buffer, int offset, int count)
        {
            // After the last segment, BeginSegment has left _gzip null, so further reads return 0.
            if (_gzip == null)
                return 0;

            int result = 0;
            while (count > 0)
            {
                int ret = _gzip.Read(buffer, offset, count);
                if (ret == 0)
                {
                    if (!BeginSegment())
                        break;
                }
                else
                {
                    result += ret;
                    offset += ret;
                    count -= ret;
                }
            }
            return result;
        }
        /// <summary>
        /// Splits the input so no segment receives more than MaxSize uncompressed bytes.
        /// </summary>
        public override void Write (byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                if (_gzip == null)
                    BeginSegment();

                int partsize = count;
                // With 999,999,900 bytes already in the segment and count 300, 100 bytes go here
                // and 200 go to a new segment.
                if (_size + partsize > MaxSize)
                    partsize = (int)(MaxSize - _size);

                _gzip.Write(buffer, offset, partsize); 
                _size += partsize;
                offset += partsize;
                count -= partsize;

                // A full segment is closed now, and the next loop pass opens a new one.
                if (_size == MaxSize)
                    EndSegment();
            }
        }
        #endregion

        private bool OwnStream
        {
            get { return _own_stream ; }
        }
    }

    #region SegmentReadStream

    /// <summary>
    /// Utility class.
    /// A wrapper around a Stream which adds the capability to set a limit on
    /// the possible offsets that can be read to a certain point.
    /// </summary>
    class SegmentReadStream : Stream
    {
        private long _limit_pos;
        private Stream _stream;

        public SegmentReadStream(Stream stream)
        {
            _stream = stream;
            _limit_pos = 0;
        }

        public override void Close() { _stream.Close(); }

        public override bool CanRead { get { return _stream.CanRead; } }
        public override bool CanSeek { get { return _stream.CanSeek; } }
        public override bool CanWrite { get { return _stream.CanWrite; } }
        public override long Length { get { return _stream.Length; } }
        public override long Position { get { return _stream.Position; } set { _stream.Position = value; } }
        public override void Flush() { _stream.Flush(); }
        public override long Seek(long offset, SeekOrigin origin) { return _stream.Seek(offset, origin); }
        public override void SetLength(long value) { _stream.SetLength(value); }
        public override int Read(byte[] buffer, int offset, int count) 
        {
            // Limit is an absolute position in the wrapped stream.
            if (_stream.Position > Limit)
                return 0;

            if (_stream.Position + count > Limit)
            {                
                // Position 10, Limit 14 and count 100 read at most 4 bytes. When Position equals
                // Limit the count becomes 0.
                count = (int)(Limit-_stream.Position);
            }
            return _stream.Read(buffer, offset, count); 
        }
        public override void  Write(byte[] buffer, int offset, int count) { _stream.Write(buffer, offset, count); }

        public long Limit { get { return _limit_pos; } set { _limit_pos = value; } }

    }

    #endregion
}
