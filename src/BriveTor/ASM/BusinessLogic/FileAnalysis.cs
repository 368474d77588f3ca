/*
 * Loads analysis output into the database through task-tracked work. File-analysis XML arrives
 * compressed and is decompressed to a temporary file. The nested Loader then walks its File
 * elements with its own XmlReader wrapper, writing one asm_fileinfo row plus detail rows per file;
 * the replaced and new records then drive relationship removal and building. Runtime-analysis and
 * security-data XML are turned into SQL by embedded XSLT resources and run piece by piece. Each
 * kind can start at once or be queued as a serialized packet that a *FromQueue call later starts,
 * and the three task bodies serialize on one process-wide monitor and commit their own short
 * transaction.
 */
using System;
using System.Data;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Collections.Generic;
using System.Configuration.Assemblies;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.Common;
using BriveTor.ASM.DataLayer;
using BriveTor.ASM.DataLayer.StoredProcedure;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.BusinessLogic.Relationships;
using BriveTor.ASM.BusinessLogic.Objects;
using System.Security.Principal;
using System.Runtime.InteropServices;
using Transaction = BriveTor.ASM.Common.BusinessLogic.Transaction;
namespace BriveTor.ASM.BusinessLogic
{
/// <summary>
/// Business object over asm_fileinfo rows; the static members do the loading, while the constructor
/// only binds a transaction and record id through the base Entity class.
/// </summary>
public class FileAnalysis : BriveTor.ASM.Common.BusinessLogic.Entity<asm_fileinfo>
{
 /// <summary>
 /// Win32 IsTextUnicode from Advapi32, used by load_content to guess whether bytes without a byte
 /// order mark are UTF-16 text; load_content passes IntPtr.Zero as the options pointer, so no test
 /// flags are requested or returned.
 /// </summary>
 [DllImport("Advapi32")]
 static extern bool IsTextUnicode(byte[] buf, int len, IntPtr opt);
 #region File Analysis
 public FileAnalysis(Transaction transaction, int id)
  : base(transaction, id)
 {
 }

 /// <summary>
 /// Takes a lock named "MSIImport" for the current user on the component that
 /// prod_component.BOLComponent returns for the ASM product, expiring after one hour. Returns true
 /// whenever Lock.Acquire returns without throwing; not getting the lock shows up only as whatever
 /// Lock.Acquire throws.
 /// </summary>
 public static bool AcquireLock(Transaction transaction)
 {
  ProductComponent component = new ProductComponent(transaction, prod_component.BOLComponent(transaction, prod_product.ASM(transaction)));
  BriveTor.ASM.BusinessLogic.Lock.Acquire(transaction, component, new AuthenticatedUser().GetUser(transaction), "MSIImport",
                        null, "MSI Import", new TimeSpan(1, 0, 0));
  return true;
 }

 /// <summary>
 /// Queued form of Load: copies the whole stream into a FileAnalysisLoadParams packet with the
 /// caller's token, creates a prod_task in Queued state for the current login, and stores the
 /// packet as a LoadFileAnalysis queue item keyed by the task. Nothing is parsed here;
 /// LoadFromQueue later restores the packet and runs _load. The bytes are stored as received, so
 /// they must be in the compressed form that _load decompresses.
 /// </summary>
 public static int Queue_Load(BriveTor.ASM.Common.BusinessLogic.Transaction transaction, System.IO.Stream doc, bool is_os_snap)
 {
  var user = new AuthenticatedUser().GetUser(transaction);
  var packet = new FileAnalysisLoadParams();
  // The buffer is sized from doc.Length, so the stream must report its length and be positioned at
  // its start for all bytes to be captured.
  packet.doc = new Byte[doc.Length];
  doc.Read(packet.doc, 0, (int) doc.Length);
  packet.is_os_snap = is_os_snap;
  packet.Token = transaction.Token;

  var task = new prod_task();
  task.product_id = BriveTor.ASM.BusinessLogic.Configuration.ASM_PRODUCT_ID;
  task.task_status_id = prod_task_status.Queued(transaction);
  task.detail = "Queued - Loading file details";
  task.major_text = "Loading Queued...";
  task.minor_text = "Loading Queued...";
  task.name = "Queued - FileAnalysis Loading Task";
  task.purpose = "Loads file analysis data";
  task.result = "";
  task.end = null;
  task.login = user.DELEntity.login;
  task.Create(transaction);

  // The task row must exist before the queue item, because the item refers to task.key_id and
  // LoadFromQueue finds the task through it.
  ProcessingQueue.AddQueueItem(transaction, task.key_id, packet, ProcessingQueueItem.ProductOperation.LoadFileAnalysis);
  return task.key_id;
 }

 /// <summary>
 /// Picks up one queue item still in Queued status and starts its load. Returns the task id when
 /// the load was started and 0 otherwise. A null task id or null data marks the item Failed; a
 /// missing task row returns 0 and leaves the item's status unchanged.
 /// </summary>
 public static int LoadFromQueue(Transaction transaction, int queue_item_id)
 {
  ProcessingQueueItem queueItem = ProcessingQueue.GetSingleQueueItem(transaction, queue_item_id,
    ProcessingQueueItem.Queues.ProcessingQueue,
    ProcessingQueueItem.QueueStatus.Queued);

  if (queueItem.TaskID != null)
  {
   // Only the first task returned for this id is used.
   var tasks = new prod_task[0]{};
   var task = new prod_task();
   
   tasks = new prod_task() {task_id = queueItem.TaskID.Value}.Lookup(transaction);
   if (tasks.Length == 0)
    return 0;
   task = tasks[0];

   var packet = new FileAnalysisLoadParams();

   Byte[] queueData = ProcessingQueue.GetQueueItemData(transaction, queue_item_id);
   if (queueData != null)
   {
    // Restores the packet written by Queue_Load; the bytes are wrapped in a MemoryStream so _load
    // decompresses them exactly as it would a stream passed to Load.
    packet = (FileAnalysisLoadParams) ProcessingQueueData.ByteArrayToObject<FileAnalysisLoadParams>(queueData);

    var user = new AuthenticatedUser().GetUser(transaction);
    LoadParams sp = new LoadParams(new System.IO.MemoryStream(packet.doc), packet.is_os_snap, queue_item_id);
    ProcessingTaskProcessor load_processor = new ProcessingTaskProcessor(FileAnalysis._load, transaction, new object[] { sp });

    // The item moves to Processing before the task starts, so a later call for the same id, which
    // only asks for Queued items, does not find it as Queued again.
    ProcessingQueue.UpdateQueueItemStatus(transaction, queue_item_id, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Processing);
    load_processor.Start(task);

    return task.task_id;
   }
   else
   {
    ProcessingQueue.UpdateQueueItemStatus(transaction, queue_item_id,
      ProcessingQueueItem.Queues.ProcessingQueue,
      ProcessingQueueItem.QueueStatus.Failed);
   }
  }
  else
  {
   ProcessingQueue.UpdateQueueItemStatus(transaction, queue_item_id,
    ProcessingQueueItem.Queues.ProcessingQueue,
    ProcessingQueueItem.QueueStatus.Failed);
  }

  return 0;
 }


 /// <summary>
 /// Immediate form of the file-analysis load: creates the task row for the current login and starts
 /// the processor on it, returning the task key. The stream is handed to _load without being read
 /// here, so the caller must not close it, and it must hold compressed data because _load
 /// decompresses it first. queued_task_id stays null on this path.
 /// </summary>
 public static int Load(Transaction transaction, System.IO.Stream doc, bool is_os_snap)
 {
  var user = new AuthenticatedUser().GetUser(transaction);
  
  LoadParams sp = new LoadParams(doc, is_os_snap, null);
  // _load casts state[0] to LoadParams, so the state array must keep the parameters as its first
  // element.
  ProcessingTaskProcessor load_processor = new ProcessingTaskProcessor(FileAnalysis._load, transaction, new object[] {sp});
  
  var task = new prod_task();
  task.product_id = BriveTor.ASM.BusinessLogic.Configuration.ASM_PRODUCT_ID;
  task.task_status_id = prod_task_status.Queued(transaction);
  task.detail = "Loading file details";
  task.major_text = "";
  task.minor_text = "";
  task.name = "FileAnalysis Loading Task";
  task.purpose = "Loads details of files into lanroNia";
  task.result = "";
  task.end = null;
  task.login = user.DELEntity.login;
  task.Create(transaction);

  load_processor.Start(task);
  return task.key_id;
 }


 /// <summary>
 /// Returns the SPA configuration as XML: the config text of the first spa_config row, re-read with
 /// Retrieve before use, or an empty FunctionConditions root when there is no row. Rows after the
 /// first are ignored, and malformed stored XML makes LoadXml throw.
 /// </summary>
 public static System.Xml.XmlDocument GetSPAConfiguration(BriveTor.ASM.Common.BusinessLogic.Transaction tr)
 {
  System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
  spa_config[] configured = spa_config.RetrieveAll(tr);
  if (configured.Length == 0)
  {
   doc.LoadXml("<FunctionConditions />");
  }
  else
  {
   configured[0].Retrieve(tr);
   doc.LoadXml(configured[0].config);
  }
  return doc;
 }

 /// <summary>
 /// Task body for file-analysis loads. Decompresses the input into a temporary file, then, holding
 /// the shared load monitor, parses it in one short transaction. It removes relationships and rows
 /// of replaced records, builds relationships for new records when the product setting allows,
 /// marks the task Completed and commits. If anything throws before CommitTran, the commit never
 /// happens and the exception leaves the method.
 /// </summary>
 private static void _load(int task_id, Transaction task_tr, object[] state)
 {
  LoadParams load_params = (LoadParams)state[0];
  System.IO.Stream doc = load_params.xml_doc;

  // decompress the document into a temporary file
  string filename = System.IO.Path.GetTempFileName();
  // GetTempFileName has already created an empty file, so FileMode.Open is enough; FileShare.Read
  // allows a reader to open the file while this writer is still open.
  using (System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Write, System.IO.FileShare.Read))
  {
   BriveTor.ASM.Common.Compression.Decompress(doc, fs);
  }
  // The source stream is closed and dropped from the LoadParams once its bytes are on disk, so the
  // parameters no longer hold the caller's stream.
  doc.Close();
  load_params.xml_doc = null;

