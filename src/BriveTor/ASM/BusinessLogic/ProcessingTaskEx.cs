/*
 * Turns processing-task rows into ProcessingTask objects and filters control and out-of-range
 * characters from their free-text fields. ReadTasks fetches a DataTable for the given ids inside
 * the caller's transaction and maps each row column by column. On the way it routes the action,
 * action-detail, description and result text through CleanString. Both methods are static and
 * share no state, so either can be called on its own.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BriveTor.ASM.BusinessLogic;
using BriveTor.ASM.BusinessLogic.Objects;

namespace BriveTor.ASM.BusinessLogic
{
    public class ProcessingTaskEx
    {

        /// <summary>
        /// Returns the input with every byte outside the range 32 to 125 replaced by byte 63. The
        /// result has the same length as the encoded byte array.
        /// </summary>
        public static string CleanString(string inputstring)
        {
            try
            {
                byte[] bytestr = ASCIIEncoding.ASCII.GetBytes(inputstring);
                byte[] cleanbytestr = new byte[bytestr.Length];
                // Example: "A\tB" encodes to 65, 9, 66. The 9 falls below 32, so the middle byte
                // becomes 63, while 65 and 66 are kept.
                for (int i = 0; i < bytestr.Length; i++)
                {
                    byte character = bytestr[i];
                    if ((character >= 32) && (character <= 125)) cleanbytestr[i] = character;
                    else cleanbytestr[i] = byte.Parse("63");
                }

                string cleaned = ASCIIEncoding.ASCII.GetString(cleanbytestr);
                return cleaned;
            }
            catch (Exception)
            {
                // Any exception is swallowed and the input comes back unchanged. A null input
                // makes GetBytes throw, so null is returned as null.
                return inputstring;
            }
        }

        /// <summary>
        /// Loads the task rows for the given ids through the transaction's data-layer transaction
        /// and returns one ProcessingTask per row, in the table's row order. A table with no rows
        /// gives an empty list, not null.
        /// </summary>
        public static List<Objects.ProcessingTask> ReadTasks(BriveTor.ASM.Common.BusinessLogic.Transaction tran, List<int> ids)
        {
            System.Data.DataTable tasks = DataLayer.EntityLayer.prod_task.RetrieveTasksEx(
                    tran.DBL_Transaction
                    , ids
                    );

            List<Objects.ProcessingTask> toreturn = new List<Objects.ProcessingTask>();
            foreach (System.Data.DataRow row in tasks.Rows)
            {
                Objects.ProcessingTask entity = new Objects.ProcessingTask();

                // Each column is copied only when it is not DBNull, so a null column leaves the
                // property at whatever default ProcessingTask gives it.
                if (row["name"].GetType() != typeof(System.DBNull))
                    entity.Name = System.Convert.ToString(row["name"]);

                // The action, detail, description and result text go through CleanString, while
                // name and login are copied unfiltered.
                if (row["major_text"].GetType() != typeof(System.DBNull))
                    entity.CurrentAction = CleanString(System.Convert.ToString(row["major_text"]));

                if (row["minor_text"].GetType() != typeof(System.DBNull))
                    entity.CurrentActionDetail = CleanString(System.Convert.ToString(row["minor_text"]));

                if (row["detail"].GetType() != typeof(System.DBNull))
                    entity.Description = CleanString(System.Convert.ToString(row["detail"]));

                if (row["task_id"].GetType() != typeof(System.DBNull))
                    entity.Id = System.Convert.ToInt32(row["task_id"]);

                if (row["progress"].GetType() != typeof(System.DBNull))
                    entity.Progress = System.Convert.ToInt32(row["progress"]);

                if (row["result"].GetType() != typeof(System.DBNull))
                    entity.Result = CleanString(System.Convert.ToString(row["result"]));

                if (row["cancel_requested"].GetType() != typeof(System.DBNull))
                    entity.CancelRequested = System.Convert.ToBoolean(row["cancel_requested"]);

                if (row["start"].GetType() != typeof(System.DBNull))
                    entity.DateStarted = System.Convert.ToDateTime(row["start"]);

                if (row["end"].GetType() != typeof(System.DBNull))
                    entity.DateEnded = System.Convert.ToDateTime(row["end"]);

                if (row["login"].GetType() != typeof(System.DBNull))
                    entity.Login = System.Convert.ToString(row["login"]);

                // The data column is stored as the raw column object, with no conversion.
                if (row["data"].GetType() != typeof(System.DBNull))
                    entity.Data = row["data"];

                // The status text is matched to a StatusEnum member ignoring case. Enum.Parse
                // throws on text that names no member, and nothing here catches it, so one bad row
                // ends the whole read.
                if (row["task_status"].GetType() != typeof(System.DBNull))
                    entity.Status = (Objects.ProcessingTask.StatusEnum)
                        Enum.Parse(typeof(Objects.ProcessingTask.StatusEnum), Convert.ToString(row["task_status"]), true);

                toreturn.Add(entity);
            }
            return toreturn;
        }
    }
}
