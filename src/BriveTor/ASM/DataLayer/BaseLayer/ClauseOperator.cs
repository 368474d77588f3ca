using System;

namespace BriveTor.ASM.DataLayer.BaseLayer
{
    /// <summary>
    /// Class that provides AND, OR, NAND methods
    /// </summary>
    /// <example>Usage of AND clause
    /// 
    /// Clause c1 = new Clause();
    /// .
    /// .
    /// Clause c2 = new Clause();
    /// .
    /// .
    /// Clause c3 = ClauseOperator.AND(c1, c2);
    /// </example>
    public class ClauseOperator
    {
        /// <summary>
        /// AND Method -- Allows you to provide more than two Clause objects
        /// </summary>
        /// <example>
        /// Clause a, b, c, d, e;
        /// Clause result = ClauseOperator.AND(a, b, c, d, e);
        /// </example>
        /// <param name="clauses"></param>
        /// <returns></returns>
        public static Clause AND( params Clause[] clauses )
        {
            // Because at least two clauses are required, the loop runs at least once and the
            // last-index read below is valid.
            if( clauses.Length < 2 )
                throw new ArgumentException( "You need to provide at least two arguments." );

            Clause result = new Clause();
            // Each Data write here passes the setter's check because the caller is ClauseOperator.
            result.Data = "(";

            int cnt;
            // Every clause except the last gets a trailing " AND ". The last is appended after the
            // loop so no operator dangles, e.g. AND(a, b, c) gives "(a AND b AND c)".
            for( cnt = 0; cnt < clauses.Length - 1; cnt++ )
            {
                result.Data = result.Data + clauses[ cnt ].Data + " AND ";
            }

            result.Data += clauses[ clauses.Length - 1 ].Data;
            result.Data += ")";

            return result;

        }

        /// <summary>
        /// OR Method -- Allows you to provide more than two Clause objects.
        /// </summary>
        /// <example>
        /// Clause a, b, c, d, e;
        /// Clause result = ClauseOperator.OR(a, b, c, d, e);
        /// </example>
        /// <param name="clauses"></param>
        /// <returns></returns>
        public static Clause OR( params Clause[] clauses )
        {
            if( clauses.Length < 2 )
                throw new ArgumentException( "You need to provide at least two arguments." );

            Clause result = new Clause();
            result.Data = "(";

            int cnt;
            // Same pattern as AND, e.g. OR(a, b) gives "(a OR b)".
            for( cnt = 0; cnt < clauses.Length - 1; cnt++ )
            {
                result.Data = result.Data + clauses[ cnt ].Data + " OR ";
            }

            result.Data += clauses[ clauses.Length - 1 ].Data;
            result.Data += ")";

            return result;
        }

        /// <summary>
        /// NOR Method -- Allows you to provide more than two Clause objects.
        /// </summary>
        /// <example>
        /// Clause a, b, c, d, e;
        /// Clause result = ClauseOperator.NOR(a, b, c, d, e);
        /// </example>
        /// <param name="clauses"></param>
        /// <returns></returns>
        public static Clause NOR( params Clause[] clauses )
        {
            if( clauses.Length < 2 )
                throw new ArgumentException( "You need to provide at least two arguments." );

            Clause result = new Clause();
            // The opening "Not( " is closed by the single ")" appended at the end, e.g. NOR(a, b)
            // gives "Not( a OR b)".
            result.Data = "Not( ";

            int cnt;
            for( cnt = 0; cnt < clauses.Length - 1; cnt++ )
            {
                result.Data = result.Data + clauses[ cnt ].Data + " OR ";
            }

            result.Data += clauses[ clauses.Length - 1 ].Data;
            result.Data += ")";

            return result;
        }

        /// <summary>
        /// NAND Method -- Allows you to provide more than two Clause objects
        /// </summary>
        /// <example>
        /// Clause a, b, c, d, e;
        /// Clause result = ClauseOperator.NAND(a, b, c, d, e);
        /// </example>
        /// <param name="clauses"></param>
        /// <returns></returns>
        public static Clause NAND( params Clause[] clauses )
        {
            if( clauses.Length < 2 )
                throw new ArgumentException( "You need to provide at least two arguments." );

            Clause result = new Clause();
            // NAND(a, b) gives "Not( a AND b)".
            result.Data = "Not( ";

            int cnt;
            for( cnt = 0; cnt < clauses.Length - 1; cnt++ )
            {
                result.Data = result.Data + clauses[ cnt ].Data + " AND ";
            }
            result.Data += clauses[ clauses.Length - 1 ].Data;
            result.Data += ")";

            return result;
        }

        /// <summary>
        /// LB and RB return a new single-bracket clause on every read, for grouping with +. The
        /// caller keeps the brackets balanced, e.g. LB + a + RB gives "(a)".
        /// </summary>
        public static Clause LB
        {
            get
            {
                Clause result = new Clause();
                result.Data = "(";

                return result;
            }
        }

        public static Clause RB
        {
            get
            {
                Clause result = new Clause();
                result.Data = ")";

                return result;
            }
        }
    }
}