  // Reopening with DeleteOnClose makes the temporary file go away when the using block below
  // disposes this stream, whether the load succeeds or throws.
  doc = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read, 4096, System.IO.FileOptions.DeleteOnClose);
  using (doc)
  {
   bool is_os_snap = load_params.is_os_snap;
   // The ServiceHelper opens its own transaction from the task transaction's configuration and
   // token; every load write and progress update below goes through sh.Transaction, not through
   // task_tr.
   ServiceHelper sh = new ServiceHelper(task_tr.DBL_Transaction.DBConfiguration, task_tr.Token);
   using (sh.Transaction)
   {
    sh.Transaction.BeginTran(Transaction.TransactionLengthEnum.Short);
    ProcessingTask task = new ProcessingTask(sh.Transaction, task_id);

    // Tries the monitor up to 600 times with a one-second wait each, about ten minutes in all,
    // refreshing the waiting text on every attempt. When every attempt times out, the counter ends
    // at -1 and the exception below is thrown.
    int tries = 600;
    while (tries-- > 0)
    {
     task.UpdateProgress("Waiting for other File Analysis details to load", "");
     // The lock object is the Type of LoadMonitorType, which is the same object on every call in
     // the process, so the locked sections of _load, _load_runtime and _load_security never run at
     // the same time within one process.
     if (System.Threading.Monitor.TryEnter(new LoadMonitorType().GetType(), 1000))
     {
      try
      {
       task.DELEntity.major_text = "Processing details";
       task.DELEntity.minor_text = "";
       task.DELEntity.task_status_id = prod_task_status.Running(sh.Transaction);
       task.UpdateProgress();

       // Load level stored on each new record: -1 for OS snapshots and 16 otherwise.
       // Loader.load_file keeps an existing match whose level is at least this value. So a regular
       // load (16) replaces a snapshot record (-1), while a snapshot never replaces a stored
       // record whose level is -1 or higher.
       int load_level = is_os_snap ? -1 : 16;
       List<asm_fileinfo> deletions;
       List<asm_fileinfo> additions;
       _load_file_analysis(sh.Transaction, doc, load_level, out deletions, out additions);

       task.DELEntity.minor_text = "Deleting old relationships";
       task.UpdateProgress();
       // Relationships of replaced records are removed first and the records themselves
       // afterwards, so no relationship is left pointing at a deleted asm_fileinfo row.
       if (deletions.Count != 0)
       {
        delete_relationships(sh.Transaction, deletions);
        asm_fileinfo.Delete(sh.Transaction, deletions.ToArray());
       }

       task.DELEntity.minor_text = "Building new relationships";
       task.UpdateProgress();
       // Relationships are built only when there are new records and the product setting reads
       // "true" in any letter case; a missing or different value skips building but the load still
       // completes.
       if (additions.Count != 0 && string.Compare(ProductSetting.Read(sh.Transaction, "BriveTor.ASM.Product.Enable_Relationship_Building_Code"), "true", true) == 0)
       {
        build_relationships(sh.Transaction, additions);
       }

       // mark it as completed
       task.DELEntity.task_status_id = prod_task_status.Completed(sh.Transaction);
       task.DELEntity.major_text = "Finished loading";
       task.DELEntity.minor_text = "";
       task.DELEntity.result = "Completed loading file details";
       task.DELEntity.end = System.DateTime.Now.ToUniversalTime();
       task.UpdateProgress();
       sh.Transaction.CommitTran();
       break;
      }
      finally
      {
       // Exit is reached only after TryEnter succeeded, so every acquired monitor is released even
       // when parsing or committing throws.
       System.Threading.Monitor.Exit(new LoadMonitorType().GetType());
      }
     }
    }

    if (tries <= 0)
    {
     throw new BriveTor.ASM.Common.Exceptions.ASMException("Too many retries waiting to get a lock to load the file details");
    }
   }
  }
 }

 /// <summary>
 /// Parses the decompressed document into the database within the given transaction. All the work
 /// happens in the Loader constructor; its two lists are then handed back: records replaced by this
 /// load and records created by it.
 /// </summary>
 public static void _load_file_analysis(Transaction tran, System.IO.Stream doc, int load_level, out List<asm_fileinfo> deletions, out List<asm_fileinfo> additions)
 {
  BriveTor.ASM.BusinessLogic.FileAnalysis.Loader loader = new BriveTor.ASM.BusinessLogic.FileAnalysis.Loader(tran, doc, load_level);

  deletions = loader.Deletions; 
  additions = loader.Additions; 
 }

 /// <summary>
 /// Carries the load input through the processor's state array: the document stream, the snapshot
 /// flag and the queue item id, which is null when loading directly.
 /// </summary>
 class LoadParams
 {
  public LoadParams( System.IO.Stream xml_doc_, bool is_os_snap_, int? queued_task_id_)
  {
   xml_doc = xml_doc_;
   is_os_snap = is_os_snap_;
   queued_task_id = queued_task_id_;
  }

  public System.IO.Stream xml_doc;
  public bool is_os_snap;
  public int? queued_task_id;
 }

 /// <summary>
 /// Empty type whose Type object serves only as the process-wide monitor shared by the three locked
 /// task bodies.
 /// </summary>
 private class LoadMonitorType
 {
 }

 /// <summary>
 /// Streams one file-analysis document into the database. The constructor walks the whole document
 /// and creates an asm_fileinfo and its detail rows for each File element. Deletions and Additions
 /// collect the replaced and created records for the caller, and the two caches keep script
 /// languages and component types across all files of one load.
 /// </summary>
 private class Loader
 {
  private System.Collections.Generic.List<asm_fileinfo> deletions = new System.Collections.Generic.List<asm_fileinfo>();

  public System.Collections.Generic.List<asm_fileinfo> Deletions
  {
   get { return deletions; }
  }

  private System.Collections.Generic.List<asm_fileinfo> additions = new System.Collections.Generic.List<asm_fileinfo>();

  public System.Collections.Generic.List<asm_fileinfo> Additions
  {
   get { return additions; }
  }

  /// <summary>
  /// Caches filled on demand by ensure_script_language_exists and ensure_component_type_exists, so
  /// repeated VBA components in one document do not reread those tables each time.
  /// </summary>
  private System.Collections.Generic.List<asm_script_language> script_languages = new List<asm_script_language>();
  private System.Collections.Generic.List<asm_component_type> component_types = new List<asm_component_type>();

  /// <summary>
  /// Path of each file's element, compared with the slash-joined element stack that the nested
  /// XmlReader builds; children are recognised as FileRoot plus "/Name".
  /// </summary>
  private const string FileRoot = "FileAnalyserResults/FileDetails/Directory/File";

  private XmlReader _reader;
  private Transaction _transaction;
  private int _load_level;

  public Loader(Transaction transaction, System.IO.Stream doc, int load_level)
  {
   _load_level = load_level;
   _transaction = transaction;

   System.Xml.XmlTextReader xml_reader = new XmlTextReader(doc);
   // Only significant whitespace is reported, so indentation between elements does not reach
   // ReadString or the walk's callbacks.
   xml_reader.WhitespaceHandling = WhitespaceHandling.Significant;

   _reader = new XmlReader( xml_reader );

   try
   {
    // Outer walk over the whole document: every element whose path is exactly FileRoot goes to
    // load_file, and both callbacks return true, so this walk never stops early. load_file
    // consumes the file's content with nested walks on the same wrapper, which share its element
    // stack with this walk.
    _reader.ReadElements(path => 
    { 
     if (path == Loader.FileRoot)
     {
      load_file();
     }
     return true;
    }, path =>
    {
     return true;
    });
   }
   catch (Exception e)
   {
    throw new BriveTor.ASM.Common.Exceptions.ASMException("Invalid internal xml for File node: " + e.Message);
   }
  }

  /// <summary>
  /// Handles one File element with the reader on its start tag. Reads the attributes, then the
  /// basic children, builds the hash and decides whether the file is new, replaces an older record
  /// or is skipped. It then passes the detail children to the load_* methods. Any early return
  /// leaves the rest of the element to the outer walk, which only steps over it.
  /// </summary>
  private void load_file()
  {
   var file_info = new asm_fileinfo();
   
   for (bool r = _reader.Reader.MoveToFirstAttribute(); r; r = _reader.Reader.MoveToNextAttribute())
   {
    switch (_reader.Reader.Name)
    {
    case "name":
     file_info.filename = _reader.Reader.Value;
     break;
    // A file flagged as an error is dropped: no record is created, and the outer walk steps over
    // its children.
    case "error":
     if (BoolFromAttributeValue(_reader.Reader.Value))
      return;
     break;
    case "mz_file":
     file_info.mz_file = CurrentAttributeBool();
     break;
    case "pe_file":
     file_info.pe_file = CurrentAttributeBool();
     break;
    case "ne_file":
     file_info.ne_file = CurrentAttributeBool();
     break;
    }
   }

   var basic_elements = new System.Collections.Generic.List<string>{"Size", "Hash1", "Hash2", "Hash3", "Hash4",
                    "CreationFileTime", "ModifiedFileTime"};

   int[] hashes = new int[4];
   bool end_of_file = false;

   // Second walk, reading the basic children in sequence. An element missing from the switch makes
   // the element callback return false. That stops the walk with the element still on the stack
   // and the reader on its start tag, where the third walk resumes with start_at_current. Each
   // ReadString also fires the end callback at once, which returns true for basic names.
   _reader.ReadElements(path =>
   {
    switch (path)
    {
    case Loader.FileRoot + "/Size":
     file_info.size = Int64.Parse(_reader.ReadString());
     break;

    case Loader.FileRoot + "/Hash1":
     hashes[0] = Int32.Parse(_reader.ReadString());
     break;
    case Loader.FileRoot + "/Hash2":
     hashes[1] = Int32.Parse(_reader.ReadString());
     break;
    case Loader.FileRoot + "/Hash3":
     hashes[2] = Int32.Parse(_reader.ReadString());
     break;
    case Loader.FileRoot + "/Hash4":
     hashes[3] = Int32.Parse(_reader.ReadString());
     break;

    case Loader.FileRoot + "/CreationFileTime":
     file_info.created = Int64.Parse(_reader.ReadString());
     break;
    case Loader.FileRoot + "/ModifiedFileTime":
     file_info.modified = Int64.Parse(_reader.ReadString());
     break;
    default:
     return false;
    }
    return true;
   }, path =>
   {
    if (path == Loader.FileRoot)
    {
     end_of_file = true;
    }
    return basic_elements.Contains(System.IO.Path.GetFileName(path));
   });

   // Each of the four integers adds its bytes, lowest first, as two hex digits each, giving 32
   // characters in all. Example: hashes[0] = 0x12345678 adds "78563412"; -1 adds "ffffffff",
   // because each shifted value is masked with 0xff.
   for (int x = 0; x < hashes.Length; ++x)
   {
    file_info.hash += (hashes[x]& 0xff).ToString("x2");
    file_info.hash += ((hashes[x]>>8)&0xff).ToString("x2");
    file_info.hash += ((hashes[x]>>16) & 0xff).ToString("x2");
    file_info.hash += ((hashes[x]>>24) & 0xff).ToString("x2");
   }

   if (file_info.hash.Length == 0)
    file_info.hash = null;

   // Existing records are matched on name, size and hash, and only the first match is compared. If
   // its level is at or above this load's, the file is skipped; otherwise that record is queued
   // for deletion and a new one is made. Example: a stored level of -1 against a load level of 16
   // is replaced, while 16 against 16 is skipped.
   var file_infos = asm_fileinfo.RetrieveMatching(_transaction, file_info.filename, file_info.size, file_info.hash);
   asm_fileinfo deletion = null;
   if (file_infos.Length > 0)
   {
    if (file_infos[0].load_level >= _load_level)
    {
     return;
    }

    deletion = file_infos[0];
    deletions.Add(deletion);
   }

   file_info.load_level = _load_level;
   // The record is created before any detail is read, because every detail loader writes
   // file_info.key_id or fileinfo_id into its rows.
   file_info.Create(_transaction);
   additions.Add(file_info);

   // With the File element already closed, nothing of this file is left to read, and a third walk
   // would run past it.
   if (end_of_file)
    return;

   // Third walk, resuming on the element where the second stopped without reading or pushing it
   // again. Only direct children of File are handled. Path.GetDirectoryName returns backslashes,
   // which are turned back into slashes before the comparison. Most sections are read only when
   // pe_file was set, while CryptoInfo, OfficeDocument, MatchedSignatures and Content are read for
   // any file. The end callback returns false on the File end tag, which hands control back to the
   // outer walk.
   _reader.ReadElements(path =>
   {
    if (Path.GetDirectoryName(path).Replace('\\', '/') == Loader.FileRoot)
    {
     switch (Path.GetFileName(path))
     {
     case "IsAuthenticodeSigned": if (file_info.pe_file) file_info.authenticode_signed = BoolFromAttributeValue(_reader.ReadString()); break;
     case "CreateProcessManifest": if (file_info.pe_file) load_create_process_manifest(file_info); break;
     case "CryptoInfo": load_crypto_info(file_info); break;
     case "IsolationAwareManifest": if (file_info.pe_file) load_isolation_aware_manifest(file_info); break;
     case "IsolationAwareNoStaticImportManifest": if (file_info.pe_file) load_isolation_aware_no_static_import_manifest(file_info); break;
     case "VersionInfo": if (file_info.pe_file) load_version_info(file_info); break;
     case "Imports": if (file_info.pe_file) load_imports(file_info); break;
     case "Exports": if (file_info.pe_file) load_exports(file_info); break;
     case "PEDetails": if (file_info.pe_file) load_pedetails(file_info); break;
     case "DotNet": if (file_info.pe_file) load_dotnet_details(file_info); break;
     case "OfficeDocument": load_office_details(file_info); break;
     case "MatchedSignatures": load_signatures(file_info); break;
     case "Content": load_content(file_info); break;
     }
    }
    return true;
   }, path =>
   {
    return path != Loader.FileRoot;
   }, true);
  }

  /// <summary>
  /// Stores the isolation-aware no-static-import manifest as a manifest row of that type, taking
  /// only the first "external" attribute and the element's text. SQL errors numbered 2627 and 2601
  /// are ignored so the rest of the file still loads; any other SqlException is rethrown.
  /// </summary>
  private void load_isolation_aware_no_static_import_manifest(BriveTor.ASM.DataLayer.EntityLayer.asm_fileinfo file_info)
  {
   try
   {
    file_info.isolation_aware_no_static_import_manifest = true;
    var manifest_info = new asm_fileinfo_manifest();
    manifest_info.fileinfo_id = file_info.key_id;
    manifest_info.manifest_type_id = asm_manifest_type.IsolationAwareNoStatic(_transaction);

    bool r = _reader.Reader.MoveToFirstAttribute();
    while (r)
    {
     if (_reader.Reader.Name == "external")
     {
      manifest_info.is_external = CurrentAttributeBool();
      break;
     }
     r = _reader.Reader.MoveToNextAttribute();
    }

    manifest_info.manifest = _reader.ReadString();
    manifest_info.Create(_transaction);
   }
   catch (System.Data.SqlClient.SqlException e)
   {
    if (e.Number != 2627 && e.Number != 2601)
     throw e;
   }
  }

  /// <summary>
  /// Same steps as the no-static-import variant, using the IsolationAware manifest type.
  /// </summary>
  private void load_isolation_aware_manifest(BriveTor.ASM.DataLayer.EntityLayer.asm_fileinfo file_info)
  {
   try
   {
    file_info.isolation_aware_manifest = true;
    var manifest_info = new asm_fileinfo_manifest();
    manifest_info.fileinfo_id = file_info.key_id;
    manifest_info.manifest_type_id = asm_manifest_type.IsolationAware(_transaction);

    bool r = _reader.Reader.MoveToFirstAttribute();
    while (r)
    {
     if (_reader.Reader.Name == "external")
     {
      manifest_info.is_external = CurrentAttributeBool();
      break;
     }
     r = _reader.Reader.MoveToNextAttribute();
    }

    manifest_info.manifest = _reader.ReadString();
    manifest_info.Create(_transaction);
   }
   catch (System.Data.SqlClient.SqlException e)
   {
    if (e.Number != 2627 && e.Number != 2601)
     throw e;
   }
  }

  /// <summary>
  /// Same steps again with the CreateProcess manifest type; the flag on file_info is set before the
  /// row is created, so it stays set even when one of the ignored errors occurs.
  /// </summary>
  private void load_create_process_manifest(BriveTor.ASM.DataLayer.EntityLayer.asm_fileinfo file_info)
  {
   try
   {
    file_info.create_process_manifest = true;
    var manifest_info = new asm_fileinfo_manifest();
    manifest_info.fileinfo_id = file_info.key_id;
    manifest_info.manifest_type_id = asm_manifest_type.CreateProcess(_transaction);

    bool r = _reader.Reader.MoveToFirstAttribute();
    while (r)
    {
     if (_reader.Reader.Name == "external")
     {
      manifest_info.is_external = CurrentAttributeBool();
      break;
     }
     r = _reader.Reader.MoveToNextAttribute();
    }

    manifest_info.manifest = _reader.ReadString();
    manifest_info.Create(_transaction);
   }
   catch (System.Data.SqlClient.SqlException e)
   {
    if (e.Number != 2627 && e.Number != 2601)
     throw e;
   }
  }

  /// <summary>
  /// Stores the file's raw bytes, decoded from the base64 text of the Content element, and, where
  /// they decode, a text copy. Buffers over 8000 bytes go to large_binary and smaller ones to
  /// binary, so only one of the two is set.
  /// </summary>
  private void load_content(BriveTor.ASM.DataLayer.EntityLayer.asm_fileinfo file_info)
  {
   string str = _reader.ReadOuterXml();

   XmlDocument document = new XmlDocument();
   document.LoadXml(str);

   XmlNode root = document.DocumentElement;

   if (root != null)
   {
    var file_data = new asm_filedata();
    file_data.fileinfo_id = file_info.key_id;

    Byte[] binary = Convert.FromBase64String(root.InnerText);
    if (binary.Length > 8000)
     file_data.large_binary = binary;
    else
     file_data.binary = binary;

    try
    {
     // determine if this is text and it's encoding format
     Encoding enc = null;
     int offset = 0;
     int length = binary.Length;
     // A leading byte order mark selects the encoding and is skipped: FF FE gives little-endian
     // UTF-16, FE FF big-endian UTF-16, and EF BB BF UTF-8. Example: bytes FF FE 41 00 give offset
     // 2, length 2 and the text "A". The length checks require at least one byte after the mark.
     if (binary.Length > 2 && binary[0] == 0xff && binary[1] == 0xfe)
     {
      offset = 2;
      enc = System.Text.Encoding.Unicode;
     }
     else if (binary.Length > 2 && binary[0] == 0xfe && binary[1] == 0xff)
     {
      offset = 2;
      enc = System.Text.Encoding.BigEndianUnicode;
     }
     else if (binary.Length > 3 && binary[0] == 0xef && binary[1] == 0xbb && binary[2] == 0xbf)
     {
      offset = 3;
      enc = System.Text.Encoding.UTF8;
     }
     length -= offset;

     // Without a mark, IsTextUnicode over the whole buffer chooses between UTF-16 and UTF-8, and
     // decoding starts at offset 0.
     if (enc == null)
     {
      if (FileAnalysis.IsTextUnicode(binary, binary.Length, IntPtr.Zero))
      {
       enc = System.Text.Encoding.Unicode;
      }
      else
      {
       enc = System.Text.Encoding.UTF8;
      }
     }

     file_data.large_text = enc.GetString(binary, offset, length);
    }
    catch
    {
    }

    // A decoding failure is swallowed by the empty catch above, so large_text stays unset and the
    // row is still created with its binary data.
    file_data.Create(_transaction);
   }
  }

  /// <summary>
  /// Stores each MatchedSignatures/Signature as a property value on the file. Property names are
  /// shared rows of type "unknown", looked up first and created only when missing. A Signature
  /// without a Name attribute throws and ends the load.
  /// </summary>
  private void load_signatures(BriveTor.ASM.DataLayer.EntityLayer.asm_fileinfo file_info)
  {
   string str = _reader.ReadOuterXml();

   XmlDocument document = new XmlDocument();
   document.LoadXml(str);
   XmlNodeList signaturelist = document.DocumentElement.SelectNodes("Signature");
   foreach (System.Xml.XmlNode node in signaturelist)
   {
    var name = node.Attributes.GetNamedItem("Name").Value;
    XmlNode matchnode = node.SelectSingleNode("Match/MatchedString");
    string value = null;
    if (matchnode != null)
    {
     // base64Binary matches are decoded as UTF-16 text, and a fixed placeholder is stored if
     // decoding throws. Other formats keep the element text, and a Signature without a match keeps
     // a null value.
     if (((XmlElement)matchnode).GetAttribute("format") == "base64Binary")
     {
      byte[] databytes = Convert.FromBase64String(matchnode.InnerText);
      try
      {
       value = System.Text.Encoding.Unicode.GetString(databytes);
      }
      catch (System.Exception)
      {
       value = "<invalid unicode characters in the signature match data>";
      }
     }
     else
     {
      value = matchnode.InnerText;
     }
    }
          
    var property = new asm_property();
    property.name = name;
    property.type = "unknown";
    var mats = property.Lookup(_transaction);
    if (mats.Length > 0)
    {
     property = mats[0];
    }
    else
    {
     property.Create(_transaction);
    }

    var fileinfo_property = new asm_fileinfo_property();
    fileinfo_property.fileinfo_id = file_info.key_id;
    fileinfo_property.value = value;
    // Values over 4000 characters move to large_value and value is cleared, so at most one of the
    // two columns holds the text.
    if (fileinfo_property.value != null && fileinfo_property.value.Length > 4000)
    {
     fileinfo_property.large_value = fileinfo_property.value;
     fileinfo_property.value = null;
    }

    fileinfo_property.property_id = property.key_id;
    fileinfo_property.Create(_transaction);
   }
  }

  /// <summary>
  /// Stores the script text of each VBProject/VBComponent that has a Script child, with the
  /// component's name and type and the language "VBA"; components without Script are skipped. Type
  /// and language ids come through the Loader caches, which create a row the first time a name is
  /// seen.
  /// </summary>
  private void load_office_details(BriveTor.ASM.DataLayer.EntityLayer.asm_fileinfo file_info)
  {
   string str = _reader.ReadOuterXml();

   XmlDocument document = new XmlDocument();
   document.LoadXml(str);
   XmlNodeList components = document.DocumentElement.SelectNodes("VBProject/VBComponent");

   foreach (XmlElement component in components)
   {
    var latest = component.SelectSingleNode("Script");
    if (latest != null)
    {
     new asm_office_filecode
     {
      code_text = latest.InnerText,
      fileinfo_id = file_info.fileinfo_id,
      component_name = component.GetAttribute("name"),
      component_type_id = FileAnalysis.ensure_component_type_exists(_transaction, component.GetAttribute("type"), component_types),
      script_language_id = FileAnalysis.ensure_script_language_exists(_transaction, "VBA", script_languages)
     }.Create(_transaction);
    }
   }
  }

  /// <summary>
  /// Writes .NET details. An assembly row is written only when the root has both a from_gac
  /// attribute and an Assembly child; from_gac is true only for "1", and the assembly bytes are
  /// decoded from base64. A separate config row is written whenever a ConfigFile child exists.
  /// </summary>
  private void load_dotnet_details(BriveTor.ASM.DataLayer.EntityLayer.asm_fileinfo file_info)
  {
   string str = _reader.ReadOuterXml();

   XmlDocument document = new XmlDocument();
   document.LoadXml(str);
   XmlNode root = document.DocumentElement;
   if (root != null)
   {
    XmlNode from_gac_attr = root.Attributes["from_gac"];
    XmlNode assembly_node = root["Assembly"];
    if (from_gac_attr != null && assembly_node != null)
    {
     new asm_fileinfo_dotnet()
     {
      fileinfo_id = file_info.fileinfo_id,
      from_gac = from_gac_attr.Value == "1",
      assembly = Convert.FromBase64String(assembly_node.InnerText)
     }.Create(_transaction);
    }
    XmlNode config_file_node = root["ConfigFile"];
    if (config_file_node != null)
    {
     new asm_fileinfo_dotnet_config()
     {
      fileinfo_id = file_info.fileinfo_id,
      config_file = config_file_node.InnerText
     }.Create(_transaction);
    }
   }
  }

  /// <summary>
  /// Writes the PE header row from required child elements; a missing element makes
  /// SelectSingleNode return null and the load throws. Is64Bit and Managed count as true for "true"
  /// or "1", and managed is stored as 1 or 0. Optional NTHeader and CLRHeader children add rows of
  /// their own.
  /// </summary>
  private void load_pedetails(BriveTor.ASM.DataLayer.EntityLayer.asm_fileinfo file_info)
  {
   string str = _reader.ReadOuterXml();

   XmlDocument document = new XmlDocument();
   document.LoadXml(str);
   XmlNode root = document.DocumentElement;
   if (root != null)
   {
    var info = new asm_pe_header();
    info.fileinfo_id = file_info.key_id;
    info.machine = int.Parse(root.SelectSingleNode("Machine").InnerText);
    info.characteristics = int.Parse(root.SelectSingleNode("Characteristics").InnerText);
    info.timestamp = uint.Parse(root.SelectSingleNode("TimeStamp").InnerText);

    info.is64 = root.SelectSingleNode("Is64Bit").InnerText == "true" ||
       root.SelectSingleNode("Is64Bit").InnerText == "1";
    info.subsystem = int.Parse(root.SelectSingleNode("Subsystem").InnerText);
    info.dllcharacteristics = int.Parse(root.SelectSingleNode("DllCharacteristics").InnerText);
    info.major_operating = int.Parse(root.SelectSingleNode("Major_Operating").InnerText);
    info.minor_operating = int.Parse(root.SelectSingleNode("Minor_Operating").InnerText);
    info.managed = (root.SelectSingleNode("Managed").InnerText == "true" ||
        root.SelectSingleNode("Managed").InnerText == "1")
     ? 1
     : 0;
    info.Create(_transaction);

    // nt_header
    var nt_header = (XmlElement) root.SelectSingleNode("NTHeader");
    if (nt_header != null)
    {
     var nt_info = new asm_nt_header();
     nt_info.fileinfo_id = file_info.key_id;
     int index = 0;
     var t_signature = nt_header.GetAttribute(string.Format("m{0}", index++));
     nt_info.signature = String.IsNullOrEmpty(t_signature) ? 0 : (int) UInt32.Parse(t_signature);
     var t_machine = nt_header.GetAttribute(string.Format("m{0}", index++));
     nt_info.machine = String.IsNullOrEmpty(t_machine) ? (Int16) 0 : (Int16) UInt16.Parse(t_machine);
     var t_number_of_sections = nt_header.GetAttribute(string.Format("m{0}", index++));
     nt_info.number_of_sections = String.IsNullOrEmpty(t_number_of_sections) ? (Int16) 0 : (Int16) UInt16.Parse(t_number_of_sections);
     var t_time_date_stamp = nt_header.GetAttribute(string.Format("m{0}", index++));
     nt_info.time_date_stamp = String.IsNullOrEmpty(t_time_date_stamp) ? 0 : (int) UInt32.Parse(t_time_date_stamp);
     var t_pointer_to_symbol_table = nt_header.GetAttribute(string.Format("m{0}", index++));
     nt_info.pointer_to_symbol_table = String.IsNullOrEmpty(t_pointer_to_symbol_table) ? 0 : (int) UInt32.Parse(t_pointer_to_symbol_table);
     var t_number_of_symbols = nt_header.GetAttribute(string.Format("m{0}", index++));
     nt_info.number_of_symbols = String.IsNullOrEmpty(t_number_of_symbols) ? 0 : (int) UInt32.Parse(t_number_of_symbols);
     var t_size_of_optional_header = nt_header.GetAttribute(string.Format("m{0}", index++));
     nt_info.size_of_optional_header = String.IsNullOrEmpty(t_size_of_optional_header) ? (Int16) 0 : (Int16) UInt16.Parse(t_size_of_optional_header);
     var t_characteristics = nt_header.GetAttribute(string.Format("m{0}", index++));
     nt_info.characteristics = String.IsNullOrEmpty(t_characteristics) ? (Int16) 0 : (Int16) UInt16.Parse(t_characteristics);
     // m0 to m8 are read for every header; the magic value in m8 decides how the remaining
     // attributes are laid out, and any magic other than the two below stores only these nine
     // fields.
     var t_magic = nt_header.GetAttribute(string.Format("m{0}", index++));
     nt_info.magic = String.IsNullOrEmpty(t_magic) ? (Int16) 0 : (Int16) UInt16.Parse(t_magic);
     // For magic 0x20B the next 28 attributes run from m9 to m36. There is no base of data, and
     // image base and the stack and heap sizes are parsed as 64-bit values.
     if (nt_info.magic == 0x20B)
     {
      var t_major_linker_version = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.major_linker_version = String.IsNullOrEmpty(t_major_linker_version) ? (byte) 0 : Byte.Parse(t_major_linker_version);
      var t_minor_linker_version = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.minor_linker_version = String.IsNullOrEmpty(t_minor_linker_version) ? (byte) 0 : Byte.Parse(t_minor_linker_version);
      var t_size_of_code = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.size_of_code = String.IsNullOrEmpty(t_size_of_code) ? 0 : (int) UInt32.Parse(t_size_of_code);
      var t_size_of_initialized_data = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.size_of_initialized_data = String.IsNullOrEmpty(t_size_of_initialized_data) ? 0 : (int) UInt32.Parse(t_size_of_initialized_data);
      var t_size_of_uninitialized_data = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.size_of_uninitialized_data = String.IsNullOrEmpty(t_size_of_uninitialized_data) ? 0 : (int) UInt32.Parse(t_size_of_uninitialized_data);
      var t_address_of_entry_point = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.address_of_entry_point = String.IsNullOrEmpty(t_address_of_entry_point) ? 0 : (int) UInt32.Parse(t_address_of_entry_point);
      var t_base_of_code = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.base_of_code = String.IsNullOrEmpty(t_base_of_code) ? 0 : (int) UInt32.Parse(t_base_of_code);
      var t_image_base = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.image_base = String.IsNullOrEmpty(t_image_base) ? 0 : (long) UInt64.Parse(t_image_base);
      var t_section_alignment = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.section_alignment = String.IsNullOrEmpty(t_section_alignment) ? 0 : (int) UInt32.Parse(t_section_alignment);
      var t_file_alignment = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.file_alignment = String.IsNullOrEmpty(t_file_alignment) ? 0 : (int) UInt32.Parse(t_file_alignment);
      var t_major_operating_system_version = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.major_operating_system_version = String.IsNullOrEmpty(t_major_operating_system_version) ? (Int16) 0 : (Int16) UInt16.Parse(t_major_operating_system_version);
      var t_minor_operating_system_version = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.minor_operating_system_version = String.IsNullOrEmpty(t_minor_operating_system_version) ? (Int16) 0 : (Int16) UInt16.Parse(t_minor_operating_system_version);
      var t_major_image_version = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.major_image_version = String.IsNullOrEmpty(t_major_image_version) ? (Int16) 0 : (Int16) UInt16.Parse(t_major_image_version);
      var t_minor_image_version = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.minor_image_version = String.IsNullOrEmpty(t_minor_image_version) ? (Int16) 0 : (Int16) UInt16.Parse(t_minor_image_version);
      var t_major_subsystem_version = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.major_subsystem_version = String.IsNullOrEmpty(t_major_subsystem_version) ? (Int16) 0 : (Int16) UInt16.Parse(t_major_subsystem_version);
      var t_minor_subsystem_version = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.minor_subsystem_version = String.IsNullOrEmpty(t_minor_subsystem_version) ? (Int16) 0 : (Int16) UInt16.Parse(t_minor_subsystem_version);
      var t_win32_version_value = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.win32_version_value = String.IsNullOrEmpty(t_win32_version_value) ? 0 : (int) UInt32.Parse(t_win32_version_value);
      var t_size_of_image = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.size_of_image = String.IsNullOrEmpty(t_size_of_image) ? 0 : (int) UInt32.Parse(t_size_of_image);
      var t_size_of_headers = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.size_of_headers = String.IsNullOrEmpty(t_size_of_headers) ? 0 : (int) UInt32.Parse(t_size_of_headers);
      var t_checksum = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.checksum = String.IsNullOrEmpty(t_checksum) ? 0 : (int) UInt32.Parse(t_checksum);
      var t_subsystem = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.subsystem = String.IsNullOrEmpty(t_subsystem) ? (Int16) 0 : (Int16) UInt16.Parse(t_subsystem);
      var t_dll_characteristics = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.dll_characteristics = String.IsNullOrEmpty(t_dll_characteristics) ? (Int16) 0 : (Int16) UInt16.Parse(t_dll_characteristics);
      var t_size_of_stack_reserve = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.size_of_stack_reserve = String.IsNullOrEmpty(t_size_of_stack_reserve) ? 0 : (long) UInt64.Parse(t_size_of_stack_reserve);
      var t_size_of_stack_commit = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.size_of_stack_commit = String.IsNullOrEmpty(t_size_of_stack_commit) ? 0 : (long) UInt64.Parse(t_size_of_stack_commit);
      var t_size_of_heap_reserve = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.size_of_heap_reserve = String.IsNullOrEmpty(t_size_of_heap_reserve) ? 0 : (long) UInt64.Parse(t_size_of_heap_reserve);
      var t_size_of_heap_commit = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.size_of_heap_commit = String.IsNullOrEmpty(t_size_of_heap_commit) ? 0 : (long) UInt64.Parse(t_size_of_heap_commit);
      var t_loader_flags = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.loader_flags = String.IsNullOrEmpty(t_loader_flags) ? 0 : (int) UInt32.Parse(t_loader_flags);
      var t_number_of_rva_and_sizes = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.number_of_rva_and_sizes = String.IsNullOrEmpty(t_number_of_rva_and_sizes) ? 0 : (int) UInt32.Parse(t_number_of_rva_and_sizes);
     }
     // For magic 0x10B a base of data follows base of code, so 29 attributes are used, m9 to m37,
     // and image base and the stack and heap sizes are 32-bit. Since magic holds one value, at
     // most one of the two branches runs.
     if (nt_info.magic == 0x10B)
     {
      var t_major_linker_version = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.major_linker_version = String.IsNullOrEmpty(t_major_linker_version) ? (byte) 0 : Byte.Parse(t_major_linker_version);
      var t_minor_linker_version = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.minor_linker_version = String.IsNullOrEmpty(t_minor_linker_version) ? (byte) 0 : Byte.Parse(t_minor_linker_version);
      var t_size_of_code = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.size_of_code = String.IsNullOrEmpty(t_size_of_code) ? 0 : (int) UInt32.Parse(t_size_of_code);
      var t_size_of_initialized_data = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.size_of_initialized_data = String.IsNullOrEmpty(t_size_of_initialized_data) ? 0 : (int) UInt32.Parse(t_size_of_initialized_data);
      var t_size_of_uninitialized_data = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.size_of_uninitialized_data = String.IsNullOrEmpty(t_size_of_uninitialized_data) ? 0 : (int) UInt32.Parse(t_size_of_uninitialized_data);
      var t_address_of_entry_point = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.address_of_entry_point = String.IsNullOrEmpty(t_address_of_entry_point) ? 0 : (int) UInt32.Parse(t_address_of_entry_point);
      var t_base_of_code = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.base_of_code = String.IsNullOrEmpty(t_base_of_code) ? 0 : (int) UInt32.Parse(t_base_of_code);
      var t_base_of_data = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.base_of_data = String.IsNullOrEmpty(t_base_of_data) ? 0 : (int) UInt32.Parse(t_base_of_data);
      var t_image_base = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.image_base = String.IsNullOrEmpty(t_image_base) ? 0 : (int) UInt32.Parse(t_image_base);
      var t_section_alignment = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.section_alignment = String.IsNullOrEmpty(t_section_alignment) ? 0 : (int) UInt32.Parse(t_section_alignment);
      var t_file_alignment = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.file_alignment = String.IsNullOrEmpty(t_file_alignment) ? 0 : (int) UInt32.Parse(t_file_alignment);
      var t_major_operating_system_version = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.major_operating_system_version = String.IsNullOrEmpty(t_major_operating_system_version) ? (Int16) 0 : (Int16) UInt16.Parse(t_major_operating_system_version);
      var t_minor_operating_system_version = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.minor_operating_system_version = String.IsNullOrEmpty(t_minor_operating_system_version) ? (Int16) 0 : (Int16) UInt16.Parse(t_minor_operating_system_version);
      var t_major_image_version = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.major_image_version = String.IsNullOrEmpty(t_major_image_version) ? (Int16) 0 : (Int16) UInt16.Parse(t_major_image_version);
      var t_minor_image_version = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.minor_image_version = String.IsNullOrEmpty(t_minor_image_version) ? (Int16) 0 : (Int16) UInt16.Parse(t_minor_image_version);
      var t_major_subsystem_version = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.major_subsystem_version = String.IsNullOrEmpty(t_major_subsystem_version) ? (Int16) 0 : (Int16) UInt16.Parse(t_major_subsystem_version);
      var t_minor_subsystem_version = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.minor_subsystem_version = String.IsNullOrEmpty(t_minor_subsystem_version) ? (Int16) 0 : (Int16) UInt16.Parse(t_minor_subsystem_version);
      var t_win32_version_value = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.win32_version_value = String.IsNullOrEmpty(t_win32_version_value) ? 0 : (int) UInt32.Parse(t_win32_version_value);
      var t_size_of_image = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.size_of_image = String.IsNullOrEmpty(t_size_of_image) ? 0 : (int) UInt32.Parse(t_size_of_image);
      var t_size_of_headers = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.size_of_headers = String.IsNullOrEmpty(t_size_of_headers) ? 0 : (int) UInt32.Parse(t_size_of_headers);
      var t_checksum = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.checksum = String.IsNullOrEmpty(t_checksum) ? 0 : (int) UInt32.Parse(t_checksum);
      var t_subsystem = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.subsystem = String.IsNullOrEmpty(t_subsystem) ? (Int16) 0 : (Int16) UInt16.Parse(t_subsystem);
      var t_dll_characteristics = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.dll_characteristics = String.IsNullOrEmpty(t_dll_characteristics) ? (Int16) 0 : (Int16) UInt16.Parse(t_dll_characteristics);
      var t_size_of_stack_reserve = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.size_of_stack_reserve = String.IsNullOrEmpty(t_size_of_stack_reserve) ? 0 : (int) UInt32.Parse(t_size_of_stack_reserve);
      var t_size_of_stack_commit = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.size_of_stack_commit = String.IsNullOrEmpty(t_size_of_stack_commit) ? 0 : (int) UInt32.Parse(t_size_of_stack_commit);
      var t_size_of_heap_reserve = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.size_of_heap_reserve = String.IsNullOrEmpty(t_size_of_heap_reserve) ? 0 : (int) UInt32.Parse(t_size_of_heap_reserve);
      var t_size_of_heap_commit = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.size_of_heap_commit = String.IsNullOrEmpty(t_size_of_heap_commit) ? 0 : (int) UInt32.Parse(t_size_of_heap_commit);
      var t_loader_flags = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.loader_flags = String.IsNullOrEmpty(t_loader_flags) ? 0 : (int) UInt32.Parse(t_loader_flags);
      var t_number_of_rva_and_sizes = nt_header.GetAttribute(string.Format("m{0}", index++));
      nt_info.number_of_rva_and_sizes = String.IsNullOrEmpty(t_number_of_rva_and_sizes) ? 0 : (int) UInt32.Parse(t_number_of_rva_and_sizes);
     }

     nt_info.Create(_transaction);
    }

    // clr_header
    var clr_header = (XmlElement) root.SelectSingleNode("CLRHeader");
    // CLR header fields use TryParse, so an absent or non-numeric attribute leaves that field
    // unset instead of failing the load; HasStrongName is true only for "true" or "1".
    if (clr_header != null)
    {
     var clr_info = new asm_clr_header();
     clr_info.fileinfo_id = file_info.key_id;

     short s;
     if (Int16.TryParse(clr_header.GetAttribute("MajorRuntimeVersion"), out s))
      clr_info.major_runtime_version = s;

     if (Int16.TryParse(clr_header.GetAttribute("MinorRuntimeVersion"), out s))
      clr_info.minor_runtime_version = s;

     int integer;
     if (Int32.TryParse(clr_header.GetAttribute("Flags"), out integer))
      clr_info.flags = integer;

     if (Int32.TryParse(clr_header.GetAttribute("EntryPointToken"), out integer))
      clr_info.entry_point_token = integer;

     var strong_name_str = clr_header.GetAttribute("HasStrongName");
     clr_info.has_strong_name = strong_name_str == "true" || strong_name_str == "1";

     clr_info.Create(_transaction);
    }

   }
  }

  /// <summary>
  /// Links the file to each exported function with its ordinal. Function names are shared rows,
  /// created the first time they are seen, and SQL errors 2627 and 2601 on the link are ignored.
  /// The XPath is relative to the document node, so the root element must be Exports.
  /// </summary>
  private void load_exports(BriveTor.ASM.DataLayer.EntityLayer.asm_fileinfo file_info)
  {
   string str = _reader.ReadOuterXml();

   XmlDocument document = new XmlDocument();
   document.LoadXml(str);
   XmlNodeList exports = document.SelectNodes("Exports/Export");
   foreach (System.Xml.XmlNode export in exports)
   {
    var function = new asm_function();
    function.name = export.Attributes.GetNamedItem("name").Value;
    var fns = function.Lookup(_transaction);
    if (fns.Length == 0)
    {
     function.Create(_transaction);
    }
    else
    {
     function = fns[0];
    }

    var fileinfo_function = new asm_fileinfo_export_function();
    fileinfo_function.fileinfo_id = file_info.key_id;
    fileinfo_function.ordinal = Int64.Parse(export.Attributes.GetNamedItem("ordinal").Value);
    fileinfo_function.function_id = function.key_id;
    try
    {
     fileinfo_function.Create(_transaction);
    }
    catch (System.Data.SqlClient.SqlException e)
    {
     if (e.Number != 2627 && e.Number != 2601)
      throw e;
    }
   }
  }

  /// <summary>
  /// Reads the CryptoInfo element. It may correct the file's Authenticode flag, then writes one
  /// PKCS#7 signed-message row holding whichever of programName, moreInfoLink and publisherLink are
  /// not empty. It then records the certificate chain in document order.
  /// </summary>
  private void load_crypto_info(BriveTor.ASM.DataLayer.EntityLayer.asm_fileinfo file_info)
  {
   string str = _reader.ReadOuterXml();

   var doc = new XmlDocument();
   doc.LoadXml(str);

   string authenticode_trusted = doc.DocumentElement.GetAttribute("isAuthenticodeTrusted");
   int authenticode_signed;
   // isAuthenticodeTrusted overrides the flag only when it is present, numeric and differs from
   // the current value, and the change is saved at once with Update. Example: "0" while
   // authenticode_signed is true sets it false; "2" counts as true; "abc" is ignored.
   if (authenticode_trusted.Any() && int.TryParse(authenticode_trusted, out authenticode_signed) && file_info.authenticode_signed != (authenticode_signed != 0))
   {
    file_info.authenticode_signed = (authenticode_signed != 0);
    file_info.Update(_transaction);
   }

   string program_name = doc.DocumentElement.GetAttribute("programName");
   string more_info_link = doc.DocumentElement.GetAttribute("moreInfoLink");
   string publisher_link = doc.DocumentElement.GetAttribute("publisherLink");

   var crypto_pkcs7_signed_msg = new asm_crypto_pkcs7_signed_message();
   crypto_pkcs7_signed_msg.fileinfo_id = file_info.fileinfo_id;
   if (program_name.Any()) { crypto_pkcs7_signed_msg.program_name = program_name; }
   if (more_info_link.Any()) { crypto_pkcs7_signed_msg.more_info_link = more_info_link; }
   if (publisher_link.Any()) { crypto_pkcs7_signed_msg.publisher_link = publisher_link; }
   crypto_pkcs7_signed_msg.Create(_transaction);

   var cert_nodes = doc.SelectNodes("CryptoInfo/CertificateChain/Certificate");
   if (cert_nodes.Count > 0)
   {
    // Certificate strings are shared through asm_crypto_string: a row with the same value is
    // reused, otherwise one is created, and the certificate columns hold its long key.
    Func<string, long> lookup_or_create_string = l_str =>
    {
     var l_crypto_str = new asm_crypto_string();
     l_crypto_str.value = l_str;
     var matches = l_crypto_str.Lookup(_transaction);
     if (matches.Any())
     {
      return matches[0].long_key_id;
     }
     l_crypto_str.Create(_transaction);
     return l_crypto_str.long_key_id;
    };

    int cert_index = 0;
    // Each certificate gets a new asm_crypto_cert row, with empty attributes left unset, and a
    // chain link to the signed message whose cert_index counts 0, 1, 2 in document order.
    foreach (XmlElement cert_node in doc.SelectNodes("CryptoInfo/CertificateChain/Certificate"))
    {
     string issuer_display = cert_node.GetAttribute("issuerDisplay");
     string serial_number = cert_node.GetAttribute("serialNumber");
     string subject_display = cert_node.GetAttribute("subjectDisplay");
     string sha1hash = cert_node.GetAttribute("sha1Hash");
     var crypto_cert = new asm_crypto_cert();
     if (issuer_display.Any()) { crypto_cert.issuer_display_string_id = lookup_or_create_string(issuer_display); }
     if (serial_number.Any()) { crypto_cert.serial_number_string_id = lookup_or_create_string(serial_number); }
     if (subject_display.Any()) { crypto_cert.subject_display_string_id = lookup_or_create_string(subject_display); }
     if (sha1hash.Any()) { crypto_cert.sha1_hash_string_id = lookup_or_create_string(sha1hash); }
     crypto_cert.Create(_transaction);

     new asm_crypto_pkcs7_signed_msg_cert_chain()
     {
      pkcs7_signed_message_id = crypto_pkcs7_signed_msg.long_key_id,
      cert_index = cert_index++,
      cert_id = crypto_cert.long_key_id
     }.Create(_transaction);
    }
   }
  }

  /// <summary>
  /// Records each Imports/SourceFile/Import: the imported function, shared by name; the link row
  /// with the source file's name and the ordinal; an optional char_set row; and any function
  /// conditions with their call parameters. SourceFile elements that carry version_compat also
  /// become .NET reference rows.
  /// </summary>
  private void load_imports(BriveTor.ASM.DataLayer.EntityLayer.asm_fileinfo file_info)
  {
   string str = _reader.ReadOuterXml();

   XmlDocument document = new XmlDocument();
   document.LoadXml(str);
   XmlNodeList imports = document.SelectNodes("Imports/SourceFile/Import");
   foreach (System.Xml.XmlNode import in imports)
   {
    var function = new asm_function();
    function.name = import.Attributes.GetNamedItem("name").Value;
    var fns = function.Lookup(_transaction);
    if (fns.Length == 0)
    {
     function.Create(_transaction);
    }
    else
    {
     function = fns[0];
    }

    var fileinfo_function = new asm_fileinfo_import_function();
    fileinfo_function.fileinfo_id = file_info.key_id;
    fileinfo_function.filename = import.ParentNode.Attributes.GetNamedItem("name").Value;
    fileinfo_function.ordinal = Int64.Parse(import.Attributes.GetNamedItem("ordinal").Value);
    fileinfo_function.function_id = function.key_id;
    try
    {
     fileinfo_function.Create(_transaction);

     // The char_set attribute switches on the extra row, and exact_spelling and best_fit_mapping
     // must then be present too, or the load throws. int.TryParse writes 0 on failure, so an
     // unparsable value stores 0 for char_set and false for either flag. When the link row hits an
     // ignored SQL error, this extra row is skipped.
     var char_set = import.Attributes["char_set"];
     if (char_set != null)
     {
      string cs = char_set.Value;
      string es = import.Attributes["exact_spelling"].Value;
      string bf = import.Attributes["best_fit_mapping"].Value;
      var dotnet_import = new asm_fileinfo_dotnet_import();
      dotnet_import.fileinfo_import_function_id = fileinfo_function.fileinfo_import_function_id;
      int i = 1;
      int.TryParse(cs, out i);
      dotnet_import.char_set = i;
      int j = 1;
      int.TryParse(es, out j);
      dotnet_import.exact_spelling = j != 0;
      int k = 1;
      int.TryParse(bf, out k);
      dotnet_import.best_fit_mapping = k != 0;
      dotnet_import.Create(_transaction);
     }
    }
    catch (System.Data.SqlClient.SqlException e)
    {
     if (e.Number != 2627 && e.Number != 2601)
      throw e;
    }

    // Conditions are handled outside the try, so they are recorded even when the import link was a
    // duplicate. The condition name and the function, condition and file tuple are each looked up
    // and reused, but every FunctionCondition element adds a new call row with its own parameters.
    XmlNodeList function_conditions = import.SelectNodes("FunctionConditions/FunctionCondition");
    foreach (XmlNode function_condition in function_conditions)
    {
     asm_condition condition = new asm_condition();
     condition.condition = function_condition.Attributes.GetNamedItem("name").Value;

     var conditions = condition.Lookup(_transaction);
     if (conditions.Length == 0)
     {
      // if we don't have this condition, add it now.
      condition.Create(_transaction);
     }
     else
     {
      // else we have now condition, figure out which one we have 
      condition = conditions[0];
     }

     var fic = new asm_fileinfo_function_condition();
     fic.function_id = function.key_id;
     fic.condition_id = condition.key_id;
     fic.fileinfo_id = file_info.key_id;
     var fics = fic.Lookup(_transaction);

     if (fics.Length == 0)
     {
      // we don't already have this tuple, make a new one
      fic.Create(_transaction);
     }
     else
     {
      // we have it, lets use it.
      fic = fics[0];
     }

     var fic_call = new asm_fileinfo_function_condition_call();
     fic_call.fileinfo_function_condition_id = fic.fileinfo_function_condition_id;
     fic_call.Create(_transaction);

     var call_params = function_condition.SelectNodes("CallParams/Param");
     foreach (XmlNode call_param in call_params)
     {
      var call_param_entity = init_call_param_from_node(_transaction, fic_call, call_param);
      // init_call_param_from_node returns null for parameter types it does not map, and such
      // parameters are not stored.
      if (call_param_entity != null)
      {
       call_param_entity.Create(_transaction);
      }
     }
    }
   }

   // Only SourceFile elements with a version_compat attribute become references, and full_name and
   // cpu_arch must be present as well. Enum.Parse accepts member names or numeric strings and
   // throws on anything else, which ends the load.
   var requires = document.SelectNodes("Imports/SourceFile[@version_compat]");
   foreach (System.Xml.XmlNode require in requires)
   {
    new asm_fileinfo_dotnet_reference()
    {
     fileinfo_id = file_info.fileinfo_id,
     fullname = require.Attributes["full_name"].Value,
     version_compatibility = (int)Enum.Parse(typeof (AssemblyVersionCompatibility), require.Attributes["version_compat"].Value),
     cpu_architecture = (int)Enum.Parse(typeof (ProcessorArchitecture), require.Attributes["cpu_arch"].Value)
    }.Create(_transaction);
   }
  }

  /// <summary>
  /// Writes version resource data: the fixed numbers from FixedFileInfo when it is present, and one
  /// strings row per Strings/Language element. Numbers are parsed strictly, so a missing
  /// FixedFileInfo child or a missing language or codepage attribute throws.
  /// </summary>
  private void load_version_info(BriveTor.ASM.DataLayer.EntityLayer.asm_fileinfo file_info)
  {
   string str = _reader.ReadOuterXml();

   XmlDocument document = new XmlDocument();
   document.LoadXml(str);

   XmlAttribute attribute;
   asm_fileinfo_version_numbers fversion_numbers = null;
   XmlNode root = document.DocumentElement;
   if (root != null)
   {
    XmlNode fixed_file_info = root.SelectSingleNode("FixedFileInfo");
    if (fixed_file_info != null)
    {
     fversion_numbers = new asm_fileinfo_version_numbers();
     fversion_numbers.product_version = long.Parse(fixed_file_info.SelectSingleNode("ProductVersion").InnerText);
     fversion_numbers.file_version = long.Parse(fixed_file_info.SelectSingleNode("FileVersion").InnerText);
     // FileOS, FileType and FileSubtype are parsed as unsigned and cast to int, so values above
     // Int32.MaxValue are stored as negatives in the default unchecked context.
     fversion_numbers.file_os = (int) uint.Parse(fixed_file_info.SelectSingleNode("FileOS").InnerText);
     fversion_numbers.file_type = (int) uint.Parse(fixed_file_info.SelectSingleNode("FileType").InnerText);
     fversion_numbers.file_subtype = (int) uint.Parse(fixed_file_info.SelectSingleNode("FileSubtype").InnerText);
     fversion_numbers.file_date = long.Parse(fixed_file_info.SelectSingleNode("FileDate").InnerText);
     fversion_numbers.fileinfo_id = file_info.fileinfo_id;
     fversion_numbers.Create(_transaction);
    }
   }

   if (root != null)
   {
    XmlNode strings = root.SelectSingleNode("Strings");
    if (strings != null)
    {
     XmlNodeList languages = strings.SelectNodes("Language");
     foreach (System.Xml.XmlNode language_node in languages)
     {
      var language = new BriveTor.ASM.DataLayer.EntityLayer.asm_language();
      attribute = (XmlAttribute) language_node.Attributes.GetNamedItem("language");
      language.language_code = int.Parse(attribute.Value);
      attribute = (XmlAttribute) language_node.Attributes.GetNamedItem("codepage");
      language.code_page = int.Parse(attribute.Value);
      var matches = language.Lookup(_transaction);
      // A language row is reused only when exactly one row matches the language code and code
      // page; no match or several matches create a new row.
      if (matches.Length != 1)
      {
       language.Create(_transaction);
      }
      else
      {
       language = matches[0];
      }

      var fileinfo_language = new BriveTor.ASM.DataLayer.EntityLayer.asm_fileinfo_version_strings();
      fileinfo_language.language_id = language.key_id;
      fileinfo_language.fileinfo_id = file_info.key_id;
      // Child names match without regard to case and unknown children are ignored; OLESelfRegister
      // stores "true" whatever its text, so only its presence is recorded.
      foreach (System.Xml.XmlNode node in language_node.ChildNodes)
      {
       if (string.Compare(node.Name, "Comments", true) == 0)
        fileinfo_language.comments = node.InnerText;
       else if (string.Compare(node.Name, "CompanyName", true) == 0)
        fileinfo_language.company_name = node.InnerText;
       else if (string.Compare(node.Name, "FileDescription", true) == 0)
        fileinfo_language.file_description = node.InnerText;
       else if (string.Compare(node.Name, "FileVersion", true) == 0)
        fileinfo_language.file_version = node.InnerText;
       else if (string.Compare(node.Name, "InternalName", true) == 0)
        fileinfo_language.internal_name = node.InnerText;
       else if (string.Compare(node.Name, "LegalCopyright", true) == 0)
        fileinfo_language.legal_copyright = node.InnerText;
       else if (string.Compare(node.Name, "LegalTrademarks", true) == 0)
        fileinfo_language.legal_trademarks = node.InnerText;
       else if (string.Compare(node.Name, "OLESelfRegister", true) == 0)
        fileinfo_language.ole_self_register = "true";
       else if (string.Compare(node.Name, "OriginalFilename", true) == 0)
        fileinfo_language.original_filename = node.InnerText;
       else if (string.Compare(node.Name, "PrivateBuild", true) == 0)
        fileinfo_language.private_build = node.InnerText;
       else if (string.Compare(node.Name, "ProductName", true) == 0)
        fileinfo_language.product_name = node.InnerText;
       else if (string.Compare(node.Name, "ProductVersion", true) == 0)
        fileinfo_language.product_version = node.InnerText;
       else if (string.Compare(node.Name, "SpecialBuild", true) == 0)
        fileinfo_language.special_build = node.InnerText;
      }

      fileinfo_language.Create(_transaction);
     }
    }
   }
  }

  /// <summary>
  /// Reads the attribute the underlying reader is positioned on as a flag.
  /// </summary>
  private bool CurrentAttributeBool()
  {
   return BoolFromAttributeValue(_reader.Reader.Value);
  }

  /// <summary>
  /// Only the exact strings "1" and "true" are true; "True", "yes", an empty string and null are
  /// all false.
  /// </summary>
  private bool BoolFromAttributeValue(string value)
  {
   switch (value)
   {
   case "1":
   case "true":
    return true;
   default:
    return false;
   }
  }

  
  // handles reading of specific xml files
  private class XmlReader
  {
   /// <summary>
   /// Underlying reader, exposed through Reader so callbacks can read attributes and text directly.
   /// </summary>
   private XmlTextReader _reader;
   /// <summary>
   /// Names of the open elements from the root inward; joined with "/" they form the path passed to
   /// both callbacks. The list outlives each call, so nested walks on one instance share the same
   /// stack.
   /// </summary>
   private List<string> _context = new System.Collections.Generic.List<string>();
   /// <summary>
   /// Set by ReadString and ReadOuterXml when a callback has consumed the element's end, so the
   /// walk fires the end callback at once instead of waiting for an EndElement node.
   /// </summary>
   private bool _end_element_read = false;
   /// <summary>
   /// Whether the next start element is pushed; it is false only when a walk resumes on an element
   /// already on the stack.
   /// </summary>
   private bool _add_current = false;
   /// <summary>
   /// When true, the loop handles the reader's current node before its next Read.
   /// </summary>
   private bool _start_at_current = false;

   public delegate bool ActOnElement(string path);
   public delegate bool ActOnEndElement(string path);

   public XmlReader(XmlTextReader reader)
   {
    _reader = reader;
   }

   public XmlTextReader Reader
   {
    get { return _reader; }
   }

   /// <summary>
   /// Walks forward from the next node, pushing each start element it meets.
   /// </summary>
   public void ReadElements(ActOnElement handle_element, ActOnEndElement handle_end_element)
   {
    ReadElements(handle_element, handle_end_element, false);
   }

   /// <summary>
   /// Reports each start element to handle_element and each end to handle_end_element, with the
   /// full path. A false from either callback stops the walk. After a false from the end callback
   /// the element is popped first. After a false from the element callback the element stays on the
   /// stack, so a walk with start_at_current set can resume on it without pushing it twice.
   /// </summary>
   public void ReadElements(ActOnElement handle_element, ActOnEndElement handle_end_element, bool start_at_current)
   {
    _start_at_current = start_at_current;
    _add_current = start_at_current == false;

    //
    // when we are asked to start at current, we do not read or prevent
    // adding current node to the stack the 1st time through our loop
    //
    // when not starting at current we will always read on the first loop, and
    // we will always add the current node to the stack
    //
    while (_start_at_current || _reader.Read())
    {
     switch (_reader.NodeType)
     {
     case XmlNodeType.Element:
      // we do not treat the 1st node as a special node anymore
      start_at_current = false;

      // IsEmptyElement is captured before the callback, which may move the reader.
      bool empty = _reader.IsEmptyElement;
      if (_add_current)
      {
       _context.Add(_reader.Name);
      }
      // Any element clears both resume flags, so only the first node of a resumed walk is treated
      // specially.
      _add_current = true;
      _start_at_current = false;
      _end_element_read = false;
      // Example: reading Size inside File yields
      // "FileAnalyserResults/FileDetails/Directory/File/Size".
      if (handle_element(String.Join("/", _context.ToArray())) == false) // did the caller want us to bail
       return;
      // if we are reading an empty element, we need to invoke the end element handler now
      if (_end_element_read || empty)
      {
       if (handle_end_element(String.Join("/", _context.ToArray())) == false) // did the caller want us to bail
       {
        Pop();
        return;
       }
       Pop();
      }
      break;
     // An end tag always pops its name, including when the callback asks to stop.
     case XmlNodeType.EndElement:
      _add_current = true;
      _start_at_current = false;
      _end_element_read = false;
      if (handle_end_element(String.Join("/", _context.ToArray())) == false) // did the caller want us to bail
      {
       Pop();
       return;
      }
      Pop();
      break;
     }
    }

   }
   /// <summary>
   /// Removes the innermost name; the stack must not be empty.
   /// </summary>
   private void Pop()
   {
    _context.RemoveAt(_context.Count - 1);
   }

   /// <summary>
   /// Reads the element's text and marks its end as consumed, so the walk reports that end straight
   /// away.
   /// </summary>
   internal string ReadString()
   {
    _end_element_read = true;
    return Reader.ReadString();
   }

   /// <summary>
   /// Returns the whole current element as markup. The reader then already sits on the following
   /// node, so the next loop pass must handle that node without calling Read, and must push it if
   /// it is an element.
   /// </summary>
   internal string ReadOuterXml()
   {
    _end_element_read = true;
    _start_at_current = true; // reset our internal state to start at the current node
    _add_current = true;      // and add the current node to our stack
    return Reader.ReadOuterXml();
   }
  }
 }


 /// <summary>
 /// Returns the id for a script language name, compared case-sensitively. It looks in the cache
 /// first, then reloads the cache from asm_script_language and looks again, and only then creates a
 /// row and adds it to the cache. Example: a cache without "VBA" is cleared and refilled; if the
 /// table holds "VBA" its id is returned, otherwise the new row's id is.
 /// </summary>
 private static int ensure_script_language_exists(Transaction tr, string language, System.Collections.Generic.List<asm_script_language> script_langs)
 {
  foreach (asm_script_language lang in script_langs)
  {
   if (lang.script_language == language)
   {
    return lang.key_id;
   }
  }

  // refresh our in-memory list of languages, then check again
  script_langs.Clear();
  script_langs.AddRange(asm_script_language.RetrieveAll(tr));
  foreach (asm_script_language lang in script_langs)
  {
   if (lang.script_language == language)
   {
    return lang.key_id;
   }
  }
 
  // lang was not matched, create it 
  asm_script_language script_lang = new asm_script_language();
  script_lang.script_language = language;
  script_lang.Create(tr);
  script_langs.Add(script_lang);

  return script_lang.key_id;
 }

 /// <summary>
 /// Same cache, reload and create steps for component types, matched on the exact type string.
 /// </summary>
 private static int ensure_component_type_exists(Transaction tr, string type, System.Collections.Generic.List<asm_component_type> cmp_types)
 {
  foreach (asm_component_type cmp_type in cmp_types)
  {
   if (cmp_type.component_type == type)
   {
    return cmp_type.key_id;
   }
  }

  // refresh our in-memory list of component types, then check again
  cmp_types.Clear();
  cmp_types.AddRange(asm_component_type.RetrieveAll(tr));
  foreach (asm_component_type cmp_type in cmp_types)
  {
   if (cmp_type.component_type == type)
   {
    return cmp_type.key_id;
   }
  }
 
  // type was not matched, create it 
  asm_component_type cmp_type_entity = new asm_component_type();
  cmp_type_entity.component_type = type;
  cmp_type_entity.Create(tr);
  cmp_types.Add(cmp_type_entity);

  return cmp_type_entity.key_id;
 }
 #endregion
 #region Relationships
 /// <summary>
 /// Builds relationships for the records added by this load, within the caller's transaction.
 /// </summary>
 private static void build_relationships(Transaction tr, List<asm_fileinfo> additions)
 {
  RelationshipBuilder builder = new RelationshipBuilder(tr);
  builder.BuildRelationships(additions);
 }

 /// <summary>
 /// Removes the relationships of replaced records; _load calls this before deleting the records
 /// themselves.
 /// </summary>
 private static void delete_relationships(Transaction tr, List<asm_fileinfo> deletions)
 {
  RelationshipBuilder builder = new RelationshipBuilder(tr);
  builder.DeleteRelationships(deletions);
 }
 #endregion
 #region Helper Methods
 /// <summary>
 /// Builds, without saving, one call parameter from a Param element; the index and type attributes
 /// are required, and the type text picks the parameter type. Unmapped types return null. Integer
 /// types parse the element text as a long, so an unsigned 64-bit value above Int64.MaxValue
 /// throws; the string type keeps the text as given.
 /// </summary>
 private static asm_fileinfo_function_condition_call_parameter init_call_param_from_node(Transaction tr, asm_fileinfo_function_condition_call affcc,
                                     System.Xml.XmlNode param_node)
 {
  // create our params
  asm_fileinfo_function_condition_call_parameter param = new asm_fileinfo_function_condition_call_parameter();
  param.fileinfo_function_condition_call_id = affcc.fileinfo_function_condition_call_id;
  param.index = int.Parse(param_node.Attributes.GetNamedItem("index").Value);
  bool is_integer = true;

  string param_type = param_node.Attributes.GetNamedItem("type").Value;
  switch (param_type)
  {
  case "unsigned __int8":
   param.parameter_type_id = asm_parameter_type.UInt8(tr);
   break;
  case "unsigned __int16":
   param.parameter_type_id = asm_parameter_type.UInt16(tr);
   break;
  case "unsigned __int32":
   param.parameter_type_id = asm_parameter_type.UInt32(tr);
   break;
  case "unsigned __int64":
   param.parameter_type_id = asm_parameter_type.UInt64(tr);
   break;
  case "string":
   param.parameter_type_id = asm_parameter_type.String(tr);
   is_integer = false;
   break;
  default:
   return null;
  }

  // Both value columns are always filled; the one not used gets an empty string or 0.
  if (is_integer)
  {
   param.value_integer = long.Parse(param_node.InnerText);
   param.value_string = "";
  }
  else
  {
   param.value_string = param_node.InnerText;
   param.value_integer = 0;
  }

  return param;
 }

 #endregion

 #region Run Time Analysis
 /// <summary>
 /// Queued form of the runtime-analysis load. It puts the application's guid identifier, the XML
 /// document and the caller's token in a packet, creates a Queued task for the current login, and
 /// queues a LoadRunTimeAnalysis item keyed by the task.
 /// </summary>
 public static int Queue_LoadRunTimeAnalysis(BriveTor.ASM.Common.BusinessLogic.Transaction transaction, String guididentifier, System.Xml.XmlDocument doc)
 {
  var user = new AuthenticatedUser().GetUser(transaction);
  var packet = new RuntimeAnalysisLoadParams();
  packet.guididentifier = guididentifier;
  packet.doc = doc;
  packet.Token = transaction.Token;

  var task = new prod_task();
  task.product_id = BriveTor.ASM.BusinessLogic.Configuration.ASM_PRODUCT_ID;
  task.task_status_id = prod_task_status.Queued(transaction);
  task.detail = "Queued - Runtime analysis file";
  task.major_text = "Queued - Runtime Analysis";
  task.minor_text = "Queued - Runtime Analysis";
  task.name = "Queued - FileAnalysis Runtime Analysis Loading Task";
  task.purpose = "Loads details of application run time into lanroNia";
  task.result = "";
  task.end = null;
  task.login = user.DELEntity.login;
  task.Create(transaction);

  ProcessingQueue.AddQueueItem(transaction, task.key_id, packet, ProcessingQueueItem.ProductOperation.LoadRunTimeAnalysis);
  return task.key_id;
 }

 /// <summary>
 /// Starts a queued runtime-analysis load, with the same outcomes as LoadFromQueue: the task id
 /// when started, 0 otherwise, and the item marked Failed when its task id or data is null.
 /// </summary>
 public static int LoadRunTimeAnalysis_FromQueue(Transaction tran, int queue_item_id)
 {
  ProcessingQueueItem queueItem = ProcessingQueue.GetSingleQueueItem(tran, queue_item_id,
    ProcessingQueueItem.Queues.ProcessingQueue,
    ProcessingQueueItem.QueueStatus.Queued);

  if ( queueItem.TaskID != null )
  {
   var tasks = new prod_task[0]{};
   var task = new prod_task();
   
   tasks = new prod_task() { task_id = queueItem.TaskID.Value }.Lookup(tran);
   if ( tasks.Length == 0 ) 
    return 0; 
   task = tasks[0];

   var packet = new RuntimeAnalysisLoadParams();

   Byte[] queueData = ProcessingQueue.GetQueueItemData(tran, queue_item_id);
   if (queueData != null)
   {
    packet = (RuntimeAnalysisLoadParams) ProcessingQueueData.ByteArrayToObject<RuntimeAnalysisLoadParams>(queueData);
    // _load_runtime reads state[0] as the document and state[1] as the guid identifier, so this
    // order must hold.
    ProcessingTaskProcessor load_processor = new ProcessingTaskProcessor(FileAnalysis._load_runtime, tran, new object [] {packet.doc, packet.guididentifier});

    ProcessingQueue.UpdateQueueItemStatus(tran, queue_item_id, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Processing);
    load_processor.Start(task);    
    return task.task_id;
   }
   else
   {
    ProcessingQueue.UpdateQueueItemStatus(tran, queue_item_id, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Failed);
   }
  }
  else
  {
   ProcessingQueue.UpdateQueueItemStatus(tran, queue_item_id, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Failed);
  }

  return 0;
 }

 /// <summary>
 /// Immediate runtime-analysis load: creates the task and starts the processor with the document
 /// and guid identifier, returning the task key.
 /// </summary>
 public static int LoadRunTimeAnalysis(BriveTor.ASM.Common.BusinessLogic.Transaction transaction, String guid_identifier, System.Xml.XmlDocument doc)
 {
  var user = new AuthenticatedUser().GetUser(transaction);

  ProcessingTaskProcessor load_processor = new ProcessingTaskProcessor(FileAnalysis._load_runtime, transaction, new object [] {doc, guid_identifier});
  var task = new prod_task();
  task.product_id = BriveTor.ASM.BusinessLogic.Configuration.ASM_PRODUCT_ID;
  task.task_status_id = prod_task_status.Queued(transaction);
  task.detail = "Loading runtime analysis file";
  task.major_text = "";
  task.minor_text = "";
  task.name = "FileAnalysis Runtime Analysis Loading Task";
  task.purpose = "Loads details of application run time into lanroNia";
  task.result = "";
  task.end = null;
  task.login = user.DELEntity.login;
  task.Create(transaction);

  load_processor.Start(task);
  return task.key_id;
 }

 /// <summary>
 /// Task body for runtime analysis. It resolves the application from the guid identifier, then,
 /// under the shared load monitor, turns the XML into SQL with an embedded XSLT, runs it and marks
 /// the task Completed, all in one short transaction. An unknown identifier marks the task Failed
 /// and commits that status instead of throwing.
 /// </summary>
 private static void _load_runtime(int task_id, Transaction task_tr, object[] state)
 {
  var doc = (System.Xml.XmlDocument)state[0];
  string guid_identifier = (string)state[1];

  using (ServiceHelper sh = new ServiceHelper(task_tr.DBL_Transaction.DBConfiguration, task_tr.Token))
  {
   sh.Transaction.BeginTran(Transaction.TransactionLengthEnum.Short);
   ProcessingTask task = new ProcessingTask(sh.Transaction, task_id);

   // The identifier is checked first, so GetStickyIDFromGuidIdentifier is only called for an
   // application that exists.
   bool doesGuidIdentifierExist = asm_application.DoesGuidIdentifierExist(sh.Transaction.DBL_Transaction, guid_identifier);
   if (doesGuidIdentifierExist)
   {
    int app_sid = (int)asm_application.GetStickyIDFromGuidIdentifier(sh.Transaction.DBL_Transaction, guid_identifier);

    // Same 600 one-second attempts as _load; here the stylesheet load and transform also run
    // inside the lock.
    int tries = 600;
    while (tries-- > 0)
    {
     task.UpdateProgress("Waiting for other File Analysis details to load", "");
     if (System.Threading.Monitor.TryEnter(new LoadMonitorType().GetType(), 1000))
     {
      try
      {
       task.DELEntity.major_text = "converting runtime file xml to sql ...";
       task.DELEntity.minor_text = "";
       task.DELEntity.task_status_id = prod_task_status.Running(sh.Transaction);
       task.UpdateProgress();

       // transform our xml file into sql and execute
       string xsl_content = Common.Resource.GetStringResource(@"BriveTor.ASM.BusinessLogic.run_time_analysis_xml_to_sql.xslt");
       Byte[] byte_array = System.Text.Encoding.UTF8.GetBytes(xsl_content);
       MemoryStream stream = new MemoryStream(byte_array);
       XmlReader xsl_reader = System.Xml.XmlReader.Create(stream);
       XslCompiledTransform transformer = new XslCompiledTransform();
       transformer.Load(xsl_reader);
       MemoryStream output = new MemoryStream();
       XsltArgumentList args = new XsltArgumentList();
       // The application's id is passed to the stylesheet as its app-sid parameter.
       args.AddParam("app-sid", "", app_sid.ToString());
       transformer.Transform(doc, args, output);

       // GetBuffer returns the whole internal buffer, which can be longer than the data written,
       // so only output.Length bytes are decoded.
       string sql = System.Text.Encoding.UTF8.GetString(output.GetBuffer(), 0, (int)output.Length);

       // update our task
       task.DELEntity.minor_text = "executing sql ...";
       task.UpdateProgress();

       // execute our statements
       BriveTor.ASM.DataLayer.BaseLayer.Transaction sh_tran = sh.Transaction.DBL_Transaction;
       // The statements run on sh's underlying data-layer transaction, the same one CommitTran
       // commits below.
       BreakAndExecute(sh_tran, sql);

       // mark it as completed
       task.DELEntity.task_status_id = prod_task_status.Completed(sh.Transaction);
       task.DELEntity.major_text = "Finished loading runtime file";
       task.DELEntity.minor_text = "";
       task.DELEntity.result = "Completed loading runtime file";
       task.DELEntity.end = System.DateTime.Now.ToUniversalTime();
       task.UpdateProgress();
       sh.Transaction.CommitTran();
       break;
      }
      finally
      {
       System.Threading.Monitor.Exit(new LoadMonitorType().GetType());
      }
     }
    }

    if (tries <= 0)
    {
     throw new BriveTor.ASM.Common.Exceptions.ASMException("Too many retries waiting to get a lock to load the file details");
    }
   }
   else
   {
    // shouldnt happen but just fail the task.
    task.DELEntity.task_status_id = prod_task_status.Failed(sh.Transaction);
    task.DELEntity.major_text = "Failed loading runtime file";
    task.DELEntity.minor_text = "Guid Identifier not found";
    task.DELEntity.result = "Unable to resolve Application from Guid Identifier";
    task.DELEntity.end = System.DateTime.Now.ToUniversalTime();
    task.UpdateProgress();
    sh.Transaction.CommitTran();    
   }
  }
 }

 private static void BreakAndExecute(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran, string sql_script)
 {
  string[] sql_statements = sql_script.Split(new string[] { "/*GO*/" }, StringSplitOptions.RemoveEmptyEntries);

  // One command is stored on tran.Cmd and reused for every piece; only its text changes.
  tran.Cmd = tran.CreateCommand();
  tran.Cmd.CommandType = CommandType.Text;
  tran.Cmd.CommandTimeout = tran.DBConfiguration.SQLLongRunningTimeout;
  foreach (string sql_statement in sql_statements)
  {
   string sql = sql_statement.Trim();
   if (sql.CompareTo(string.Empty) != 0)
   {
    tran.Cmd.CommandText = sql;
    tran.Cmd.ExecuteNonQuery();
   }
  }
 }
 #endregion

 #region Security Data Analysis
 /// <summary>
 /// Starts a queued security-data load with the same outcomes as LoadFromQueue, passing the
 /// document, guid identifier and identifier to _load_security in that order.
 /// </summary>
 public static int LoadSecurityData_FromQueue(Transaction tran, int queue_item_id)
 {
  ProcessingQueueItem queueItem = ProcessingQueue.GetSingleQueueItem(tran, queue_item_id,
    ProcessingQueueItem.Queues.ProcessingQueue,
    ProcessingQueueItem.QueueStatus.Queued);

  if ( queueItem.TaskID != null )
  {
   var tasks = new prod_task[0]{};
   var task = new prod_task();
   
   tasks = new prod_task() { task_id = queueItem.TaskID.Value }.Lookup(tran);
   if ( tasks.Length == 0 ) 
    return 0; 
   task = tasks[0];

   var packet = new SecurityDataParams();

   Byte[] queueData = ProcessingQueue.GetQueueItemData(tran, queue_item_id);
   if (queueData != null)
   {
    packet = (SecurityDataParams) ProcessingQueueData.ByteArrayToObject<SecurityDataParams>(queueData);

    ProcessingTaskProcessor load_processor = new ProcessingTaskProcessor(FileAnalysis._load_security, tran, new object [] {packet.doc, packet.guididentifier, packet.identifier});
    ProcessingQueue.UpdateQueueItemStatus(tran, queue_item_id, ProcessingQueueItem.Queues.ProcessingQueue, ProcessingQueueItem.QueueStatus.Processing);
    load_processor.Start(task);
    
    return task.task_id;
   }
   else
   {
    ProcessingQueue.UpdateQueueItemStatus(tran, queue_item_id,
      ProcessingQueueItem.Queues.ProcessingQueue,
      ProcessingQueueItem.QueueStatus.Failed);
   }
  }
  else
  {
   ProcessingQueue.UpdateQueueItemStatus(tran, queue_item_id,
    ProcessingQueueItem.Queues.ProcessingQueue,
    ProcessingQueueItem.QueueStatus.Failed);
  }

  return 0;
 }

 /// <summary>
 /// Queued form of the security-data load: the packet holds the guid identifier, identifier,
 /// document and token, and a LoadSecurityData queue item is keyed by a new Queued task for the
 /// current login.
 /// </summary>
 public static int Queue_LoadSecurityData(BriveTor.ASM.Common.BusinessLogic.Transaction transaction, String guididentifier, String identifier, System.Xml.XmlDocument doc)
 {
  var user = new AuthenticatedUser().GetUser(transaction);
  var packet = new SecurityDataParams();
  packet.guididentifier = guididentifier;
  packet.identifier = identifier;
  packet.doc = doc;
  packet.Token = transaction.Token;

  var task = new prod_task();
  task.product_id = BriveTor.ASM.BusinessLogic.Configuration.ASM_PRODUCT_ID;
  task.task_status_id = prod_task_status.Queued(transaction);
  task.detail = "Queued - Loading security data file";
  task.major_text = "Queued - Security Data";
  task.minor_text = "Queued - Security Data";
  task.name = "Queued - FileAnalysis Security Data Loading Task";
  task.purpose = "Loads details of access control changes into the queue";
  task.result = "";
  task.end = null;
  task.login = user.DELEntity.login;
  task.Create(transaction);

  ProcessingQueue.AddQueueItem(transaction, task.key_id, packet, ProcessingQueueItem.ProductOperation.LoadSecurityData);
  return task.key_id;
 }

 /// <summary>
 /// Immediate security-data load: creates the task and starts _load_security with the document,
 /// guid identifier and identifier in that order.
 /// </summary>
 public static int LoadSecurityData(BriveTor.ASM.Common.BusinessLogic.Transaction transaction, String guid_identifier, String identifier, System.Xml.XmlDocument doc)
 {
  var user = new AuthenticatedUser().GetUser(transaction);

  ProcessingTaskProcessor load_processor = new ProcessingTaskProcessor(FileAnalysis._load_security, transaction, new object[] {doc, guid_identifier, identifier});
  var task = new prod_task();
  task.product_id = BriveTor.ASM.BusinessLogic.Configuration.ASM_PRODUCT_ID;
  task.task_status_id = prod_task_status.Queued(transaction);
  task.detail = "Loading security data file";
  task.major_text = "";
  task.minor_text = "";
  task.name = "FileAnalysis Security Data Loading Task";
  task.purpose = "Loads details of access control changes into lanroNia";
  task.result = "";
  task.end = null;
  task.login = user.DELEntity.login;
  task.Create(transaction);

  load_processor.Start(task);
  return task.key_id;
 }

 /// <summary>
 /// Task body for security data. Like _load_runtime, it resolves the application, transforms the
 /// XML with an embedded XSLT and runs the result. Here the transform runs before the wait for the
 /// monitor, so only statement execution is serialized. The third state element reaches the
 /// stylesheet as its description parameter, and an unknown guid identifier fails the task and
 /// commits that status.
 /// </summary>
 private static void _load_security(int task_id, Transaction task_tr, object[] state)
 {
  var doc = (System.Xml.XmlDocument)state[0];
  string guid_identifier = (string)state[1];
  string description = (string)state[2];

  using (ServiceHelper sh = new ServiceHelper(task_tr.DBL_Transaction.DBConfiguration, task_tr.Token))
  {
   sh.Transaction.BeginTran(Transaction.TransactionLengthEnum.Short);
   ProcessingTask task = new ProcessingTask(sh.Transaction, task_id);

   bool doesGuidIdentifierExist = asm_application.DoesGuidIdentifierExist(sh.Transaction.DBL_Transaction, guid_identifier);
   if (doesGuidIdentifierExist)
   {
    int app_sid = (int)asm_application.GetStickyIDFromGuidIdentifier(sh.Transaction.DBL_Transaction, guid_identifier);

    // update our task
    task.DELEntity.major_text = "converting security data xml to sql ...";
    task.DELEntity.minor_text = "";
    task.DELEntity.task_status_id = prod_task_status.Running(sh.Transaction);
    task.UpdateProgress();

    // transform our xml file into sql and execute
    string xsl_content = Common.Resource.GetStringResource(@"BriveTor.ASM.BusinessLogic.security_data_xml_to_sql.xslt");
    Byte[] byte_array = System.Text.Encoding.UTF8.GetBytes(xsl_content);
    MemoryStream stream = new MemoryStream(byte_array);
    XmlReader xsl_reader = System.Xml.XmlReader.Create(stream);
    XslCompiledTransform transformer = new XslCompiledTransform();
    transformer.Load(xsl_reader);
    MemoryStream output = new MemoryStream();
    XsltArgumentList args = new XsltArgumentList();
    args.AddParam("app-sid", "", app_sid.ToString());
    args.AddParam("description", "", description);
    transformer.Transform(doc, args, output);

    string sql = System.Text.Encoding.UTF8.GetString(output.GetBuffer(), 0, (int)output.Length);

    int tries = 600;
    while (tries-- > 0)
    {
     task.UpdateProgress("Waiting for other File Analysis details to load", "");

     if (System.Threading.Monitor.TryEnter(new LoadMonitorType().GetType(), 1000))
     {
      try
      {
       // update our task
       task.DELEntity.minor_text = "executing sql ...";
       task.UpdateProgress();

       // execute our statements
       BriveTor.ASM.DataLayer.BaseLayer.Transaction sh_tran = sh.Transaction.DBL_Transaction;
       // A transform that yields only whitespace skips execution, and the task is still marked
       // Completed.
       if (sql.Trim().Length != 0)
       {
        BreakAndExecute(sh_tran, sql);
       }

       // mark it as completed
       task.DELEntity.task_status_id = prod_task_status.Completed(sh.Transaction);
       task.DELEntity.major_text = "Finished loading security diff file";
       task.DELEntity.minor_text = "";
       task.DELEntity.result = "Completed loading security file";
       task.DELEntity.end = System.DateTime.Now.ToUniversalTime();
       task.UpdateProgress();
       sh.Transaction.CommitTran();
       break;
      }
      finally
      {
       System.Threading.Monitor.Exit(new LoadMonitorType().GetType());
      }
     }
    }

    if (tries <= 0)
    {
     throw new BriveTor.ASM.Common.Exceptions.ASMException("Too many retries waiting to get a lock to load the file details");
    }
   }
   else
   {
    // shouldnt happen but just fail the task.
    task.DELEntity.task_status_id = prod_task_status.Failed(sh.Transaction);
    task.DELEntity.major_text = "Failed loading security diff file";
    task.DELEntity.minor_text = "Guid Identifer not found";
    task.DELEntity.result = "Unable to resolve Application from Guid Identifier";
    task.DELEntity.end = System.DateTime.Now.ToUniversalTime();
    task.UpdateProgress();
    sh.Transaction.CommitTran();    
   }
  }
 }
 #endregion
}
}
