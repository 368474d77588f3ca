namespace BriveTor.ASM.Common
{
    /// <summary>
    /// An object that copies itself member by member.
    /// </summary>
    public interface IShallowCloneable<T>
    {
        /// <summary>
        /// Returns a new T; callers should not assume that objects its members refer to are copied
        /// too.
        /// </summary>
        T ShallowClone();
    }
}
