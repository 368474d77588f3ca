/*
 * Decides whether a condition written with AND, OR and NOT keywords holds for a set of property
 * values, by rewriting it as a JScript expression and running it on a shared engine.
 * assert_condition checks each property and turns it into a var declaration, then builds a
 * ParseTree from the condition. ParseTree.Refactor marks parts that name no known property and
 * replaces them with 1 where a sibling is decidable, and ToString renders the tree with &&, ||, !,
 * == and !=. An undecidable condition, or any exception on the way, gives true instead of an
 * evaluated result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.JScript;
using Microsoft.JScript.Vsa;
using BriveTor.ASM.Common.Exceptions;



namespace BriveTor.ASM.Common
{
    public class MsiConditionEvaluator
    {
        /// <summary>
        /// Static, so one engine is shared by every call; it is restarted only in the catch block
        /// of assert_condition.
        /// </summary>
        private static VsaEngine myEngine = VsaEngine.CreateEngine();

        // the only literals a property value or condition may take into the script
        private const string number = @"\d+(?:\.\d+)?";
        /// <summary>
        /// A double-quoted string with no raw quote, CR or LF inside; a backslash may escape any
        /// one following character.
        /// </summary>
        private const string text = @"""(?:[^""\\\r\n]|\\.)*""";

        /// <summary>
        /// Returns the evaluated result only for a condition that names at least one property and
        /// parses cleanly; otherwise it returns true.
        /// </summary>
        public static bool assert_condition(string condition, Dictionary<string, string> property_values)
        {
            bool match;
            string var_declarations;
            string[] keys;
            ParseTree condition_parsed;

            try
            {
                var_declarations = "";
                foreach (KeyValuePair<string, string> kvp in property_values)
                {
                    // Keys must be plain identifiers and values an optionally negative number or a
                    // quoted string, so a value of 5 or "abc" (quotes included) passes and a bare
                    // word does not; the throw lands in the catch below and yields true.
                    if (!Regex.IsMatch(kvp.Key, "^[A-Za-z_][A-Za-z_0-9]*$") || !Regex.IsMatch(kvp.Value, "^(?:-?" + number + "|" + text + ")$"))
                        throw new ASMException(string.Format("Property {0} is not a name with a number or string value", kvp.Key));
                    // A property A with value 5 adds the line var A = 5; so the property names
                    // resolve when the script runs.
                    var_declarations += "var " + kvp.Key + " = " + kvp.Value + ";\r\n";
                }

                // The key array feeds both Refactor and the whitelist pattern below, so both see
                // the same property names.
                keys = new string[property_values.Keys.Count];
                property_values.Keys.CopyTo(keys, 0);

                // Mismatched brackets, an empty group or a missing AND/OR between operands throw
                // here and end in the catch block.
                condition_parsed = new ParseTree(condition);
 
                // Must run before ToString, because it rewrites undecidable operands to 1 and sets
                // the root's Determinable flag.
                ParseTree.Refactor(condition_parsed, keys);

                condition = condition_parsed.ToString();

                // The root is undecidable only when no operand on either side of any AND/OR names
                // a property; such a condition counts as a match without evaluation.
                if (!condition_parsed.Determinable)
                {
                    match = true;
                }
                else
                {
                    // the condition may only hold the property names, numbers, strings and operators
                    if (!Regex.IsMatch(condition, @"^(?>\s+|" + number + "|" + text + @"|[-+*%<>=!&|~^()]|\b(?:" + string.Join("|", keys) + @")\b)*$"))
                        throw new ASMException(string.Format("Condition {0} holds more than property names, numbers, strings and operators", condition));
                    // With A = 5 and condition A = 5, the script becomes the declaration line
                    // followed by ( A == 5 ) ? 1 : 0, which yields 1 and so a match.
                    condition = var_declarations + "(" + condition + ") ? 1 : 0";
                    int result = (int)Eval.JScriptEvaluate(condition, myEngine);
                    match = (result == 1);
                }
            }
            catch (Exception)
            {
                myEngine.Restart(); // try to avoid exception if greater than 64 evaluations.
                match = true;  // assume false positive match
            }

            return match;
        }

        /// <summary>
        /// NONE marks a leaf whose text is kept in operand; the other values mark inner nodes.
        /// </summary>
        private enum Operation
        {
            AND, OR, NOT, NONE
        }

        /// <summary>
        /// Binary tree: a leaf holds one comparison's text, a NOT node uses only Right, and AND and
        /// OR nodes use Left and Right.
        /// </summary>
        private class ParseTree
        {
            string operand;
            ParseTree Left;
            ParseTree Right;
            Operation op = Operation.NONE;
            /// <summary>
            /// Starts as true and is changed only by Refactor.
            /// </summary>
            internal bool Determinable = true;

            static char[] whitespace = { '\f', '\n', '\r', '\t', '\v' };

            /// <summary>
            /// The spaces keep the rendered operator apart from its operands; NONE renders as an
            /// empty string.
            /// </summary>
            static string OpToStr(Operation oper)
            {
                string op = string.Empty; ;
                switch (oper)
                {
                    case Operation.AND:
                        op = " && ";
                        break;
                    case Operation.OR:
                        op = " || ";
                        break;
                    case Operation.NOT:
                        op = " ! ";
                        break;
                    default:
                        break;
                }
                return op;
            }

            private bool IsOp
            {
                get
                {
                    if (op == Operation.NONE)
                        return false;

                    return true ;
                }
            }

            /// <summary>
            /// Strips brackets only when the first '(' closes at the last character, repeating for
            /// nesting, so ((a AND b)) becomes a AND b while (a) AND (b) stays as it is. It also
            /// leaves the inner text in operand, which the constructor later replaces. An empty
            /// string throws IndexOutOfRangeException here.
            /// </summary>
            internal string StripEnclosingBrackets(string exprTrim)
            {
                if (exprTrim[0] == '(')
                {
                    int backNToOrigString;
                    operand = GetStringInBrackets(exprTrim, out backNToOrigString);
                    if (backNToOrigString == exprTrim.Length)
                    {
                        exprTrim = exprTrim.Substring(1, exprTrim.Length - 2);
                        exprTrim = exprTrim.Trim();
                        exprTrim = StripEnclosingBrackets(exprTrim);
                    }
                }
                return exprTrim;
            }

            internal ParseTree(Operation op, ParseTree lhs, ParseTree rhs)
            {
                this.op = op;
                this.Right = rhs;
                this.Left = lhs;
            }

            /// <summary>
            /// Parses left to right: take the first operand, then parse everything after the
            /// following AND or OR as Right. So a AND b OR c becomes AND(a, OR(b, c)), all
            /// operators nesting to the right at one level.
            /// </summary>
            internal ParseTree(string expression)
            {
                int backNToOrigString = 0;
                string exprTrim = expression.Trim();
                exprTrim = StripEnclosingBrackets(exprTrim);

                bool hasNot = false;
                bool noOperands = false;
                // NOT counts as a keyword only when followed by whitespace or '('.
                if (Regex.IsMatch(exprTrim, @"^NOT(\s|\()", RegexOptions.IgnoreCase))
                {
                    hasNot = true;
                    exprTrim = exprTrim.Substring("NOT".Length);
                    exprTrim = exprTrim.Trim();
                    int preLen = exprTrim.Length;
                    string strip = StripEnclosingBrackets(exprTrim);
                    // A shorter result means the whole text after NOT is one bracketed group, as
                    // in NOT (a AND b), so NOT covers all of it and no AND/OR follows.
                    if (preLen > strip.Length)
                    {
                        noOperands = true;
                    }
                }

                if (exprTrim[0] == '(')
                {
                    // The bracketed group is parsed as Left, and backNToOrigString points just
                    // past its closing bracket.
                    operand = GetStringInBrackets(exprTrim, out backNToOrigString);
                    Left = new ParseTree(operand);
                    operand = null;
                }
                else
                {
                    // The lazy match takes the shortest text ending in whitespace before AND or OR
                    // followed by whitespace or '(', so a AND b OR c yields a as the first
                    // operand.
                    Regex regex = new Regex(@"^(?<expr>.+?\s+)(AND|OR)(\s+|\()", RegexOptions.IgnoreCase);
                    if (regex.IsMatch(exprTrim))
                    {
                        operand = regex.Match(exprTrim).Result("${expr}");
                        backNToOrigString = operand.Length;
                        Left = new ParseTree(operand);
                        operand = null;
                    }
                    else
                    {
                        // With no AND or OR the whole text is one leaf and nothing follows it.
                        operand = exprTrim;
                        noOperands = true;
                    }
                }

                if (hasNot)
                {
                    if (Left != null)
                    {
                        // NOT over the whole rest turns this node itself into NOT with the group
                        // as Right.
                        if (noOperands)
                        {
                            this.op = Operation.NOT;
                            this.Right = Left;
                            this.Left = null;
                        }
                        else
                        {
                            // Otherwise NOT binds only the first operand, so NOT (a) AND b becomes
                            // AND(NOT a, b).
                            ParseTree holder = new ParseTree(Operation.NOT, null, null);
                            holder.Right = Left;
                            Left = holder;
                        }
                    }
                    else if (operand != null)
                    {
                        // A lone leaf after NOT, as in NOT a, becomes NOT with that leaf as Right.
                        ParseTree holder = new ParseTree(Operation.NONE, null, null);
                        holder.operand = operand;
                        operand = null;
                        Right = holder;
                        op = Operation.NOT;
                    }
                    else
                    {
                        string err = string.Format("Internal error parsing {0}",expression);
                        throw new ASMException(err);
                    }
                }

                // The node is complete when it is a leaf or a NOT over the whole rest.
                if (noOperands)
                    return;

                // The text after the first operand must begin with AND or OR, matched without
                // regard to case; (a) b throws below.
                string restOfString = exprTrim.Substring(backNToOrigString);
                restOfString = restOfString.Trim();
                string opString = null;

                if (restOfString.StartsWith("AND",true,null))
                {
                    op = Operation.AND;
                    opString = restOfString.Substring("AND".Length);
                }
                else if (restOfString.StartsWith("OR", true, null))
                {
                    op = Operation.OR;
                    opString = restOfString.Substring("OR".Length);
                }

                if (opString == null)
                {
                    string err = string.Format("Error parsing string, missing an operand at start of {0}", exprTrim);
                    throw new ASMException(err);
                }

                opString = opString.Trim();
                Right = new ParseTree(opString);
            }

            /// <summary>
            /// Counts bracket depth from the leading '(' to find its match, returning the inner
            /// text and the index just past the match; for (a)(b) it returns a with endInOrigString
            /// 3.
            /// </summary>
            private static string GetStringInBrackets(string exprTrim, out int endInOrigString)
            {
                string expression = exprTrim;
                endInOrigString = exprTrim.Length;
                if (exprTrim[0] != '(')
                {
                    string err = string.Format("Parsing error, string should have leading round bracket: {0}", exprTrim);
                    throw new ASMException(err);
                }

                int roundBackN = -1;
                int openRoundBrackets = 1;

                for (int n = 1; n < exprTrim.Length; n++)
                {
                    if(exprTrim[n].Equals(')'))
                    {
                        openRoundBrackets--;
                    }
                    else if (exprTrim[n].Equals('('))
                    {
                        openRoundBrackets++;
                    }
                    if (openRoundBrackets == 0)
                    {
                        roundBackN = n;
                        break;
                    }
                }

                if (roundBackN == -1)
                {
                    // Reached when the brackets never balance, as in (a AND b.
                    string err = string.Format("Parsing error, parentheis mismatch on expression {0}",exprTrim);
                    throw new ASMException(err);
                }

                endInOrigString = roundBackN + 1;
                expression = exprTrim.Substring(1, roundBackN - 1);

                return expression;
            }

            public override string ToString()
            {
                StringBuilder result = new StringBuilder(1024);
                this.ToString(result);
                return result.ToString();
            }

            /// <summary>
            /// Works bottom-up: leaves are judged first, then each inner node from its children.
            /// </summary>
            public static void Refactor(ParseTree node, string[] keys)
            {
                if (node.op == Operation.NONE)
                {
                    foreach (string key in keys)
                    {
                        // The key must stand as a whole word not followed by a dot, so for key A
                        // the text A = 1 matches while AB = 1 and A.B = 1 do not.
                        Regex rx = new Regex( @"(?:^|[^a-zA-Z_0-9])" + Regex.Escape(key) + @"(?:$|[^a-zA-Z_0-9\.])" );
                        if( rx.Match(node.operand).Success )
                        {
                            node.Determinable = true;
                            return;
                        }
                    }
                    node.Determinable = false;
                    return;
                }

                // Left is null on NOT nodes, so only Right is visited for them.
                if (node.Left != null)
                    Refactor(node.Left, keys);
                Refactor(node.Right, keys);

                switch (node.op)
                {
                    // A NOT node is decidable exactly when its operand is.
                    case Operation.NOT:
                        if (!node.Right.Determinable)
                            node.Determinable = false;
                        else
                            node.Determinable = true;
                        break;
                    // With only key A known, X = 1 AND A = 2 turns its left side into the leaf 1
                    // and renders as ( 1 ) && ( A == 2 ), so only the known side decides.
                    case Operation.AND:
                        if (!node.Left.Determinable && !node.Right.Determinable)
                            node.Determinable = false;
                        else 
                        {
                            node.Determinable = true;
                            if( !node.Left.Determinable )
                            {
                                node.Left.op = Operation.NONE;
                                node.Left.operand = " 1 ";
                            }
                            if( !node.Right.Determinable )
                            {
                                node.Right.op = Operation.NONE;
                                node.Right.operand = " 1 ";
                            }
                        }
                        break;
                    // The same rewrite under OR puts 1 on one side, which makes the whole OR true
                    // once evaluated.
                    case Operation.OR:
                        if (!node.Left.Determinable && !node.Right.Determinable)
                            node.Determinable = false;
                        else
                        {
                            node.Determinable = true;
                            if( !node.Left.Determinable )
                            {
                                // Setting op to NONE makes ToString print this node's operand and
                                // ignore its children.
                                node.Left.op = Operation.NONE;
                                node.Left.operand = " 1 ";
                            }
                            if( !node.Right.Determinable )
                            {
                                node.Right.op = Operation.NONE;
                                node.Right.operand = " 1 ";
                            }
                        }
                        break;
                    default :
                        break;
                }
            }

            /// <summary>
            /// Leaves are rewritten for JScript, and each operand of an operator is wrapped in
            /// brackets, so NOT a renders as ! ( a ).
            /// </summary>
            public StringBuilder ToString(StringBuilder prev)
            {
                if (!IsOp)
                {
                    string exp = operand;
                    Regex r = new Regex("<>");
                    exp = r.Replace(exp, "!=");

                    // A lone = becomes ==, so A = 1 renders as A == 1, while A <> 1 (already A !=
                    // 1) and A >= 1 keep their operators.
                    if (Regex.IsMatch(exp, ".*(\\={1}).*") && (!Regex.IsMatch(exp, ".*([\\!><]{1})([=]{1}).*")))
                    {
                        exp = Regex.Replace(exp, "\\=", "==");
                    }

                    prev.Append(exp);
                }
                else
                {
                    if (Left != null)
                    {
                        prev.Append(" ( ");
                        this.Left.ToString(prev);
                        prev.Append(" ) ");
                    }
                    prev.Append(OpToStr(this.op));
                    prev.Append(" ( ");
                    this.Right.ToString(prev);
                    prev.Append(" ) ");
                }

                return prev;
            }
        }
    }
}
