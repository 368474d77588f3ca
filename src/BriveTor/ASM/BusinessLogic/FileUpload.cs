/*
 * Tracks a file received in pieces and identified by its hash. Begin opens or resumes an upload
 * record and says where to send data, Upload stores one piece and reports the next missing range,
 * and End checks that the stored pieces cover the declared length before marking the record
 * finished. All three take the same exclusive application lock, named from the Base64 hash with a
 * two-minute timeout, so calls for one file are serialised within their transactions.
 * FileUploadStream then reads the stored pieces back as one forward-only stream.
 */
using System;
using System.IO;
using System.Data.Common;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.DataLayer.EntityLayer;
using Transaction = BriveTor.ASM.DataLayer.BaseLayer.Transaction;

namespace BriveTor.ASM.BusinessLogic
{
	public static class FileUpload
	{
		public static FileUploadSegment Begin(Common.BusinessLogic.Transaction transaction, string token, byte[] hash, string description)
		{
			FileUploadSegment ul = new FileUploadSegment(0, 0);

			DbDataReader reader = null;

			try
			{
				AppLock.Acquire(transaction, "FileUpload:" + Convert.ToBase64String(hash), AppLock.LockMode.Exclusive, new TimeSpan(0, 2, 0));

				// try to find this upload
				gen_upload ul_row = new gen_upload();
				ul_row.hash = hash;
				// Only uploads whose processing has not ended are matched, so an already processed
				// upload with the same hash does not block a new one.
				ul_row.process_end = null;
				gen_upload [] uls = ul_row.Lookup(transaction);
				if (uls.Length > 1)
				{
					throw new FileUploadNotUnique(String.Format("{0} [{1}]", description, Convert.ToBase64String(hash)));
				}
				else if (uls.Length == 1)
				{
					ul_row = uls[0];

					if (ul_row.upload_end != null)
					{
						throw new FileUploadEnded(String.Format("{0} [{1}]", description, ul_row.upload_id));
					}
				}
				else
				{
					// A new upload has nothing stored yet, so the (0,0) result asks the client to
					// start at offset zero.
					ul_row.description = description;
					ul_row.upload_start = DateTime.Now;
					ul_row.upload_end = null;
					ul_row.process_start = null;
					ul_row.process_end = null;
					ul_row.Create(transaction);

					return ul;
				}

				// find first free chunk
				bool found = false;
				// Walks the stored segments and returns the first gap. For segments (0,100),
				// (100,50) and (300,10), the walk goes (0,100), then (100,50), then finds 150 <
				// 300 and returns (150,150). Because the test is strict, a segment starting
				// exactly at the previous end counts as contiguous.
				foreach (gen_upload_data udata in gen_upload_data.GetSegmentsWithoutData(transaction, ul_row.upload_id))
				{
					if (ul.Offset + ul.Length < udata.offset)
					{
						// gap in data
						ul.Offset += ul.Length;
						ul.Length = udata.offset - ul.Offset;
						found = true;
						break;
					}
					else
					{
						// overlapping data - skip over it
						ul.Offset = udata.offset;
						ul.Length = udata.length;
						continue;
					}
				}

				// With no gap, the offset moves to the end of the last segment visited; with no
				// segments it stays 0.
				if (!found)
				{
					ul.Offset += ul.Length;
				}
			}
			finally
			{
				if (reader != null && !reader.IsClosed)
					reader.Close();
			}
			return ul;
		}

