using System;
using System.Data.SqlClient;
using System.Threading;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// Runs a task that works in a transaction again when SQL Server picks it as a deadlock victim
    /// or its command times out, as DbReliableExecutor does for a single query.
    /// </summary>
    public static class RobustTransactionedTask<T>
    {
        public delegate T Task(object[] parameters);

        private const int Attempts = 10;

        public static T Perform(Task task)
        {
            return Perform(task, null);
        }

        public static T Perform(Task task, object[] parameters)
        {
            Random random = new Random();
            // Makes up to 10 attempts. The tenth failure, or any error other than these two
            // numbers, is rethrown with its original stack. Each wait is 1000 to 3999 ms, so the
            // nine waits add at most about 36 s.
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    // A retry runs the whole task again, so the task must begin its own
                    // transaction and be safe to repeat.
                    return task(parameters);
                }
                catch (SqlException ex)
                {
                    bool retry = ex.Number == 1205 || ex.Number == -2;	// deadlock victim, timeout
                    if (!retry || attempt == Attempts)
                        throw;
                }
                Thread.Sleep(1000 + random.Next(3000));
            }
        }
    }
}
