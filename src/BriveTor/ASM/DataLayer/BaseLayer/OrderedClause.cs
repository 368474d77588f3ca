// OrderedClause can have ASC DESC functionality..
using System;
using System.Diagnostics;

namespace BriveTor.ASM.DataLayer.BaseLayer
{
    /// <summary>
    /// A Clause that also carries a sort expression, which + combines separately from the filter
    /// text.
    /// </summary>
    public class OrderedClause : Clause
    {
        public OrderedClause()
        {
        }

        public OrderedClause( Clause clause )
        {
            // Copies only the text. SortExpression stays null until it is set.
            Data = clause.Data;
        }

        private string _sortExpression;
        public string SortExpression
        {
            get { return _sortExpression; }
            set
            {
                // check for the caller. Allow only ClauseBuilder, ClauseOperator and OrderedClause calls
                StackTrace st = new StackTrace();
                // Same caller check as Clause.Data, but Clause is not on the list, so only
                // ClauseBuilder, ClauseOperator and OrderedClause can set it.
                StackFrame sf = st.GetFrame(1);
                Type caller = sf.GetMethod().DeclaringType;
                if( caller.Name == typeof( ClauseBuilder ).Name ||
                    caller.Name == typeof( ClauseOperator ).Name ||
                    caller.Name == typeof( OrderedClause ).Name )
                    _sortExpression = value;
                else
                    throw new ArgumentException( "You cannot directly set values in this class " +
                                                 "use Comparitor, Clause or ClauseOperator" );

            }
        }

        /// <summary>
        /// Operator overloading to use + operator with OrderedClause 
        /// objects
        /// </summary>
        /// <param name="lhs">Left Hand Side -- Clause</param>
        /// <param name="rhs">Right Hand Side -- Clause</param>
        /// <returns>Clause object</returns>
        public static OrderedClause operator +( OrderedClause lhs, OrderedClause rhs )
        {
            OrderedClause c = new OrderedClause();
            c.Data = lhs.Data + rhs.Data;
            // Joins sort expressions with ", ", so "x ASC" and "y DESC" give "x ASC, y DESC". A
            // null side becomes empty, giving ", y DESC".
            c.SortExpression = lhs.SortExpression + ", " + rhs.SortExpression;
            return c;
        }

    }
}
