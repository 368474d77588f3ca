/*
 * Queues and runs the loading of an application from two gzipped streams of MSI table XML, one
 * holding known tables and one holding unknown tables. The first constructor takes the source file
 * details and both streams. Queue then creates a queued task, copies both streams into the load
 * parameters and adds them to the processing queue. The queue-id constructor is used with Load,
 * which restores those parameters from the queue item before running the task. ProcTaskWorker runs
 * under a ProcessingTaskProcessor: it decompresses each stream to a temp file, reads the XML into
 * a DataSet, and passes control to ImportData.
 */
using System;
using System.Data;
using System.Collections ;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Web.UI;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.BusinessLogic;
using EntityLayer = BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.DataLayer.StoredProcedure;

namespace BriveTor.ASM.BusinessLogic 
{
    public partial class Application : Entity<EntityLayer.asm_application>
    {
    	public partial class MsiLoadTask
    	{
    		private readonly DBConfiguration _db_cfg;
            private string _loaded_by;
    		
    		/// <summary>
    		/// Set only by the queue-id constructor; Load uses it to choose between InitFromQueue
    		/// and CreateTask.
    		/// </summary>
    		private readonly int? _queue_id;
    		
    		/// <summary>
    		/// With the queue-id constructor this stays null until InitFromQueue deserializes it
    		/// from the queue item.
    		/// </summary>
    		private ApplicationLoadParams _prms;
    		private Stream _gzipped_known_msi_tables;
    		private Stream _gzipped_unknown_msi_tables;

    		private DataSet _known_msi_data;
    		private DataSet _unknown_msi_data;
    		
    		private string _token;
    		private int _task_id;
    		
    		public MsiLoadTask(
    			string src_file,
    			string original_src_file,
    			bool src_is_signed,
    			Stream gzipped_known_msi_tables,
    			Stream gzipped_unknown_msi_tables,
    			bool replace_existing, 
    			string import_errors, 
    			bool src_was_cached_msi,
    			bool src_from_vm,
    			bool loaded_msi_was_input_file,
    			bool isWebApplication,
    			string guid_identifier,
    			long? installation_id,
    			BriveTor.ASM.BusinessLogic.Objects.AttributeValue[] attributes,
    			DBConfiguration db_cfg)
    		{
    			_db_cfg = db_cfg;
    			_prms = new ApplicationLoadParams { src_file = src_file, original_src_file = original_src_file, src_is_signed = src_is_signed};
    			_gzipped_known_msi_tables = gzipped_known_msi_tables;
    			_gzipped_unknown_msi_tables = gzipped_unknown_msi_tables;
    			
			_prms.replace_existing = replace_existing;
			_prms.import_errors = import_errors;
			_prms.src_was_cached_msi = src_was_cached_msi;
			_prms.src_from_vm = src_from_vm;
			_prms.loaded_msi_was_input_file = loaded_msi_was_input_file;
			_prms.isWebApplication = isWebApplication;
			_prms.guid_identifier = guid_identifier;
			_prms.installation_id = installation_id;
			_prms.attributes = attributes;
    		}
    		
    		public MsiLoadTask(DBConfiguration db_cfg, int queue_id)
    		{
    			_db_cfg = db_cfg;
    			_queue_id = queue_id;
    		}
    		
    		public int Queue(Transaction tran)
    		{
    			var task = CreateTask(tran, true);
				
				// A byte array is indexed by int, so a stream longer than Int32.MaxValue cannot be
				// copied into one buffer.
				if(_gzipped_known_msi_tables.Length > Int32.MaxValue)
					throw new Exception("MSI known tables data length exceeds capacity");
					
    			_prms.gzipped_known_msi_tables = new byte[_gzipped_known_msi_tables.Length];
				// ReadWhole rewinds first, so the stream's position before Queue has no effect on
				// what is copied.
				ReadWhole(_gzipped_known_msi_tables, _prms.gzipped_known_msi_tables);
				
				if(_gzipped_unknown_msi_tables.Length > Int32.MaxValue)
					throw new Exception("MSI unknown tables data length exceeds capacity");
				
				_prms.gzipped_unknown_msi_tables = new byte[_gzipped_unknown_msi_tables.Length];
				ReadWhole(_gzipped_unknown_msi_tables, _prms.gzipped_unknown_msi_tables);
				
    			// The task is created first so that its key_id can be stored on the queue item
    			// within the same transaction.
    			ProcessingQueue.AddQueueItem(tran, task.key_id, _prms, ProcessingQueueItem.ProductOperation.ApplicationLoad);
    			
    			return task.key_id;
    		}
    		
    		/// <summary>
    		/// Fills the buffer by looping, because Stream.Read may return fewer bytes than
    		/// requested. If the stream ends early, the loop stops and the rest of the buffer stays
    		/// zero. Setting Position requires a seekable stream.
    		/// </summary>
    		private static void ReadWhole(Stream source, byte[] buffer)
    		{
    			source.Position = 0;
    			int offset = 0;
    			while(offset < buffer.Length)
    			{
    				int read = source.Read(buffer, offset, buffer.Length - offset);
    				if(read <= 0)
    					break;
    				offset += read;
    			}
    		}
    		
