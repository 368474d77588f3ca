using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace BriveTor.ASM.DataLayer.BaseLayer
{
    /// <summary>
    /// ClauseBuilder function to construct clauses which are fed into the db query layer.
    /// </summary>
    public class ClauseBuilder
    {
        /// <summary>
        /// The type whose public SqlField members are the only names accepted as fields.
        /// </summary>
        private Type _entityType;

        /// <summary>
        /// This Constructor can be used to create a ClauseBuilder for an entity derived from
        /// EntityBase
        /// </summary>
        /// <param name="mybase"></param>
        public ClauseBuilder( EntityBase mybase )
        {
            _entityType = mybase.GetType();
        }

        // private constructor to enable the static calls.
        private ClauseBuilder( Type type )
        {
            // Only EntityBase types, so the static clauses are checked against entity fields.
            if( typeof( EntityBase ).IsAssignableFrom( type ) )
            {
                _entityType = type;
            }
            else
            {
                throw new ArgumentException( "Type should be derived from EntityBase" );
            }
        }

        private ClauseBuilder()
        { }

        /// <summary>
        /// Experimental Method. This will allow the developer to use Lambda Clauses to feed data into the 
        /// database layer.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static Clause MakeClause<T>( Expression<Predicate<T>> filter ) where T : EntityBase
        {
            // Only the body is parsed; members are matched by name alone, whatever the parameter
            // is.
            return Parse( filter.Body );
        }

        /// <summary>
        /// First iteration of Clause parse function. Will parse the lambda Expression.
        /// This method is not the most robust.
        /// </summary>
        /// <param name="expression"></param>
        /// <returns>Clause Object based on the Express.</returns>
        private static Clause Parse( Expression expression )
        {
            if( expression is BinaryExpression )
            {
                BinaryExpression ex = ( BinaryExpression )expression;

                // A comparison leaf: the left side must be a member (the cast throws for a
                // constant or a call there), and the right side a constant or a member.
                if( !( ex.Left is BinaryExpression ) )
                {
                    // Construct a simple clause
                    // ex.Left will be a memberexpression ...
                    MemberInfo member = ( ( MemberExpression )ex.Left ).Member;
                    string oper = TypeToOperation( ex.NodeType );

                    // Right will be one of the following ...
                    //      1. ConstantExpession  --> DB Constant
                    //      2. MemberExpression   --> Another Runtime field
                    if( ex.Right is ConstantExpression )
                    {
                        ConstantExpression cex = ( ConstantExpression )ex.Right;
                        // Null compared with != gives IS NOT NULL; with any other operator it
                        // gives IS NULL.
                        if( cex.Value == null )
                            return MakeClause( member, oper == "!=" ? "is not" : "is", "NULL" );
                        // int constants take the unquoted form, e.g. x.Id == 5 gives [Id]=5; every
                        // other constant is quoted as N'...'.
                        if( cex.Type == typeof( int ) )
                            return MakeClause( member, oper, int.Parse(cex.Value.ToString()) );
                        else
                            return MakeClause( member, oper, cex.Value.ToString() );
                    }
                    else if( ex.Right is MemberExpression )
                    {
                        MemberExpression me = ( MemberExpression )ex.Right;
                        if( me.Member.GetType() == typeof( Int32 ) || me.Member.GetType() == typeof( Int32? ) )
                        {
                            LambdaExpression lambda = Expression.Lambda( me );
                            Delegate result = lambda.Compile();

                            // Get the value evaluted the expression.
                            return MakeClause( member, oper, int.Parse( result.DynamicInvoke().ToString() ) );
                        }
                        else
                        {
                            // A member on the right, such as a captured local, is evaluated now,
                            // so the clause keeps the value it had when built, not any later one.
                            LambdaExpression lambda = Expression.Lambda( me );
                            Delegate result = lambda.Compile();

                            // Get the value evaluted the expression.
                            object value = result.DynamicInvoke();
                            if( value == null )
                                return MakeClause( member, oper == "!=" ? "is not" : "is", "NULL" );
                            return MakeClause( member, oper, value.ToString() );
                        }
                    }
                    else
                        throw new InvalidExpressionException( "Not supportable expression" );

                }
                else
                {
                    // A node whose left side is itself binary is taken as a logical combination,
                    // and both sides are parsed recursively.
                    switch( ex.NodeType )
                    {
                        case ExpressionType.And:
                        case ExpressionType.AndAlso:
                            return ClauseOperator.AND( Parse( ex.Left ), Parse( ex.Right ) );

                        case ExpressionType.Or:
                        case ExpressionType.OrElse:
                            return ClauseOperator.OR( Parse( ex.Left ), Parse( ex.Right ) );
                        default:
                            throw new InvalidExpressionException( "Not supportable expression" );
                    }

                }
            }
            else
                throw new InvalidExpressionException( "Not supportable expression" );
        }

        /// <summary>
        /// Any node other than these throws InvalidOperationException, not
        /// InvalidExpressionException.
        /// </summary>
        private static string TypeToOperation( ExpressionType type )
        {
            switch( type )
            {
                case ExpressionType.Equal:
                    return "=";
                case ExpressionType.NotEqual:
                    return "!=";
                case ExpressionType.GreaterThanOrEqual:
                    return ">=";
                case ExpressionType.GreaterThan:
                    return ">";

                case ExpressionType.LessThanOrEqual:
                    return "<=";
                case ExpressionType.LessThan:
                    return "<";

                case ExpressionType.AndAlso:
                    return "AND";

                default:
                    throw new InvalidOperationException( "Unsupported type of operation" );
            }
        }


        /// <summary>
        /// Function used to a form a clause object. Will check for valid fields and operators. 
        /// </summary>
        /// <example>Usage
        /// Make Clause("Field Name", oper, "Value");
        /// Value is always a string, Not casting is required to pass ints etc
        /// </example>
        /// <param name="lhs">Name of a field in the derived entity class.</param>
        /// <param name="oper">=, NOT EQUAL, GREATER THAN, LESS THAN, GREATER OR EQUAL TO, 
        /// LESS OR EQUAL TO, LIKE</param>
        /// <param name="rhs">Val.</param>
        /// <returns>Clause object</returns>
        public Clause MakeClause( string lhs, string oper, string rhs )
        {
            // Operators are compared in lower case, so "LIKE" and "like" are the same.
            oper = oper.ToLower();

            // Not a valid field.
            if( !this.ValidClassField( lhs ) )
                throw new ArgumentException( "Not a field in the derived class." );

            // Not a valid operator
            if( !ValidOperator( oper ) )
                throw new ArgumentException( "Not a valid SQL operator." );

            rhs.Replace( "'", "''" );

            // FixField runs before the brackets are added, since it only matches the bare name.
            FixField( ref lhs );
            EscapeIdentifier( ref lhs );
            FixField( ref rhs );
            // LIKE values also have wildcard and bracket characters escaped; every other value
            // only has its quotes doubled, e.g. O'Brien becomes O''Brien.
            if( oper == "like" )
                EscapeString( ref rhs );
            else
                rhs = rhs.Replace( "'", "''" );

            // syntax used to check for null values.
            // Valid syntax: Dollar >= NULL  --> Invalid
            //               Dollar IS NULL  --> Valid
            //               Dollar IS NOT NULL  --> Valid
            return BuildClause(lhs, oper, rhs);
        }

        static Clause BuildClause(string lhs, string oper, string rhs)
        {
            Clause clause = new Clause();

            // IS and IS NOT ignore rhs and write no value.
            if( oper == "is" )
                clause.Data = lhs + " IS NULL ";
            else if( oper == "is not" )
                clause.Data = lhs + " IS NOT NULL ";
            else if( oper == "in" )
            {
                // IN values go in unquoted, so only a parenthesised list of numbers is accepted.
                if( !ValidInList( rhs ) )
                    throw new ArgumentException( "Not a valid value list." );
                clause.Data = lhs + " " + oper + " " + rhs;
            }
            else
                // cast right hand side as unicode
                clause.Data = lhs + oper + " N'" + rhs + "'";

            return clause;
        }

        private static Clause MakeClause( MemberInfo member, string oper, string rhs )
        {
            oper = oper.ToLower();

            // Not a valid operator
            if( !ValidOperator( oper ) )
                throw new ArgumentException( "Not a valid SQL operator." );

            string lhs = member.Name;
            FixField( ref lhs );
            EscapeIdentifier( ref lhs );
            FixField( ref rhs );
            if( oper == "like" )
                EscapeString( ref rhs );
            else
                rhs = rhs.Replace( "'", "''" );

            return BuildClause( lhs, oper, rhs );
        }

        /// <summary>
        /// An overload of Make Clause used to form a clause object for numeric values. 
        /// </summary>
        /// <seealso cref="MakeClause(string lhs,string oper, string rhs)"/>
        /// <param name="lhs">Name of a field in the derived entity class.</param>
        /// <param name="oper">=, NOT EQUAL, GREATER THAN, LESS THAN, GREATER OR EQUAL TO, LESS OR EQUAL TO, LIKE</param> 
        /// <param name="rhs">Value</param>
        /// <returns>Clause Object</returns>
        public Clause MakeClause( string lhs, string oper, int rhs )
        {
            oper = oper.ToLower();

            // Not a valid field.
            if( !this.ValidClassField( lhs ) )
                throw new ArgumentException( "Not a field in the derived class." );

            // Not a valid operator
            if( !ValidOperator( oper ) )
                throw new ArgumentException( "Not a valid SQL operator." );

            FixField( ref lhs );
            EscapeIdentifier( ref lhs );

            Clause clause = new Clause();
            // The number goes in unquoted, e.g. [Count]>5.
            clause.Data = lhs + oper + System.Convert.ToString( rhs );

            return clause;
        }

        private static Clause MakeClause( MemberInfo member, string oper, int rhs )
        {
            oper = oper.ToLower();

            // Only members marked SqlField may be used as columns.
            if( member.GetCustomAttributes( typeof( SqlFieldAttribute ), false ).Length == 0 )
                throw new ArgumentException( "Not a field in the derived class." );

            string lhs = member.Name;
            FixField( ref lhs );
            EscapeIdentifier( ref lhs );

            Clause clause = new Clause();
            clause.Data = lhs + oper + System.Convert.ToString( rhs );

            return clause;
        }

        /// <summary>
        /// This methods combines two sub clauses into one. 
        /// </summary>
        /// <example>
        /// <code>
        /// Clause first = builder.MakeClause( "Field", "=", 1 );
        /// Clause second = builder.MakeClause( "Field", "=", 2 );
        /// 
        /// Clause result = builder.MakeClause( first, "and not", second, true );
        /// 
        /// </code>
        /// </example>
        /// <param name="lhs">Clause One</param>
        /// <param name="logicalOperator">AND, OR, AND NOT, OR NOT</param>
        /// <param name="rhs">Clause Two</param>
        /// <param name="group"></param>
        /// <returns>Returns a Clause Object</returns>
        public Clause MakeClause( Clause lhs, string logicalOperator, Clause rhs, bool group )
        {
            logicalOperator = logicalOperator.ToLower();

            if( !ValidLogicalOperator( logicalOperator ) )
                throw new ArgumentException( "Not a valid logical operator.");

            Clause clause = new Clause();
            // E.g. with group true this gives "([A]=1 and [B]=2)"; the operator keeps the lower
            // case it was given.
            clause.Data = String.Format("{0}{1} {2} {3}{4}", group?"(":"", lhs.Data, logicalOperator, rhs.Data, group?")":"");

            return clause;
        }

        /// <summary>
        /// An overload to the make clause method which is used for number constants.
        /// </summary>
        /// <seealso cref="MakeClause( String lhs, String oper, String rhs )"/>
        /// <param name="lhs"></param>
        /// <param name="oper"></param>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public Clause MakeClause( int lhs, string oper, string rhs )
        {
            oper = oper.ToLower();

            if( !this.ValidClassField( rhs ) )
                throw new ArgumentException( "Not a field in the derived class." );

            if( !ValidOperator( oper ) )
                throw new ArgumentException( "Not a valid SQL operator." );

            FixField( ref rhs );
            EscapeIdentifier( ref rhs );

            Clause clause = new Clause();
            // Number on the left and field on the right, e.g. 5 > [Count].
            clause.Data = lhs + " " + oper + " " + System.Convert.ToString( rhs );

            return clause;
        }

        public List<Clause> BatchesbyKeyId( EntityBase[] entities, string field, int size )
        {
            // entities must not be empty, because the first key is appended before the loop.
            if( size < 2 )
                throw new ArgumentException( "Param: Size needs to be greater than 1" );
            List<Clause> result = new List<Clause>();
            if( !this.ValidClassField( field ) )
                throw new ArgumentException( "Not a valid field in the entity class." );
            StringBuilder sb = new StringBuilder();
            sb.Append( entities[ 0 ].key_id );
            for( int counter = 1; counter < entities.Length; counter++ )
            {
                // The comma is left out right after a batch is closed, since the builder then
                // starts empty.
                sb.Append( ( sb.Length > 0 ? "," : "" ) + entities[ counter ].key_id );
                if( counter % size == 0 )
                {
                    result.Add( this.MakeClause( field, "in", "(" + sb.ToString() + ")" ) );
                    sb = new StringBuilder();
                }
            }
            // Last clause...
            if( sb.Length > 0 )
                result.Add( this.MakeClause( field, "in", "(" + sb.ToString() + ")" ) );
            return result;
        }
        #region Private Methods

        /// <summary>
        /// Verifies if the operator provided is valid
        /// </summary>
        /// <param name="oper">one of =,>,!=,< etc.,</param>
        /// <returns>true if the operator is valid else false</returns>
        private static bool ValidOperator( string oper )
        {
            oper = oper.ToLower();
            oper = oper + ",";
            string operstr = "=,!=,>,<,<=,>=,like,in,is,is not,&,|,^,~,";

            // Valid Operator
            if( operstr.IndexOf( oper ) != -1 )
                return true;
            else
                return false;
        }

        /// <summary>
        /// Verifies if the logical operator provided is valid
        /// </summary>
        /// <param name="oper">one of and, or, and not, or not</param>
        /// <returns>true if the operator is valid else false</returns>
        private bool ValidLogicalOperator( string oper )
        {
            oper = oper.ToLower();
            oper = oper + ",";
            string operstr = "and,and not,or,or not,";

            if( operstr.IndexOf( oper ) != -1 )
                return true;
            else
                return false;
        }

        /// <summary>
        /// Whole-value match: an optional sign, digits and an optional decimal part, e.g. -3 or
        /// 2.5; no exponents or inner spaces.
        /// </summary>
        private static readonly Regex NumericItem = new Regex( @"^[+-]?[0-9]+(\.[0-9]+)?$" );

        // Accepts a parenthesized, comma separated list of numeric values.
        private static bool ValidInList( string list )
        {
            string trimmed = list.Trim();
            if( trimmed.Length < 2 || trimmed[ 0 ] != '(' || trimmed[ trimmed.Length - 1 ] != ')' )
                return false;

            foreach( string item in trimmed.Substring( 1, trimmed.Length - 2 ).Split( ',' ) )
            {
                string value = item.Trim();
                // Empty items are let through, so "()" and "(1,,2)" both pass.
                if( value.Length > 0 && !NumericItem.IsMatch( value ) )
                    return false;
            }

            return true;
        }

        private static void EscapeIdentifier( ref string identifier )
        {
            // E.g. Name becomes [Name].
            identifier = String.Format( "[{0}]", identifier );
        }

        private static void EscapeString( ref string value )
        {
            StringBuilder result = new StringBuilder( value.Length );
            for( int index = 0; index < value.Length; index++ )
            {
                // In a LIKE pattern, %, *, [ and ] are wrapped in brackets so that they match
                // themselves, e.g. "50%" becomes "50[%]".
                switch( value[ index ] )
                {
                    case '%':
                    case '*':
                    case '[':
                    case ']':
                        result.Append( "[" ).Append( value[ index ] ).Append( "]" );
                        break;
                    case '\'':
                        result.Append( "''" );
                        break;
                    default:
                        result.Append( value[ index ] );
                        break;
                }
            }

            value = result.ToString();
        }

        //HACK: This function is a hack to make EEvent as Event.
        private static void FixField( ref string field )
        {
            // Case-sensitive: only the exact lowercase "eevent" is renamed.
            field = field.CompareTo( "eevent" ) == 0 ? "event" : field;
        }

        // Checks instance fields...
        private bool ValidClassField( string lhs )
        {
            return ValidClassField( lhs, _entityType );
        }

        private static bool ValidClassField( MemberInfo member )
        {
            return member.GetCustomAttributes( typeof( SqlFieldAttribute ), false ).Length > 0;
        }

        // Checks Properties
        private static bool ValidClassField( string lhs, Type type )
        {
            // Remove Escape character if it already exists.
            if( lhs[ 0 ] == '@' )
                lhs = lhs.Substring( 1 );

            // Only public instance members count, and the name must match exactly, including case.
            // A leading '@' is stripped first, and lhs must not be empty, since its first
            // character is read.
            MemberInfo[] mem = type.GetMembers( BindingFlags.Instance | BindingFlags.Public );

            bool result = false;
            foreach( MemberInfo info in mem )
            {
                if( ( lhs == info.Name ) )
                {
                    if( info.GetCustomAttributes( typeof( SqlFieldAttribute ), false ).Length > 0 )
                        result = true;
                }

                if( result )
                    return true;
            }

            return false;
        }
        #endregion

        public OrderedClause OrderBy( Clause clause, string field, OrderDirection direction )
        {
            if( !this.ValidClassField( field ) )
                throw new ArgumentException( "Not a field in the derived class." );

            OrderedClause result = new OrderedClause();
            result.Data = clause.Data;
            // The sort field is written as given, without brackets. A direction other than
            // Ascending or Descending adds no suffix, e.g. "Name DESC" or just "Name".
            result.SortExpression = String.Format( "{0}{1}"
                , field
                , direction == OrderDirection.Descending ? " DESC" : direction == OrderDirection.Ascending ? " ASC" : "" );

            return result;
        }

        public static OrderedClause OrderBy( Clause clause, MemberExpression field, OrderDirection direction )
        {
            // This checks the SqlField attribute on the member itself rather than looking its name
            // up on an entity type.
            if( !ValidClassField( field.Member ) )
                throw new ArgumentException( "Not a SQL mapped field in the derived class." );

            OrderedClause result = new OrderedClause();
            result.Data = clause.Data;
            result.SortExpression = String.Format( "{0}{1}"
                , field.Member.Name
                , direction == OrderDirection.Descending ? " DESC" : direction == OrderDirection.Ascending ? " ASC" : "" );

            return result;
        }
    }
}
