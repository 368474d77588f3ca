/*
 * Describes one slice of a file upload as a start offset and a length, both 64-bit so positions
 * beyond the int range fit.
 */
namespace BriveTor.ASM.BusinessLogic.Objects
{
    public class FileUploadSegment
    {
        private long _offset;
        private long _length;

        /// <summary>
        /// Both values start at 0. Neither the constructors nor the setters reject negative
        /// numbers.
        /// </summary>
        public FileUploadSegment()
        {
            _offset = 0;
            _length = 0;
        }

        public FileUploadSegment(long offset,long length)
        {
            _offset = offset;
            _length = length;
        }

        public long Offset
        {
            get{ return _offset; }
            set{ _offset=value; }
        }

        public long Length
        {
            get{ return _length; }
            set{ _length=value;}
        }
    }
}
