/*
 * Holds two mutable values of independent types; the parameterless constructor leaves both at
 * default values.
 */
namespace BriveTor.ASM.Common.Tuples.Generic
{
    public class Pair <T1, T2>
    {
        private T1 _first;
        public T1 first{get{return _first;}set{_first = value;}}

        private T2 _second;
        public T2 second { get { return _second; } set { _second = value; } }

        public Pair() { }

        public Pair(T1 first, T2 second) { _first = first; _second = second; }
    }
}
