using System;

namespace BriveTor.ASM.Common.ViewModel
{
    /// <summary>
    /// Event data carrying the object the event is about.
    /// </summary>
    public class DataEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Data is stored as given; null is kept.
        /// </summary>
        public DataEventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }
    }

    /// <summary>
    /// Event data carrying two objects.
    /// </summary>
    public class DataEventArgs<T1, T2> : EventArgs
    {
        /// <summary>
        /// The two objects are kept in the order given.
        /// </summary>
        public DataEventArgs(T1 data1, T2 data2)
        {
            Data1 = data1;
            Data2 = data2;
        }

        public T1 Data1 { get; private set; }

        public T2 Data2 { get; private set; }
    }
}
