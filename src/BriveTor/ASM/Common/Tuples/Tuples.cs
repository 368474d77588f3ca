/*
 * Fixed-size holders for two to five values, built as an inheritance chain in which each class
 * hands the earlier items to its base constructor and adds one read-only slot. Ntuple instead
 * keeps any number of items in an ArrayList and returns them by position with a cast. The Generic
 * namespace repeats the chain with typed slots, every type parameter limited to reference types.
 */
using System;
using System.Collections;

namespace BriveTor.ASM.Common.Tuples
{
    /// <summary>
    /// Both values are set once in the constructor and are exposed only through getters.
    /// </summary>
    public class Pair
    {
        private Object _first;
        private Object _second;

        public Object first { get { return _first; } }
        public Object second { get { return _second; } }

        public Pair(Object first, Object second)
        {
            _first = first;
            _second = second;
        }
    }

    /// <summary>
    /// Adds a third slot; first and second are stored by Pair.
    /// </summary>
    public class Triple : Pair
    {
        private Object _third;

        public Object third { get { return _third; } }

        public Triple(Object first, Object second, Object third)
            : base(first, second)
        {
            _third = third;
        }
    }

    public class Quadruple : Triple
    {
        private Object _fourth;

        public Object fourth { get { return _fourth; } }

        public Quadruple(Object first, Object second, Object third, Object fourth)
            : base(first, second, third)
        {
            _fourth = fourth;
        }
    }

    public class Quintuple : Quadruple
    {
        private Object _fifth;

        public Object fifth { get { return _fifth; } }

        public Quintuple(Object first, Object second, Object third, Object fourth, Object fifth)
            : base(first, second, third, fourth)
        {
            _fifth = fifth;
        }
    }

    public class Ntuple
    {
        /// <summary>
        /// This is the only difference from real tuples.  The items aren't named.  You have to access them by index.
        /// </summary>
        private ArrayList _items = new ArrayList();

        /// <summary>
        /// Stores the given items in order.
        /// </summary>
        public Ntuple(params Object[] items)
        {
            // Keeps argument order, so index 0 is the first argument; calling with no arguments
            // leaves the list empty.
            foreach (Object o in items)
            {
                _items.Add(o);
            }
        }

        /// <summary>
        /// Referentially returns the item at the specified index.  Throws if the index is out of range.
        /// </summary>
        public Type RefItem<Type>(Int32 index) where Type : class
        {
            // A wrong type argument makes the cast throw InvalidCastException, and a null item
            // comes back as null.
            return (Type)_items[index];
        }
    }
}

namespace BriveTor.ASM.Common.Tuples.Generic
{
    /// <summary>
    /// first and second are held by Pair&lt;T1, T2&gt;, which receives them through the base
    /// constructor.
    /// </summary>
    public class Triple<T1, T2, T3> : Pair<T1, T2>
        where T1 : class
        where T2 : class
        where T3 : class
    {
        /// <summary>
        /// default(T3) is null for a reference type, and the constructor then replaces it.
        /// </summary>
        private T3 _third = default(T3);

        public T3 third
        {
            get { return _third; }
        }
        public Triple(T1 first, T2 second, T3 third)
            : base(first, second)
        {
            _third = third;
        }
    }

    public class Quadruple<T1, T2, T3, T4> : Triple<T1, T2, T3>
        where T1 : class
        where T2 : class
        where T3 : class
        where T4 : class
    {
        private T4 _fourth = default(T4);

        public T4 fourth { get { return _fourth; } }

        public Quadruple(T1 first, T2 second, T3 third, T4 fourth)
            : base(first, second, third)
        {
            _fourth = fourth;
        }
    }

    public class Quintuple<T1, T2, T3, T4, T5> : Quadruple<T1, T2, T3, T4>
        where T1 : class
        where T2 : class
        where T3 : class
        where T4 : class
        where T5 : class
    {
        private T5 _fifth = default(T5);
        public T5 fifth { get { return _fifth; } }
        public Quintuple(T1 first, T2 second, T3 third, T4 fourth, T5 fifth)
            : base(first, second, third, fourth)
        {

            _fifth = fifth;
        }
    }
}
