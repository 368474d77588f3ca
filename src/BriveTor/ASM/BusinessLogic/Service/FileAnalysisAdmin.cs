/*
 * Accepts uploaded analysis data and hands it to FileAnalysis inside a transaction opened through
 * PermissionsServiceHelper for the caller's token. The data arrives as a file stream, a gzipped
 * file, or gzipped XML for runtime analysis and security data. When ProcessingQueue reports the
 * queue enabled, the data is stored as a queued item and that item's id is returned; a later
 * LoadFromQueue or _FromQueue call processes it by id. With the queue disabled, the data is
 * processed at once and the loaded id is returned.
 */
using System;
using System.IO;
using System.Xml;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.Common.Exceptions;
using static BriveTor.ASM.Common.BusinessLogic.Transaction;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.BusinessLogic.Service;

namespace BriveTor.ASM.BusinessLogic.Service
{
    public static class FileAnalysisAdmin
    {
        #region Load API

        /// <returns>The loaded_file_id or a queued_item_id</returns>
        public static int Load(string token, Stream file_data, bool is_os_snap, bool load_into_queue, int? queued_item_id)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                int output_id;

                svc.BeginTran(TransactionLengthEnum.Short);

                output_id = 0;
                // The queue check runs inside the same transaction as the load that follows it.
                if (ProcessingQueue.IsQueueEnabled(svc.Transaction))
                {
                    // With the queue on, load_into_queue chooses between storing new file_data and
                    // processing the existing item queued_item_id. In the second case
                    // queued_item_id.Value throws InvalidOperationException if it is null. With
                    // the queue off, both of these arguments are ignored and the stream is loaded
                    // directly.
                    if (load_into_queue)
                        output_id = FileAnalysis.Queue_Load(svc.Transaction, file_data, is_os_snap);
                    else
                        output_id = FileAnalysis.LoadFromQueue(svc.Transaction, queued_item_id.Value);
                }
                else
                    output_id = FileAnalysis.Load(svc.Transaction, file_data, is_os_snap);

                svc.CommitTran();

                return output_id;
            }
        }

        public static int Load(string token, Stream file_data, bool is_os_snap)
        {
            PermissionsServiceHelper svc;

            svc = new PermissionsServiceHelper(token);
            // This overload always requests queueing with no item id, so it never reaches the
            // .Value branch.
            return Load(token, file_data, is_os_snap, true, null);
        }

        /// <param name="is_os_snap"> 1==os_snap</param>
        public static int Load(string token, Byte[] gzipped_file_data, bool is_os_snap)
        {
            PermissionsServiceHelper svc;
            Stream ms_file;

            svc = new PermissionsServiceHelper(token);

            // The whole gzip payload is decompressed into a stream before any transaction opens.
            // After that it takes the same path as the stream overload.
            ms_file = Compression.UnGzipBytesToStream(gzipped_file_data);

            return Load(token, ms_file, is_os_snap, true, null);
        }

        public static XmlDocument GetSPAConfiguration(string token)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                XmlDocument doc;

                svc.BeginTran(TransactionLengthEnum.Short);
                doc = FileAnalysis.GetSPAConfiguration(svc.Transaction);
                svc.CommitTran();

                return doc;
            }
        }

        #endregion Load API

        #region OS Snapshot

        /// <summary>
        /// Load the runtime analysis provided by only the client consolidator
        /// </summary>
        public static int LoadRunTimeAnalysis_FromQueue(string token, int queue_item_id)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                svc.BeginTran(TransactionLengthEnum.Medium);

                int analysis_id = FileAnalysis.LoadRunTimeAnalysis_FromQueue(svc.Transaction, queue_item_id);

                svc.CommitTran();
                return analysis_id;
            }
        }

        public static int LoadRunTimeAnalysis(string token, string guididentifier, Byte[] gzipped_file_data)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                Byte[] file_data;
                int length_out;
                XmlDocument xmlDoc = new XmlDocument();
                // A null resolver stops the parser from fetching external entities or DTDs that
                // the uploaded XML refers to.
                xmlDoc.XmlResolver = null;

                // UnGzipBytes reports the valid byte count separately. length_out bounds the
                // MemoryStream so that any unused tail of file_data is not parsed.
                Compression.UnGzipBytes(gzipped_file_data, out file_data, out length_out);

                using (MemoryStream ms = new MemoryStream(file_data, 0, length_out))
                {
                    file_data = null;
                    xmlDoc.Load(ms);
                    ms.Close();
                }

                // A full collection is forced after parsing and before the transaction starts. A
                // malformed document throws from xmlDoc.Load before any transaction exists.
                GC.Collect();

                svc.BeginTran(TransactionLengthEnum.Medium);

                if (ProcessingQueue.IsQueueEnabled(svc.Transaction))
                {
                    // The queued branch stores the parsed document under guididentifier and
                    // returns a queued item id, which LoadRunTimeAnalysis_FromQueue later accepts.
                    // The other branch returns the analysis id. Each branch commits before it
                    // returns.
                    int queueditemid = FileAnalysis.Queue_LoadRunTimeAnalysis(svc.Transaction, guididentifier, xmlDoc);
                    svc.CommitTran();
                    return queueditemid;
                }
                else
                {
                    int analysis_id = FileAnalysis.LoadRunTimeAnalysis(svc.Transaction, guididentifier, xmlDoc);
                    svc.CommitTran();
                    return analysis_id;
                }
            }
        }


        /// <summary>
        /// Load the security data provided by only the client consolidator
        /// </summary>
        public static int LoadSecurityData_FromQueue(string token, int queue_item_id)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                svc.BeginTran(TransactionLengthEnum.Medium);

                int analysis_id = FileAnalysis.LoadSecurityData_FromQueue(svc.Transaction, queue_item_id);

                svc.CommitTran();
                return analysis_id;
            }
        }

        public static int LoadSecurityData(string token, string guididentifier, string identifier, Byte[] gzipped_file_data)
        {
            using (PermissionsServiceHelper svc = new PermissionsServiceHelper(token))
            {
                Byte[] file_data;
                int length_out;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;

                // This uses the same decompress-then-parse sequence as LoadRunTimeAnalysis,
                // including the null resolver and the length bound.
                Compression.UnGzipBytes(gzipped_file_data, out file_data, out length_out);

                using (MemoryStream ms = new MemoryStream(file_data, 0, length_out))
                {
                    file_data = null;
                    xmlDoc.Load(ms);
                    ms.Close();
                }

                GC.Collect();

                svc.BeginTran(TransactionLengthEnum.Medium);

                if (ProcessingQueue.IsQueueEnabled(svc.Transaction))
                {
                    // identifier travels alongside guididentifier to both branches. The queued
                    // item id returned here is the one LoadSecurityData_FromQueue takes.
                    int queueditemid = FileAnalysis.Queue_LoadSecurityData(svc.Transaction, guididentifier, identifier, xmlDoc);
                    svc.CommitTran();
                    return queueditemid;
                }
                else
                {
                    int analysis_id = FileAnalysis.LoadSecurityData(svc.Transaction, guididentifier, identifier, xmlDoc);
                    svc.CommitTran();
                    return analysis_id;
                }
            }
        }
        #endregion
    }
}
