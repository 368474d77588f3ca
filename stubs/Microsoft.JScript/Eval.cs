// Stand-in for Microsoft.JScript.Eval (Microsoft.JScript.dll, which Debian's Mono lacks): evaluates
// JScript source in the engine's global scope with Jint and returns the value as JScript.NET does
// (a whole number as int, other numbers as double, strings, booleans; null for undefined and null).
using Microsoft.JScript.Vsa;

namespace Microsoft.JScript
{
    public class Eval
    {
        public static object JScriptEvaluate(object source, VsaEngine engine)
        {
            object value = engine.Engine.Evaluate(source.ToString()).ToObject();
            if (value is double)
            {
                double number = (double)value;
                if (number == System.Math.Floor(number) && number >= int.MinValue && number <= int.MaxValue)
                    return (int)number;
            }
            return value;
        }
    }
}