    		public int Load(Transaction tran, string token)
    		{
    			// In the queue path, InitFromQueue replaces this with the username stored on the
    			// queue item.
    			_loaded_by = new AuthenticatedUser().Name;
    			
    			var proc_task = new ProcessingTaskProcessor(this.ProcTaskWorker, tran);
    			
    			var task = _queue_id != null ? InitFromQueue(tran) : CreateTask(tran, false);
    			
    			// A null task means the queue item could not be restored; the worker never starts
    			// and 0 is returned.
    			if(task == null)
    				return 0;
    			
    			proc_task.Start(task);
    			
    			return task.key_id;
    		}
    		
    		/// <summary>
    		/// The status is Queued whether or not queued is set; the flag changes only the text.
    		/// For example, queued true with src_file "a.msi" gives the detail "Queued - Loading
    		/// file: a.msi".
    		/// </summary>
    		private EntityLayer.prod_task CreateTask(Transaction tran, bool queued)
    		{
    			var task = new EntityLayer.prod_task
    			{
    				product_id = Configuration.ASM_PRODUCT_ID,
					task_status_id = EntityLayer.prod_task_status.Queued(tran),
    				detail = string.Format("{0}Loading file: {1}", queued ? "Queued - " : "", _prms.src_file),
    				major_text = queued ? "Application Queued..." : "",
    				minor_text = queued ? "Application Queued..." : "",
    				name = string.Format("{0}Application Loading Task", queued ? "Queued - " : ""),
    				purpose = "Loads applications into lanroNia",
    				result = "",
    				end = null,
    				login = new AuthenticatedUser().Name
				};
				
				task.Create(tran);
				
				return task;
    		}
    		
			private EntityLayer.prod_task InitFromQueue(Transaction tran)
			{
				var queue_item = ProcessingQueue.GetSingleQueueItem(tran, _queue_id.Value, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Failed);
				
				EntityLayer.prod_task task;
				
				// Each early exit resets the item's status to New and returns null, so Load
				// returns 0 without starting a task.
				if(queue_item.TaskID == null)
				{
					ProcessingQueue.UpdateQueueItemStatus(tran, _queue_id.Value, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.New);
					return null;
				}
					
				task = new EntityLayer.prod_task { task_id = queue_item.TaskID.Value };
				
				var search = task.Lookup(tran);
				
				if(search.Length == 0)
				{
					ProcessingQueue.UpdateQueueItemStatus(tran, _queue_id.Value, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.New);
					return null;
				}
				
				task = search[0];
				
				var prms = ProcessingQueue.GetQueueItemData(tran, _queue_id.Value);
				
				if(prms == null)
				{
					ProcessingQueue.UpdateQueueItemStatus(tran, _queue_id.Value, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.New);
					return null;
				}
				
				// The byte arrays are moved into MemoryStreams and cleared from _prms, so the
				// parameter object no longer references the table data.
				_prms = ProcessingQueueData.ByteArrayToObject<ApplicationLoadParams>(prms);
				
				_gzipped_known_msi_tables = new MemoryStream(_prms.gzipped_known_msi_tables);
				_prms.gzipped_known_msi_tables = null;
				_gzipped_unknown_msi_tables = new MemoryStream(_prms.gzipped_unknown_msi_tables);
				_prms.gzipped_unknown_msi_tables = null;
				
				
				_loaded_by = queue_item.Username;
				
				// The item is marked Processing only after the task, parameters and streams have
				// all been restored.
				ProcessingQueue.UpdateQueueItemStatus(tran, _queue_id.Value, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Processing);
				
				return task;
			}
    		
    		private void ProcTaskWorker(int task_id, Transaction transaction, object[] state)
    		{
    			_known_msi_data = new DataSet();
    			
				// GetTempFileName creates an empty file, which is why the next stream can use
				// FileMode.Open.
				string tmp = Path.GetTempFileName();
				
				// The using disposes the source stream after decompression, so the same instance
				// cannot run this worker a second time.
				using(_gzipped_known_msi_tables)
				using(var gzip_out = new FileStream(tmp, FileMode.Open, FileAccess.Write, FileShare.Read))
				{
					Compression.Decompress(_gzipped_known_msi_tables, gzip_out);
				}
				
				// DeleteOnClose removes the temp file when this reader closes. DTD processing is
				// prohibited and no resolver is set, so the XML cannot pull in external content.
				using(var msi_tables = new FileStream(tmp, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose))
				using(var msi_reader = XmlReader.Create(msi_tables, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
				{
					_known_msi_data.ReadXml(msi_reader);
				}
    			
    			
    			_unknown_msi_data = new DataSet();
    			
				tmp = Path.GetTempFileName();
				
				using(_gzipped_unknown_msi_tables)
				using(var gzip_out = new FileStream(tmp, FileMode.Open, FileAccess.Write, FileShare.Read))
				{
					Compression.Decompress(_gzipped_unknown_msi_tables, gzip_out);
				}
				
				using(var msi_tables = new FileStream(tmp, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose))
				using(var msi_reader = XmlReader.Create(msi_tables, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
				{
					_unknown_msi_data.ReadXml(msi_reader);
				}
				
    			// These are stored in fields for ImportData, which gets no arguments through
    			// Perform.
    			_token = transaction.Token;
    			_task_id = task_id;
    			
				RobustTransactionedTask<int>.Perform(ImportData);
    		}
    	}
    }
}
