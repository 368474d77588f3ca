/*
 * Runs the command held by a Transaction and retries it while SQL Server reports timeouts.
 * ExecuteNonQuery and ExecuteScalar both go through ExecuteReader, which passes a plain
 * Cmd.ExecuteReader step to ExecuteQueryWithRetries. Callers with their own query logic can pass a
 * QueryDelegate and a state array instead. Any other exception passes straight through, and after
 * ten timed-out attempts the last one is wrapped in RetriedTooManyTimes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Threading;

namespace BriveTor.ASM.DataLayer.BaseLayer
{
    public class DbReliableExecutor
    {
        private static Regex mDeadlock = new Regex( "deadlock", RegexOptions.IgnoreCase );
        private static Regex mTimeout = new Regex( "timeout", RegexOptions.IgnoreCase );

        /// <summary>
        /// A query step the retry loop can repeat; the same state array is handed to it on every
        /// attempt.
        /// </summary>
        public delegate DbDataReader QueryDelegate( Transaction aTran, object[] state );

        public static int ExecuteNonQuery( Transaction aTran )
        {
            using( DbDataReader reader = ExecuteReader( aTran ) )
            {
                // The using block disposes the reader, so only its affected-row count leaves this
                // method; a null reader counts as zero rows.
                return ( reader == null ? 0 : reader.RecordsAffected );
            }
        }

        // Returns the first column of the first row as an integer..
        public static object ExecuteScalar( Transaction aTran )
        {
            object result = null;
            using( DbDataReader reader = ExecuteReader( aTran ) )
            {
                // The result stays null when the query returns no rows; otherwise GetInt32 needs
                // the first column to hold an int.
                if( reader.HasRows )
                    if( reader.Read() )
                        result = reader.GetInt32( 0 );
            }

            return result;
        }

        public static DbDataReader ExecuteReader( Transaction aTran )
        {
            return ExecuteQueryWithRetries( SimpleExecuteReader, aTran, null );
        }

        private static DbDataReader SimpleExecuteReader( Transaction aTran, object[] state )
        {
            return aTran.Cmd.ExecuteReader();
        }

        public static DbDataReader ExecuteQueryWithRetries( QueryDelegate qry_fn, Transaction aTran, object[] state )
        {
            Random random = new Random();

            DbDataReader retval = null;
            // This counts remaining attempts, not seconds: ten tries in all.
            int timeout = 10;
            Exception lastException = null;

            while( timeout > 0 )
            {
                try
                {
                    retval = qry_fn( aTran, state );
                    break;
                }
                catch( Exception ex )
                {
                    lastException = ex;

                    // Only a SqlException whose message contains "timeout", in any case, is
                    // retried; every other exception is rethrown with its stack intact.
                    if( ( ex is SqlException ) == false )
                        throw;

                    Match timeoutException = mTimeout.Match( ex.Message );

                    if( timeoutException.Success == false )
                    {
                        // This check was needed to handle situations where the db connection
                        // string is not sufficiently privileged to run the db_compare_version
                        // Stored Procedure.
                        if( aTran.Cmd.CommandText.StartsWith( "SELECT [dbo].[db_compare_version]" ) )
                        {
                            // A failed db_compare_version call is reported as a rights problem,
                            // with the original message appended.
                            throw new Exception( "First call to the database failed, please ensure that "
                                                 + "the database user has sufficient rights. "
                                                 + Environment.NewLine + Environment.NewLine + ex.Message.ToString() );
                        }
                        else
                            throw;
                    }


                    timeout--;
                    ManualResetEvent resetEvent = new ManualResetEvent( false );
                    // The event is never set, so WaitOne simply sleeps 1000 to 3999 ms; the random
                    // part keeps callers that failed together from retrying at the same moment.
                    resetEvent.WaitOne( 1000 + random.Next( 3000 ), false );
                }
            }

            // This is a hack, but this function will throw an exception if all
            // 10 attempts fail
            if( timeout == 0 )
                throw new RetriedTooManyTimes( lastException );

            return retval;
        }

    }
}
