/*
 * Reads one stored file record by id and returns its content as text. The text is the large_text
 * column when neither binary column holds bytes; otherwise the bytes are decoded with an encoding
 * guessed by EncodingType. EncodingType accepts the bytes as UTF-8 if they form well-formed UTF-8
 * sequences or start with the UTF-8 byte-order mark. Failing that, it checks for UTF-16 byte-order
 * marks and falls back to Encoding.Default.
 */
using System;
using System.Text;

using System.Data;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Licensing.Client;


namespace BriveTor.ASM.BusinessLogic
{
    public static class FileAdmin
    {
        public static String RetrieveContents(
            Transaction transaction,
            string Token,
            int file_id)
        {
            string sResult = "";
            DataLayer.EntityLayer.asm_filedata site = new DataLayer.EntityLayer.asm_filedata();
            site.fileinfo_id = file_id;
            // The id is passed as a string, and only the first returned row is read; with no rows
            // the method returns the empty string.
            DataTable dt = DataLayer.EntityLayer.asm_filedata.GetFileContent(transaction, file_id.ToString());
            if(dt.Rows.Count > 0)
            {  
                DataRow dataRow = dt.Rows[0];
                Object largeText = dataRow["large_text"];
                // If large_text is DBNull or not a string, the `as` cast yields null and sResult
                // stays "".
                sResult = largeText as String ?? sResult;
                Byte[] binary = dataRow["binary"] as Byte[];
                Byte[] largeBinary = dataRow["large_binary"] as Byte[];

                // Binary content takes priority over large_text, and large_binary overrides binary
                // when both are non-null, because it is assigned last.
                Byte[] ss = null;
                if (binary != null)
                {
                    ss = binary;
                }
                if (largeBinary != null)
                {
                    ss = largeBinary;
                }
                if (ss != null)
                {
                    return byteArrayToString(ss);
                }
           }
            // Create a clause builder
            DataLayer.BaseLayer.ClauseBuilder cb = new DataLayer.BaseLayer.ClauseBuilder(site);
 
            return sResult;
        }

       private static String byteArrayToString(Byte[] p)
       {
           // Any exception thrown while the encoding is detected, such as a truncated UTF-8
           // sequence, propagates out of RetrieveContents.
           return EncodingType.GetType(p).GetString(p);
       }

       

    }

    public class EncodingType
    {

        /// <summary>
        /// Order matters: pure ASCII and empty arrays pass the UTF-8 check, so they come back as
        /// UTF8. A UTF-16 byte-order mark fails that check, since 0xFF or 0xFE counts as a lead
        /// byte of more than six bytes, and then falls through to the later tests.
        /// </summary>
        public static  Encoding GetType(Byte[] ss)
        {
            Encoding reVal = Encoding.Default;

            if (IsUTF8Bytes(ss) || (ss.Length >= 3 && ss[0] == 0xef && ss[1] == 0xbb && ss[2] == 0xbf))
            {
                reVal = Encoding.UTF8;
            }
            else if (ss.Length >= 3 && ss[0] == 0xfe && ss[1] == 0xff && ss[2] == 0x00)
            {
                reVal = Encoding.BigEndianUnicode;
            }
            else if (ss.Length >= 2 && ss[0] == 0xff && ss[1] == 0xfe)
            {
                reVal = Encoding.Unicode;
            }

            return reVal;
        }

        private static bool IsUTF8Bytes(Byte[] data)
        {
            // Holds how many bytes remain in the current character; 1 means the next byte must
            // start a new character.
            int charByteCounter = 1;
            byte curByte;
            for (int i = 0; i < data.Length; i++)
            {
                curByte = data[i];
                if (charByteCounter == 1)
                {
                    if (curByte >= 0x80)
                    {

                        // Counts the leading 1 bits of the lead byte. The byte compound shift
                        // truncates to 8 bits, so the loop ends. For example, 0xE4 becomes 0xC8
                        // (count 2), then 0x90 (count 3), then 0x20, which stops it, so two
                        // continuation bytes are expected.
                        while (((curByte <<= 1) & 0x80) != 0)
                        {
                            charByteCounter++;
                        }
                        // A count of 1 means a continuation byte (10xxxxxx) appeared where a
                        // character should start; above 6 rejects 0xFE and 0xFF.
                        if (charByteCounter == 1 || charByteCounter > 6)
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // Every continuation byte must have the form 10xxxxxx, and each one brings the
                    // counter back toward 1.
                    if ((curByte & 0xC0) != 0x80)
                    {
                        return false;
                    }
                    charByteCounter--;
                }
            }
            // Input that ends mid-character throws rather than returning false; for example,
            // {0xE4, 0xB8} leaves the counter at 2.
            if (charByteCounter > 1)
            {
                throw new Exception("Error byte format");
            }
            return true;
        }

 
    }
}
