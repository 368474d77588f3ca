using System;
using System.Diagnostics;

namespace BriveTor.ASM.DataLayer.BaseLayer
{
    /// <summary>
    /// Holds a fragment of query text. Data can only be written from inside the clause classes, so
    /// other code builds clauses through ClauseOperator or ClauseBuilder.
    /// </summary>
    public class Clause
    {
        private string clause;

        public string Data
        {
            get { return clause; }
            set
            {
                // check for the caller. Allow only ClauseBuilder, ClauseOperator and clause class calls
                StackTrace st = new StackTrace();
                // Frame 1 is the method that invoked this setter. The name of its declaring type
                // decides whether the write goes through.
                StackFrame sf = st.GetFrame(1);
                Type caller = sf.GetMethod().DeclaringType;
                if( caller.Name == typeof( ClauseBuilder ).Name ||
                    caller.Name == typeof( ClauseOperator ).Name ||
                    caller.Name == typeof( Clause ).Name ||
                    caller.Name == typeof( OrderedClause ).Name )
                    clause = value;
                else
                    throw new ArgumentException( "You cannot directly set values in this class "+
                                                 "use Comparitor, Clause or ClauseOperator" );

            }
        }

        /// <summary>
        /// Operator overloading to use + operator with Clause 
        /// objects
        /// </summary>
        /// <param name="lhs">Left Hand Side -- Clause</param>
        /// <param name="rhs">Right Hand Side -- Clause</param>
        /// <returns>Clause object</returns>
        public static Clause operator +( Clause lhs, Clause rhs )
        {
            Clause c = new Clause();

            // Joins the text with no separator, so "(a" + "b)" gives "(ab)".
            c.Data = lhs.Data + rhs.Data;

            return c;
        }
    }
}
