/*
 * Reads resources embedded in whichever assembly calls these methods, as text or as raw bytes, and
 * turns a bitmap into bytes in its own image format. GetCallingAssembly means the resource name is
 * looked up in the caller's assembly, not in this one. A private method reverses each run of three
 * bytes and then decodes the result as Base64 text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;

namespace BriveTor.ASM.Common
{
	public class Resource
	{
		#region Resource Reading
		/// <summary>
		/// Use this to read string resources (eg - Xml files)
		/// </summary>
		public static string GetStringResource(string resource)
		{
            // A missing resource gives a null stream; this method turns that into an exception
            // naming the resource and the calling assembly.
            Assembly callingasm = Assembly.GetCallingAssembly();
            Stream stream = callingasm.GetManifestResourceStream(resource);

            string result;
            if (stream != null)
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    result = reader.ReadToEnd();
                }
            }            
            else
            {
                throw (new Exception("GetManifestResourceStream returned a null value.  Is the location of the requested file correct, the provided string was \r\n " + resource.ToString() + "\r\n\r\n The calling assembly was\r\n" + callingasm.FullName.ToString()));
            }
            return result;
		}
		public static string GetMuddledResource(string resource)
		{
			Assembly callingassembly = Assembly.GetCallingAssembly();
			Stream stream = callingassembly.GetManifestResourceStream(resource);

			using (StreamReader reader = new StreamReader(stream))
			{
				return reader.ReadToEnd();
			}
		}

		private static string Decrypt( byte[] encrypted_input )
		{
			if ( encrypted_input.Length == 0 )
				return string.Empty;


			// create a copy of the array to work on
			byte[] a_copy = new byte[encrypted_input.Length];
			System.Array.Copy( encrypted_input, a_copy, encrypted_input.Length );

			// encryption algorithm:
			// just reverse the byte order in every triplet of data
			// note that the array's length may not be divisible by 3...
			//
			int i = 0;
			// triplet_size is 3, or the whole length when the input is shorter. Example with 7
			// bytes: ABCDEFG becomes CBAFEDG, because bytes 0-2 and 3-5 are reversed and the last
			// byte stays in place.
			int triplet_size = System.Math.Min( encrypted_input.Length, 3 );

			while ( i < encrypted_input.Length )
			{
				int bytes_to_copy = System.Math.Min( encrypted_input.Length - i, triplet_size );

				System.Array.Reverse( a_copy, i, bytes_to_copy );

				i += bytes_to_copy;
			}

			// convert byte array to Base64 string (to decode)
			char[] chars = System.Text.Encoding.UTF8.GetChars( a_copy );
			// The unscrambled bytes must form valid Base64 text; otherwise FromBase64CharArray
			// throws a FormatException.
			byte[] decoded_data = System.Convert.FromBase64CharArray( chars, 0, chars.Length );

			// convert decrypted data to UTF8 string
			string output	   = System.Text.Encoding.UTF8.GetString( decoded_data );

			return output;
		}

		public static byte[] GetBinaryResource(string resource)
		{
			Assembly callingassembly = Assembly.GetCallingAssembly();
			using (Stream stream =callingassembly.GetManifestResourceStream(resource))
			{
				byte[] buffer = new byte[stream.Length];
				stream.Read(buffer, 0, (int)stream.Length);
				return buffer;
			}

		}
		#endregion
		public static byte[] GetBytesFromBitmap(Bitmap image)
		{
			if (image != null)
			{
			using (MemoryStream stream = new MemoryStream())
			{
				try
				{
					// Saving with RawFormat keeps the format the image was loaded in, so a PNG
					// gives PNG bytes. A save failure is logged and yields null, the same as a
					// null image.
					image.Save(stream, image.RawFormat);
					return stream.ToArray();
				}
				catch (Exception ex)
				{
					Logger.Exception("Resource.cs", ex);
				}
			}
			}
			return null;
		}
	}

}