		public static FileUploadSegment Upload(Common.BusinessLogic.Transaction transaction, string token, byte[] hash, long offset, Byte[] data)
		{
			FileUploadSegment ul = new FileUploadSegment(0, 0);

			DbDataReader reader = null;

			try
			{
				AppLock.Acquire(transaction, "FileUpload:" + Convert.ToBase64String(hash), AppLock.LockMode.Exclusive, new TimeSpan(0, 2, 0));

				// try to find this upload
				gen_upload ul_row = new gen_upload();
				ul_row.hash = hash;
				ul_row.process_end = null;
				gen_upload[] uls = ul_row.Lookup(transaction);
				if (uls.Length > 1)
				{
					throw new FileUploadNotUnique(Convert.ToBase64String(hash));
				}
				else if (uls.Length == 0)
				{
					throw new FileUploadNotFound(Convert.ToBase64String(hash));
				}

				ul_row = uls[0];

				if (ul_row.upload_end != null)
				{
					throw new FileUploadEnded(String.Format("{0} [{1}]", ul_row.description, ul_row.upload_id));
				}

				ProductComponent pc = new ProductComponent(transaction, prod_component.BOLComponent(transaction, prod_product.ASM(transaction)));

				long? found_data_id = null;
				long found_data_id_offset = 0;
				bool found = false;
				// The loop does two jobs: it finds the first gap, as Begin does, and it checks the
				// incoming range [offset, offset+data.Length) against every stored segment.
				foreach (gen_upload_data udata in gen_upload_data.GetSegmentsWithoutData(transaction, ul_row.upload_id))
				{
					if (!found)
					{
						if (ul.Offset + ul.Length < udata.offset)
						{
							// gap in data
							ul.Offset += ul.Length;
							ul.Length = udata.offset - ul.Offset;
							found = true;
						}
						else
						{
							// overlapping data - skip over it
							ul.Offset = udata.offset;
							ul.Length = udata.length;
						}
					}

					if (offset < udata.offset)
					{
						// start of our data is before this segment
						if (offset + data.Length > udata.offset)
						{
							// ...end of our data is after this segment
							throw new FileUploadOverlap(String.Format("{0} [{1}]", ul_row.description, ul_row.upload_id), offset, udata.offset);
						}
						else if (found)
						{
							// this was an exact match - we don't need to do anything
							if (offset != ul.Offset || data.Length != ul.Length)
								break;

							// The incoming piece exactly fills the gap just found. The search
							// therefore restarts past this segment: with (0,100) and (150,50)
							// stored and 50 bytes sent at 100, the result becomes (200,0).
							found = false;
							ul.Offset = udata.offset;
							ul.Length = udata.length;
						}
					}
					else if (offset > udata.offset)
					{
						// start of our data is within this segment...
						if (udata.offset + udata.length > offset)
						{
							// ...but end of our data is after this segment too
							throw new FileUploadOverlap(String.Format("{0} [{1}]", ul_row.description, ul_row.upload_id), offset, udata.offset);
						}
					}
					else 	// offset == udata.offset
					{
						// start of data exactly matches this segment

						if (data.Length != udata.length)
						{
							// but end of our data is after end
							throw new FileUploadOverlap(String.Format("{0} [{1}]", ul_row.description, ul_row.upload_id), offset, udata.offset);
						}
						
						// this may be a fully overlapping segment
						found_data_id = udata.data_id;
						// A piece resent at the same offset with the same length is not stored
						// again; its bytes are compared below instead.
						found_data_id_offset = offset;

						if (found)
						{
							// this was an exact match - we don't need to do anything
							if (offset != ul.Offset || data.Length != ul.Length)
								break;

							found = false;
						}
					}
				}

				// No gap lies before the last segment, so the next missing data starts at its end.
				// A length of 0 means everything from there onward.
				if (!found)
				{
					ul.Offset += ul.Length;
					ul.Length = 0;
				}

				if (found_data_id != null)
				{
					// Loads the full stored row, including its bytes, so a resend that differs in
					// any byte is rejected as an overlap.
					gen_upload_data[] existing_data = new gen_upload_data() { data_id = found_data_id.Value }.Lookup(transaction);

					if (existing_data.Length != 1)
					{
						throw new ASMException(String.Format("Unable to retrieve upload_data row {0}", found_data_id));
					}

					for (int i = 0; i < data.Length; i++)
					{
						if (existing_data[0].data[i] != data[i])
							throw new FileUploadOverlap(String.Format("{0} [{1}]", ul_row.description, ul_row.upload_id), found_data_id_offset, found_data_id_offset);
					}
				}

				// Trims the reported gap to account for the piece being saved now. With only
				// (0,100) stored and 50 bytes sent at 200, the result (100,0) becomes (100,100).
				if (ul.Offset < offset)
				{
					// record dirty data at start
					if (ul.Length == 0 || ul.Offset + ul.Length > offset)
					{
						ul.Length = offset - ul.Offset;
					}
				}
				else if (ul.Offset < offset + data.Length)
				{
					// record dirty data at end
					if (ul.Length > 0)
					{
						ul.Length = ul.Offset + ul.Length - (long)offset - data.Length;
					}

					ul.Offset = offset + data.Length;
				}

				// Empty pieces and exact resends create no row.
				if (data.Length > 0 && found_data_id == null)
				{
					// save new data
					new gen_upload_data()
					{
						upload_id = ul_row.upload_id,
						offset = Convert.ToInt64(offset),
						data = data,
						length = data.Length
					}.Create(transaction);
				}
			}
			finally
			{
				if (reader != null && !reader.IsClosed)
					reader.Close();
			}
			return ul;
		}

		public static void End(Common.BusinessLogic.Transaction transaction, string token, byte[] hash, long length)
		{
			DbDataReader reader = null;

			try
			{
				AppLock.Acquire(transaction, "FileUpload:" + Convert.ToBase64String(hash), AppLock.LockMode.Exclusive, new TimeSpan(0, 2, 0));

				// try to find this upload
				gen_upload ul_row = new gen_upload();
				ul_row.hash = hash;
				ul_row.process_end = null;
				gen_upload[] uls = ul_row.Lookup(transaction);
				if (uls.Length > 1)
				{
					throw new FileUploadNotUnique(Convert.ToBase64String(hash));
				}
				else if (uls.Length == 0)
				{
					throw new FileUploadNotFound(Convert.ToBase64String(hash));
				}

				ul_row = uls[0];

				if (ul_row.upload_end != null)
				{
					throw new FileUploadEnded(String.Format("{0} [{1}]", ul_row.description, ul_row.upload_id));
				}

				// check that the segments are contiguous
				long next_free = 0;
				// Segments must start at 0 and follow each other with no gap, in the order
				// returned. The first mismatch reports the missing offset and the size of the
				// hole.
				foreach (gen_upload_data udata in gen_upload_data.GetSegmentsWithoutData(transaction, ul_row.upload_id))
				{
					if (udata.offset != next_free)
					{
						throw new FileUploadIncomplete(String.Format("{0} [{1}]", ul_row.description, ul_row.upload_id), next_free, udata.offset - next_free);
					}

					next_free += udata.length;
				}

				// The contiguous total must equal the length the client declares, so trailing data
				// that was never sent is caught.
				if (next_free != length)
				{
					throw new FileUploadSizeMismatch(String.Format("{0} [{1}]", ul_row.description, ul_row.upload_id), next_free, length);
				}

				// mark upload as ended
				ul_row.upload_end = DateTime.Now;
				ul_row.Update(transaction);
			}
			finally
			{
				if (reader != null && !reader.IsClosed)
					reader.Close();
			}
		}
	}

	/// <summary>
	/// A read-only, non-seekable stream over one upload's stored segments. It loads one segment's
	/// bytes at a time and advances by byte position; Close and Dispose release nothing.
	/// </summary>
	internal class FileUploadStream : System.IO.Stream
	{
		long _upload_id;
		long _pos;
		long _rel_pos;
		byte [] _data;
		long _length;
		Common.BusinessLogic.Transaction _transaction;

		public FileUploadStream(Common.BusinessLogic.Transaction transaction, long upload_id)
		{
			// determine length of file
			_length = gen_upload_data.GetLength(transaction, upload_id);

			_transaction = transaction;
			_upload_id = upload_id;
			_pos = 0;
			_rel_pos = 0;
		}

		override public void Close() { }
		public void Dispose() { }

		/// <summary>
		/// Finds the segment whose offset equals the current position, so reading works only while
		/// segments are contiguous. It returns false when no segment starts there, which Read
		/// treats as end of data.
		/// </summary>
		bool NextSegment()
		{
			// look for next segment
			gen_upload_data row = new gen_upload_data();
			row.upload_id = _upload_id;
			row.offset = _pos;

			gen_upload_data[] rows = row.Lookup(_transaction);

			if (rows.Length == 0)
				return false;

			if (rows.Length > 1)
				throw new BriveTor.ASM.Common.Exceptions.ASMException(String.Format("Duplicate segment for offset {0}", _pos));

			// Only the byte array is kept before the row is disposed, and reading restarts at the
			// beginning of the new segment.
			_data = rows[0].data;
			rows[0].Dispose();

			_rel_pos = 0;

			return true;
		}

		override public bool CanRead { get { return true; } }
		override public bool CanSeek { get { return false; } }
		override public bool CanWrite { get { return false; } }

		override public long Length { get { return _length; } }

		override public long Position
		{
			get
			{
				return _pos;
			}
			set
			{
				throw new BriveTor.ASM.Common.Exceptions.NotImplemented("FileUploadStream.Position set not implemented");
			}
		}

		override public void Flush()
		{
			throw new BriveTor.ASM.Common.Exceptions.NotImplemented("FileUploadStream.Flush not implemented");
		}

		override public long Seek(long offset, SeekOrigin origin)
		{
			throw new BriveTor.ASM.Common.Exceptions.NotImplemented("FileUploadStream.Seek not implemented");
		}

		override public void SetLength(long value)
		{
			throw new BriveTor.ASM.Common.Exceptions.NotImplemented("FileUploadStream.SetLength not implemented");
		}

		/// <summary>
		/// Copies across segment boundaries until count bytes are read or no next segment exists.
		/// The call returns fewer bytes at the end of the data, and 0 once it is exhausted. For
		/// 100-byte segments, reading 150 bytes from position 0 copies 100, loads the segment at
		/// 100, then copies 50 more.
		/// </summary>
		override public int Read(byte[] buffer, int offset, int count)
		{
			int read_count = 0;

			while (count > 0)
			{
				// advance if need to
				if ((_data == null || _rel_pos == _data.Length) && !NextSegment())
					break;

				int that_read = count;

				// Caps this copy at the bytes left in the current segment, so the cast to int
				// stays within a segment's length.
				if (count > (_data.Length - _rel_pos))
					that_read = (int) (_data.Length - _rel_pos);

				// copy from buffer
				Array.Copy(_data, _rel_pos, buffer, offset, that_read);

				// update counters
				read_count += that_read;
				offset += that_read;
				count -= that_read;
				_rel_pos += that_read;

				// update position
				_pos += that_read;
			}

			return read_count;
		}

		override public void Write(byte[] buffer, int offset, int count)
		{
			throw new BriveTor.ASM.Common.Exceptions.NotImplemented("FileUploadStream.Write not implemented");
		}
	}
}
