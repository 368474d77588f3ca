/*
 * Low-level helpers for byte-sized buffers: allocation, copying, pointer distances and offsets, a
 * capacity-growth rule, rotation, and per-element construction through allocator-shaped
 * signatures. A second group bridges managed objects into unmanaged structs. AllocNodeHandle and
 * AllocEntriesHandle pin a FileEntryNode or a SortedList of VREGEntry behind a GCHandle stored in
 * the struct's first pointer slot, and the Get* methods read that slot back. FileEntryNodeWalker
 * and VREGEntriesWalker keep int cursors after that slot, so NextDirectoryNode, NextFileEntry and
 * NextValue resume from where the previous call stopped. A handle must be allocated before any
 * Get* or Next* call and freed once through Free*, DestroyNodeWalker, DestroyVregWalker or their
 * scalar-delete variants.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.AccessControl;
using System.Runtime.CompilerServices;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;

    using std;
    using boost;
    using boost.detail;
    using SFTExtractor;
    internal partial class Module1
    {
        /// <summary>
        /// The allocator argument is not read, so the limit is the full 32-bit range.
        /// </summary>
        internal static unsafe uint MaxAllocatorCount(AllocatorInfo* allocator)
        {
            return uint.MaxValue;
        }

        /// <summary>
        /// Frees a linked tree whose real nodes have a zero byte at offset 13; the first node with
        /// a nonzero flag ends the loop and is not deleted.
        /// </summary>
        internal static unsafe void DestroyTree(PosSource* source, TreeNode* rootNode)
        {
            TreeNode* node = rootNode;
            while (*((sbyte*)node + 13) == 0)
            {
                // Recursion follows only the pointer at offset 8, while the pointer at offset 0 is
                // followed by the loop, so the recursion depth grows only along the offset-8
                // links.
                DestroyTree(source, *(TreeNode**)((byte*)node + 8));
                // The next node is read before rootNode is deleted, because the link lives inside
                // the memory about to be freed.
                node = *(TreeNode**)node;
                delete((void*)rootNode);
                rootNode = node;
            }
        }

        /// <summary>
        /// Zeroes both 4-byte fields, then replaces the first one with the pointer returned by goq.
        /// Only the field at offset 4 keeps the zero.
        /// </summary>
        internal static unsafe TreeHead* InitTreeHead(TreeHead* head, TreeHeadTag* tag)
        {
            *(int*)head = 0;
            *(int*)((byte*)head + 4) = 0;
            *(TreeNode**)head = goq(head);
            return head;
        }

        /// <summary>
        /// Passes the same address on as a SetNode and returns it unchanged so the call can be
        /// chained.
        /// </summary>
        internal static unsafe PosRef* ClearSetStorage(PosRef* posRef)
        {
            gos((SetNode*)posRef);
            return posRef;
        }

        internal static unsafe uint MaxElementCount(AllocatorInfo* allocator)
        {
            return uint.MaxValue;
        }

        /// <summary>
        /// Clears both 4-byte fields of the iterator and returns it for chaining.
        /// </summary>
        internal static unsafe TreeIterator* ResetTreeIterator(TreeIterator* iterator)
        {
            *(int*)iterator = 0;
            *(int*)((byte*)iterator + 4) = 0;
            return iterator;
        }

        /// <summary>
        /// The count of sbyte elements equals the byte count. The result is negative when last lies
        /// before first.
        /// </summary>
        internal static unsafe int ByteDistance(sbyte* first, sbyte* last)
        {
            return (int)(last - first);
        }

        /// <summary>
        /// Stores the 32-bit values read from first and second at offsets 0 and 4 of the storage;
        /// the fourth argument is not read.
        /// </summary>
        internal static unsafe RangeStorage* MakeRangeStorage(RangeStorage* storage, sbyte** first, sbyte** second, void** unused)
        {
            *(int*)storage = *(int*)first;
            *(int*)((byte*)storage + 4) = *(int*)second;
            return storage;
        }

        internal static unsafe void ReleaseCreator(SmartMsiCreator* creator)
        {
            // A null creator is accepted and ignored.
            if (creator != null)
            {
                // glf runs on the object before its memory is handed to delete, so the object is
                // never used after being freed.
                glf(creator);
                delete((void*)creator);
            }
        }

        /// <summary>
        /// Returns the end of the written range so copies can be chained. Example: first=100,
        /// last=110, dest=200 copies 10 bytes and returns 210; an empty range copies nothing and
        /// returns dest.
        /// </summary>
        internal static unsafe byte* CopyBytes(byte* first, byte* last, byte* dest)
        {
            int count = (int)(last - first);
            // memmove, not memcpy, so source and destination may overlap.
            memmove((void*)dest, (void*)first, (uint)count);
            return dest + count;
        }

        internal static unsafe void DestroyRange(sbyte* first, sbyte* last, ElementAllocator* allocator)
        {
        }

        internal static unsafe void DestroyByteRange(byte* first, byte* last, ByteAllocator* allocator)
        {
        }

        internal static unsafe byte* CopyBytesTo(ByteRange* range, byte* first, byte* last, byte* ptr)
        {
            // Same result as CopyBytes: memmove returns dest, and adding count gives one past the
            // last written byte. The range argument is not read.
            uint count = (uint)(last - first);
            return (byte*)memmove((void*)ptr, (void*)first, count) + count;
        }

        internal static unsafe void FreeHandleSlot(HandleHolder* holder, HKEY__** ptr)
        {
        }

        /// <summary>
        /// A zero count returns null without calling new, and the hint is not read.
        /// </summary>
        internal static unsafe byte* AllocateBytes(uint count, byte* hint)
        {
            void* memory = null;
            if (count != 0u)
            {
                if (uint.MaxValue < count || (memory = @new(count)) == null)
                {
                    // On allocation failure AbortOnAllocFailure runs first; null is returned only
                    // if it comes back.
                    AbortOnAllocFailure();
                    return null;
                }
            }
            return (byte*)memory;
        }

        /// <summary>
        /// Copies only the first 4-byte field of the view, which is its start position, into the
        /// iterator.
        /// </summary>
        internal static unsafe IteratorOffset* CopyIterator(VectorView* view, IteratorOffset* result)
        {
            *(int*)result = *(int*)view;
            return result;
        }

        /// <summary>
        /// The offset may be negative. Example: a stored 40 with offset -8 becomes 32.
        /// </summary>
        internal static unsafe IteratorOffset* AdvanceIterator(IteratorOffset* iterator, int offset)
        {
            *(int*)iterator = *(int*)iterator + offset;
            return iterator;
        }

        /// <summary>
        /// Equality looks only at the first 4-byte field. U1 marshals the bool as one byte for
        /// native callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool IteratorEquals(IteratorBase* left, IteratorBase* right)
        {
            return *(int*)left == *(int*)right;
        }

        /// <summary>
        /// Exact negation of IteratorEquals over the same single field.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool IteratorNotEquals(IteratorBase* left, IteratorBase* right)
        {
            return *(int*)left != *(int*)right;
        }

        /// <summary>
        /// Same arithmetic as AdvanceIterator, applied to an IteratorBase.
        /// </summary>
        internal static unsafe IteratorBase* OffsetIterator(IteratorBase* iterator, int offset)
        {
            *(int*)iterator = *(int*)iterator + offset;
            return iterator;
        }

        internal static unsafe void AssignIterator(IteratorBase* iterator, IteratorBase* other)
        {
        }

        /// <summary>
        /// Returns the tag it was given; the pointer argument is not read.
        /// </summary>
        internal static unsafe random_access_iterator_tag* TagFromSBytePointer(random_access_iterator_tag* tag, sbyte** pointer)
        {
            return tag;
        }

        /// <summary>
        /// Adds the signed distance to the running total. Example: *offset=5, first=10, last=14
        /// leaves 9.
        /// </summary>
        internal static unsafe void AddIntDistance(sbyte* first, sbyte* last, int* offset, random_access_iterator_tag tag)
        {
            *offset = *offset + (int)(last - first);
        }

        internal static unsafe random_access_iterator_tag* TagFromSBytePointerCopy(random_access_iterator_tag* tag, sbyte** pointer)
        {
            return tag;
        }

        internal static unsafe sbyte** IdentitySBytePointer(sbyte** arg)
        {
            return arg;
        }

        internal static unsafe random_access_iterator_tag* TagFromBytePointer(random_access_iterator_tag* tag, byte** pointer)
        {
            return tag;
        }

        internal static unsafe byte* NullBytePointer(byte* pointer)
        {
            return null;
        }

        /// <summary>
        /// The tag only selects this overload and is not read; the copy and return value match the
        /// untagged CopyBytes.
        /// </summary>
        internal static unsafe byte* CopyBytes(byte* first, byte* last, byte* dest, _Scalar_ptr_iterator_tag tag)
        {
            int count = (int)(last - first);
            memmove((void*)dest, (void*)first, (uint)count);
            return dest + count;
        }

        /// <summary>
        /// Returns a default tag; neither pointer is read.
        /// </summary>
        internal static unsafe _Scalar_ptr_iterator_tag ScalarIteratorTag(sbyte* first, sbyte* second)
        {
            return default(_Scalar_ptr_iterator_tag);
        }

        internal static unsafe void DestroyRange(sbyte* first, sbyte* last, ElementAllocator* allocator, _Scalar_ptr_iterator_tag tag)
        {
        }

        internal static unsafe void DestroyByteRange(byte* first, byte* last, ByteAllocator* allocator, _Scalar_ptr_iterator_tag tag)
        {
        }

        /// <summary>
        /// The allocator is not read; the result is one past the last copied byte.
        /// </summary>
        internal static unsafe byte* CopyBytesAllocated(byte* first, byte* last, byte* dest, ByteAllocator* allocator)
        {
            uint count = (uint)(last - first);
            return (byte*)memmove((void*)dest, (void*)first, count) + count;
        }

        internal static unsafe void FreeHandleSlotAlt(HandleAllocator* allocator, HKEY__** ptr)
        {
        }

        /// <summary>
        /// sbyte counterpart of CopyBytes, with the same overlap handling and end-pointer result.
        /// </summary>
        internal static unsafe sbyte* CopySBytes(sbyte* first, sbyte* last, sbyte* dest)
        {
            int count = (int)(last - first);
            memmove((void*)dest, (void*)first, (uint)count);
            return dest + count;
        }

        /// <summary>
        /// Length is the int at offset 8 minus the int at offset 4. Example: 1000 and 1024 give 24.
        /// </summary>
        internal static unsafe uint ViewLength(VectorView* view)
        {
            return (uint)(*(int*)((byte*)view + 8) - *(int*)((byte*)view + 4));
        }

        internal static unsafe uint ViewMaxSize(VectorView* view)
        {
            return uint.MaxValue;
        }

        /// <summary>
        /// Proposes a new capacity of the old capacity (int at offset 8 minus int at offset 0) plus
        /// half of it, but never less than count. Example: capacity 10 gives 15, so count 12
        /// returns 15 and count 20 returns 20.
        /// </summary>
        internal static unsafe uint GrowCapacity(VectorView* view, uint count)
        {
            uint capacity = (uint)(*(int*)((byte*)view + 8) - *(int*)view);
            uint half = capacity >> 1;
            uint grown;
            // Guards the addition against 32-bit overflow. Example: capacity 3,000,000,000 has
            // half 1,500,000,000; uint.MaxValue minus the half is 2,794,967,295, which is smaller,
            // so grown becomes 0.
            if (uint.MaxValue - half < capacity)
            {
                grown = 0u;
            }
            else
            {
                grown = half + capacity;
            }
            // A zero from the overflow guard falls back to the requested count.
            return grown >= count ? grown : count;
        }

        internal static unsafe void ReleaseSByteRange(VectorView* view, sbyte* first, sbyte* last)
        {
        }

        /// <summary>
        /// Same zero-count and failure handling as AllocateBytes; the allocator is not read.
        /// </summary>
        internal static unsafe sbyte* AllocateSBytes(ElementAllocator* allocator, uint count)
        {
            void* memory = null;
            if (count != 0u)
            {
                if (uint.MaxValue < count || (memory = @new(count)) == null)
                {
                    AbortOnAllocFailure();
                    return null;
                }
            }
            return (sbyte*)memory;
        }

        /// <summary>
        /// Measured from offset 0 to offset 8, which are the same fields GrowCapacity uses as
        /// capacity, unlike ViewLength, which starts at offset 4.
        /// </summary>
        internal static unsafe uint ViewCount(VectorView* view)
        {
            return (uint)(*(int*)((byte*)view + 8) - *(int*)view);
        }

        /// <summary>
        /// Same allocation rules as AllocateBytes, returned as a char buffer.
        /// </summary>
        internal static unsafe sbyte* AllocateCharBuffer(CharAllocator* allocator, uint count)
        {
            void* memory = null;
            if (count != 0u)
            {
                if (uint.MaxValue < count || (memory = @new(count)) == null)
                {
                    AbortOnAllocFailure();
                    return null;
                }
            }
            return (sbyte*)memory;
        }

        internal static unsafe uint MaxSBytesAllocation(ElementAllocator* allocator)
        {
            return uint.MaxValue;
        }

        internal static unsafe uint MaxCharAllocation(CharAllocator* allocator)
        {
            return uint.MaxValue;
        }

        internal static unsafe uint MaxCharAllocationCopy(CharAllocator* allocator)
        {
            return uint.MaxValue;
        }

        /// <summary>
        /// The accumulation is unsigned, so if last precedes first the total wraps modulo 2^32.
        /// </summary>
        internal static unsafe void AddUnsignedOffset(sbyte* first, sbyte* last, uint* offset)
        {
            *offset = *offset + (uint)(last - first);
        }

        /// <summary>
        /// Returns where the element that started at first ends up after the rotation: first +
        /// (last - mid). Example: first=0, mid=3, last=10 returns 7.
        /// </summary>
        internal static unsafe sbyte* RotateSBytes(sbyte* first, sbyte* mid, sbyte* last)
        {
            // If either part is empty there is nothing to rotate, and the formula still holds:
            // first==mid returns last, and mid==last returns first.
            if (first != mid && mid != last)
            {
                gru(first, mid, last, (int*)null, default(random_access_iterator_tag));
            }
            return first + (last - mid);
        }

        internal static unsafe void AddByteOffset(byte* first, byte* last, uint* offset)
        {
            *offset = *offset + (uint)(last - first);
        }

        /// <summary>
        /// Only first, last and dest are read; the allocator, value-type pointer and tag only shape
        /// the signature.
        /// </summary>
        internal static unsafe byte* CopyBytesWithTag(byte* first, byte* last, byte* dest, ByteAllocator* allocator, byte* valueType, _Scalar_ptr_iterator_tag tag)
        {
            uint count = (uint)(last - first);
            return (byte*)memmove((void*)dest, (void*)first, count) + count;
        }

        internal static unsafe void FreeSlot(HandleAllocator* allocator, HKEY__** ptr)
        {
        }

        /// <summary>
        /// Tagged overload of CopySBytes; the tag is not read.
        /// </summary>
        internal static unsafe sbyte* CopySBytes(sbyte* first, sbyte* last, sbyte* dest, _Scalar_ptr_iterator_tag tag)
        {
            int count = (int)(last - first);
            memmove((void*)dest, (void*)first, (uint)count);
            return dest + count;
        }

        /// <summary>
        /// Unsigned accumulation like AddUnsignedOffset; the tag is not read.
        /// </summary>
        internal static unsafe void AddUnsignedOffsetTagged(sbyte* first, sbyte* last, uint* offset, random_access_iterator_tag tag)
        {
            *offset = *offset + (uint)(last - first);
        }

        internal static unsafe sbyte* IdentitySByte(sbyte* source)
        {
            return source;
        }

        /// <summary>
        /// Unlike RotateSBytes, this calls gru without testing for empty parts and returns nothing.
        /// </summary>
        internal static unsafe void RotateSBytesTagged(sbyte* first, sbyte* mid, sbyte* last, random_access_iterator_tag tag)
        {
            gru(first, mid, last, (int*)null, default(random_access_iterator_tag));
        }

        internal static unsafe int SByteDistance(sbyte* first, sbyte* last)
        {
            return (int)(last - first);
        }

        /// <summary>
        /// Moves the stored pointer by offset bytes in place; negative offsets move it backwards.
        /// </summary>
        internal static unsafe void AdvanceSBytePointer(sbyte** where, int offset)
        {
            *where = *where + offset;
        }

        /// <summary>
        /// Unsigned byte-count accumulation, with the same wrap-around rule as AddUnsignedOffset.
        /// </summary>
        internal static unsafe void AddSByteOffset(sbyte* first, sbyte* last, uint* offset)
        {
            *offset = *offset + (uint)(last - first);
        }

        internal static unsafe void AddByteOffsetTagged(byte* first, byte* last, uint* offset, random_access_iterator_tag tag)
        {
            *offset = *offset + (uint)(last - first);
        }

        /// <summary>
        /// Forwards to gsa with a _Nonscalar_ptr_iterator_tag instead of using memmove, since
        /// source and destination element types differ.
        /// </summary>
        internal static unsafe sbyte* CopyBytesToSBytes(byte* first, byte* last, sbyte* dest, ElementAllocator* allocator)
        {
            return gsa(first, last, dest, allocator, default(_Nonscalar_ptr_iterator_tag));
        }

        internal static unsafe sbyte* NullSBytePointer(sbyte* pointer)
        {
            return null;
        }

        internal static unsafe int* NullIntPointer(sbyte* pointer)
        {
            return null;
        }

        internal static unsafe void AddIntOffsetTagged(sbyte* first, sbyte* last, int* offset, random_access_iterator_tag tag)
        {
            *offset = *offset + (int)(last - first);
        }

        internal static unsafe void AdvanceSBytePointerTagged(sbyte** where, int offset, random_access_iterator_tag tag)
        {
            *where = *where + offset;
        }

        internal static unsafe void AddUnsignedSByteOffset(sbyte* first, sbyte* last, uint* offset, random_access_iterator_tag tag)
        {
            *offset = *offset + (uint)(last - first);
        }

        /// <summary>
        /// Returns a default tag; neither pointer is read.
        /// </summary>
        internal static unsafe _Nonscalar_ptr_iterator_tag NonScalarIteratorTag(byte* first, sbyte* second)
        {
            return default(_Nonscalar_ptr_iterator_tag);
        }

        /// <summary>
        /// Swapping a location with itself leaves it unchanged, because the value goes through
        /// temp.
        /// </summary>
        internal static unsafe void SwapSBytes(sbyte* left, sbyte* right)
        {
            sbyte temp = *left;
            *left = *right;
            *right = temp;
        }

        internal static unsafe _Scalar_ptr_iterator_tag ScalarIteratorTagAlt(sbyte* first, sbyte* second)
        {
            return default(_Scalar_ptr_iterator_tag);
        }

        /// <summary>
        /// Writes one byte into ptr. The byte is reinterpreted as sbyte, so values 128 to 255
        /// become negative: 200 is stored as -56.
        /// </summary>
        internal static unsafe void ConstructFromByte(ElementAllocator* allocator, sbyte* ptr, byte* value)
        {
            sbyte* placement = ptr;
            bool constructed = false;
            try
            {
                // A null ptr skips the write but still counts as constructed, so nothing is
                // released.
                if (ptr != null)
                {
                    *ptr = (sbyte)*value;
                }
                constructed = true;
            }
            finally
            {
                // The placement delete runs only if the write threw before constructed was set.
                if (!constructed)
                {
                    delete((void*)placement, (void*)ptr);
                }
            }
        }

        internal static unsafe void DestroyElement(ElementAllocator* allocator, sbyte* ptr)
        {
        }

        /// <summary>
        /// Same placement pattern as ConstructFromByte, but the sbyte value is copied without
        /// conversion.
        /// </summary>
        internal static unsafe void ConstructFromSByte(ElementAllocator* allocator, sbyte* ptr, sbyte* value)
        {
            sbyte* placement = ptr;
            bool constructed = false;
            try
            {
                if (ptr != null)
                {
                    *ptr = *value;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)placement, (void*)ptr);
                }
            }
        }

        /// <summary>
        /// Identical behaviour to ConstructFromSByte.
        /// </summary>
        internal static unsafe void ConstructFromSByteAlt(ElementAllocator* allocator, sbyte* ptr, sbyte* value)
        {
            sbyte* placement = ptr;
            bool constructed = false;
            try
            {
                if (ptr != null)
                {
                    *ptr = *value;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)placement, (void*)ptr);
                }
            }
        }

        internal static unsafe byte* IdentityByte(byte* arg)
        {
            return arg;
        }

        /// <summary>
        /// Char-allocator form of ConstructFromByte, with the same byte-to-sbyte reinterpretation.
        /// </summary>
        internal static unsafe void ConstructCharFromByte(CharAllocator* allocator, sbyte* ptr, byte* value)
        {
            sbyte* placement = ptr;
            bool constructed = false;
            try
            {
                if (ptr != null)
                {
                    *ptr = (sbyte)*value;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)placement, (void*)ptr);
                }
            }
        }

        internal static unsafe void DestroyCharElement(CharAllocator* allocator, sbyte* ptr)
        {
        }

        internal static unsafe sbyte* IdentitySByteAlt(sbyte* arg)
        {
            return arg;
        }

        /// <summary>
        /// Char-allocator form of ConstructFromSByte.
        /// </summary>
        internal static unsafe void ConstructCharFromSByte(CharAllocator* allocator, sbyte* ptr, sbyte* value)
        {
            sbyte* placement = ptr;
            bool constructed = false;
            try
            {
                if (ptr != null)
                {
                    *ptr = *value;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)placement, (void*)ptr);
                }
            }
        }

        internal static unsafe sbyte* IdentitySByteAltTwo(sbyte* arg)
        {
            return arg;
        }

        /// <summary>
        /// Same behaviour as ConstructCharFromSByte.
        /// </summary>
        internal static unsafe void ConstructCharFromSByteAlt(CharAllocator* allocator, sbyte* ptr, sbyte* value)
        {
            sbyte* placement = ptr;
            bool constructed = false;
            try
            {
                if (ptr != null)
                {
                    *ptr = *value;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)placement, (void*)ptr);
                }
            }
        }

        /// <summary>
        /// Same behaviour as ConstructFromSByte.
        /// </summary>
        internal static unsafe void ConstructFromSByteCopy(ElementAllocator* allocator, sbyte* ptr, sbyte* value)
        {
            sbyte* placement = ptr;
            bool constructed = false;
            try
            {
                if (ptr != null)
                {
                    *ptr = *value;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)placement, (void*)ptr);
                }
            }
        }

        /// <summary>
        /// Same conversion and cleanup rule as ConstructCharFromByte.
        /// </summary>
        internal static unsafe void ConstructCharFromByteCopy(CharAllocator* allocator, sbyte* ptr, byte* value)
        {
            sbyte* placement = ptr;
            bool constructed = false;
            try
            {
                if (ptr != null)
                {
                    *ptr = (sbyte)*value;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)placement, (void*)ptr);
                }
            }
        }

        internal static unsafe void DestroyCharElementAlt(CharAllocator* allocator, sbyte* ptr)
        {
        }

        /// <summary>
        /// Same behaviour as ConstructCharFromSByte.
        /// </summary>
        internal static unsafe void ConstructCharFromSByteCopy(CharAllocator* allocator, sbyte* ptr, sbyte* value)
        {
            sbyte* placement = ptr;
            bool constructed = false;
            try
            {
                if (ptr != null)
                {
                    *ptr = *value;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)placement, (void*)ptr);
                }
            }
        }

        /// <summary>
        /// Same behaviour as ConstructCharFromSByte.
        /// </summary>
        internal static unsafe void ConstructCharFromSByteCopyTwo(CharAllocator* allocator, sbyte* ptr, sbyte* value)
        {
            sbyte* placement = ptr;
            bool constructed = false;
            try
            {
                if (ptr != null)
                {
                    *ptr = *value;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)placement, (void*)ptr);
                }
            }
        }

        internal static unsafe sbyte* IdentitySByteAltThree(sbyte* arg)
        {
            return arg;
        }

        /// <summary>
        /// Same behaviour as ConstructCharFromSByte.
        /// </summary>
        internal static unsafe void ConstructCharFromSByteAltTwo(CharAllocator* allocator, sbyte* ptr, sbyte* value)
        {
            sbyte* placement = ptr;
            bool constructed = false;
            try
            {
                if (ptr != null)
                {
                    *ptr = *value;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)placement, (void*)ptr);
                }
            }
        }

        /// <summary>
        /// Same behaviour as ConstructCharFromSByte.
        /// </summary>
        internal static unsafe void ConstructCharFromSByteCopyThree(CharAllocator* allocator, sbyte* ptr, sbyte* value)
        {
            sbyte* placement = ptr;
            bool constructed = false;
            try
            {
                if (ptr != null)
                {
                    *ptr = *value;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    delete((void*)placement, (void*)ptr);
                }
            }
        }

        internal static void ReleaseSharedPointer(sp_any_pointer first, sp_any_pointer second, sp_any_pointer third)
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HasNextDirectory(FileEntryNodeWalker* walker)
        {
            return false;
        }

        /// <summary>
        /// Scans the node's children from the directory cursor at offset 4 and returns the next
        /// DIRECTORY child, leaving the cursor one past it. Example: for children [file, dir, file,
        /// dir] starting at 0, the calls return index 1, then index 3, then null with the cursor at
        /// 4.
        /// </summary>
        internal static unsafe FileEntryNode NextDirectoryNode(FileEntryNodeWalker* walker)
        {
            int* index = (int*)((byte*)walker + 4);
            // The GCHandle is resolved on every pass, so the walker's first slot must hold a live
            // handle from AllocNodeHandle for the whole scan.
            while (*index < GetNodeChildren((NodeHandle*)walker).Children.Count)
            {
                if (GetNodeChildren((NodeHandle*)walker).Children.Values[*index].FileSystemEntry.Type == FileSystemEntry.TypeEnum.DIRECTORY)
                {
                    int current = *index;
                    *index = current + 1;
                    return GetNodeChildren((NodeHandle*)walker).Children.Values[current];
                }
                *index = *index + 1;
            }
            // At the end the cursor stays at Count, so later calls keep returning null.
            return null;
        }

        /// <summary>
        /// Uses its own cursor at offset 8, so file and directory scans over the same children
        /// advance independently. It returns the FileSystemEntry rather than the node.
        /// </summary>
        internal static unsafe FileSystemEntry NextFileEntry(FileEntryNodeWalker* walker)
        {
            int* index = (int*)((byte*)walker + 8);
            while (*index < GetNodeChildren((NodeHandle*)walker).Children.Count)
            {
                if (GetNodeChildren((NodeHandle*)walker).Children.Values[*index].FileSystemEntry.Type == FileSystemEntry.TypeEnum.FILE)
                {
                    int current = *index;
                    *index = current + 1;
                    return GetNodeChildren((NodeHandle*)walker).Children.Values[current].FileSystemEntry;
                }
                *index = *index + 1;
            }
            return null;
        }

        /// <summary>
        /// Resolves the walker's handle to the node whose children the cursors index.
        /// </summary>
        internal static unsafe FileEntryNode CurrentNode(FileEntryNodeWalker* walker)
        {
            return GetNode((NodeHandle*)walker);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HasNextValue(VREGEntriesWalker* walker)
        {
            return false;
        }

        /// <summary>
        /// Picks the entry by the index at offset 4 and hands out its values in order, using the
        /// cursor at offset 12. Example: with 2 values, cursors 0 and 1 return those values and the
        /// next call returns null.
        /// </summary>
        internal static unsafe VREGValue NextValue(VREGEntriesWalker* walker)
        {
            // The index at offset 4 must lie within the list, or the SortedList Values indexer
            // throws ArgumentOutOfRangeException.
            VREGEntry entry = GetEntriesListSafe((EntriesHandle*)walker).Values[*(int*)((byte*)walker + 4)];
            int* valueIndex = (int*)((byte*)walker + 12);
            int current = *valueIndex;
            // No filtering is done, unlike the node walker: every value is returned once, and the
            // cursor stops advancing once it reaches Count.
            if (current < entry.Values.Count)
            {
                *valueIndex = current + 1;
                return entry.Values.Values[current];
            }
            return null;
        }

        /// <summary>
        /// Same lookup NextValue uses, so it returns the entry whose values are being walked.
        /// </summary>
        internal static unsafe VREGEntry CurrentVregEntry(VREGEntriesWalker* walker)
        {
            return GetEntriesListSafe((EntriesHandle*)walker).Values[*(int*)((byte*)walker + 4)];
        }

        [return: MarshalAs(UnmanagedType.U1)]
        internal static unsafe bool HasNextItem(SFTToMSI* converter)
        {
            return false;
        }

        internal static unsafe void ReleaseVregWalkerHolder(VregWalkerHolder* holder)
        {
            // A zero in the field at offset 4 means there is nothing to hand to ckn.
            uint counter = (uint)*(int*)((byte*)holder + 4);
            if (counter != 0u)
            {
                ckn(counter);
            }
        }

        internal static unsafe void ReleaseNodeWalkerHolder(NodeWalkerHolder* holder)
        {
            // Same release rule as ReleaseVregWalkerHolder, for the node-walker holder.
            uint counter = (uint)*(int*)((byte*)holder + 4);
            if (counter != 0u)
            {
                ckn(counter);
            }
        }

        internal static unsafe void ProcessNodeWalker(SFTToMSI* converter, FileEntryNodeWalker* container)
        {
        }

        /// <summary>
        /// Measures the terminated string without its terminator, then passes the pointer and
        /// length to dbi. Example: "abc" gives 3, and an empty string gives 0 without entering the
        /// loop.
        /// </summary>
        internal static unsafe StringBuffer* AssignCString(StringBuffer* target, uint offset, char* ptr)
        {
            uint length = 0u;
            if (*ptr != '\0')
            {
                char* end = ptr;
                // Starting at ptr+1 is valid because the first character has already been checked
                // as nonzero.
                do
                {
                    end++;
                } while (*end != '\0');
                length = (uint)(end - ptr);
            }
            return dbi(target, offset, ptr, length);
        }

        /// <summary>
        /// Passes all of right, using start 0 and count uint.MaxValue, to duj along with the target
        /// range.
        /// </summary>
        internal static unsafe StringBuffer* AssignStringRange(StringBuffer* target, uint offset, uint count, StringBuffer* right)
        {
            return duj(target, offset, count, right, 0u, uint.MaxValue);
        }

        /// <summary>
        /// Same length scan as AssignCString, then hands the pointer and length to duj for the
        /// target range.
        /// </summary>
        internal static unsafe StringBuffer* AssignCStringRange(StringBuffer* target, uint offset, uint count, char* ptr)
        {
            uint length = 0u;
            if (*ptr != '\0')
            {
                char* end = ptr;
                do
                {
                    end++;
                } while (*end != '\0');
                length = (uint)(end - ptr);
            }
            return duj(target, offset, count, ptr, length);
        }

        /// <summary>
        /// Reads right's size from offset 16 and capacity from offset 20. A capacity of 8 or more
        /// means the characters live in a separate buffer pointed to from offset 0; otherwise they
        /// sit inline at the start of the object. Example: capacity 7 is read inline, capacity 15
        /// through the pointer.
        /// </summary>
        internal static unsafe uint CompareString(StringBuffer* target, StringBuffer* right, uint offset)
        {
            uint size = (uint)*(int*)((byte*)right + 16);
            char* chars;
            if (8u <= (uint)*(int*)((byte*)right + 20))
            {
                chars = *(char**)right;
            }
            else
            {
                chars = (char*)right;
            }
            return cry(target, chars, offset, size);
        }

        /// <summary>
        /// GCHandle.Alloc creates a normal handle that keeps the node alive and reachable from
        /// unmanaged memory until FreeNodeHandle releases it.
        /// </summary>
        internal static unsafe NodeHandle* AllocNodeHandle(NodeHandle* handle, FileEntryNode node)
        {
            IntPtr pointer = GCHandle.ToIntPtr(GCHandle.Alloc(node));
            *(void**)handle = pointer.ToPointer();
            return handle;
        }

        /// <summary>
        /// Frees the handle and nulls the slot. A second call would pass IntPtr.Zero to
        /// GCHandle.FromIntPtr, which throws, so each handle is freed once.
        /// </summary>
        [DebuggerStepThrough]
        [SecurityCritical]
        internal static unsafe void FreeNodeHandle(NodeHandle* handle)
        {
            GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)handle));
            gcHandle.Free();
            *(void**)handle = null;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the slot holds a handle to something other than
        /// a FileEntryNode.
        /// </summary>
        [SecuritySafeCritical]
        internal static unsafe FileEntryNode GetNode(NodeHandle* handle)
        {
            GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)handle));
            return (FileEntryNode)gcHandle.Target;
        }

        /// <summary>
        /// Same lookup as GetNode; the walkers call it to reach the Children collection.
        /// </summary>
        [SecuritySafeCritical]
        internal static unsafe FileEntryNode GetNodeChildren(NodeHandle* handle)
        {
            GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)handle));
            return (FileEntryNode)gcHandle.Target;
        }

        /// <summary>
        /// Same pinning scheme as AllocNodeHandle, for a SortedList of VREGEntry.
        /// </summary>
        internal static unsafe EntriesHandle* AllocEntriesHandle(EntriesHandle* handle, SortedList<string, VREGEntry> entries)
        {
            IntPtr pointer = GCHandle.ToIntPtr(GCHandle.Alloc(entries));
            *(void**)handle = pointer.ToPointer();
            return handle;
        }

        /// <summary>
        /// Same free-once rule as FreeNodeHandle.
        /// </summary>
        [SecurityCritical]
        [DebuggerStepThrough]
        internal static unsafe void FreeEntriesHandle(EntriesHandle* handle)
        {
            GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)handle));
            gcHandle.Free();
            *(void**)handle = null;
        }

        /// <summary>
        /// The slot must hold a handle from AllocEntriesHandle, or the cast fails.
        /// </summary>
        [SecuritySafeCritical]
        internal static unsafe SortedList<string, VREGEntry> GetEntriesList(EntriesHandle* handle)
        {
            GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)handle));
            return (SortedList<string, VREGEntry>)gcHandle.Target;
        }

        /// <summary>
        /// Same lookup as GetEntriesList; the VREG walker methods use this one.
        /// </summary>
        [SecuritySafeCritical]
        internal static unsafe SortedList<string, VREGEntry> GetEntriesListSafe(EntriesHandle* handle)
        {
            GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)handle));
            return (SortedList<string, VREGEntry>)gcHandle.Target;
        }

        /// <summary>
        /// The slot must hold a GCHandle to an SFT object.
        /// </summary>
        [SecuritySafeCritical]
        internal static unsafe SFT GetSftObject(SftHandle* handle)
        {
            GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(void**)handle));
            return (SFT)gcHandle.Target;
        }

        /// <summary>
        /// The creator pointer is stored in the holder's first slot.
        /// </summary>
        internal static unsafe SmartMsiCreator* GetCreatorPointer(CreatorHolder* holder)
        {
            return *(SmartMsiCreator**)holder;
        }

        /// <summary>
        /// Holders keep their walker pointer in the first slot.
        /// </summary>
        internal static unsafe VREGEntriesWalker* GetVregWalker(VregWalkerHolder* holder)
        {
            return *(VREGEntriesWalker**)holder;
        }

        internal static unsafe VREGEntriesWalker* GetVregWalkerAlt(VregWalkerHolder* holder)
        {
            return *(VREGEntriesWalker**)holder;
        }

        /// <summary>
        /// Holders keep their walker pointer in the first slot.
        /// </summary>
        internal static unsafe FileEntryNodeWalker* GetNodeWalker(NodeWalkerHolder* holder)
        {
            return *(FileEntryNodeWalker**)holder;
        }

        internal static unsafe FileEntryNodeWalker* GetNodeWalkerAlt(NodeWalkerHolder* holder)
        {
            return *(FileEntryNodeWalker**)holder;
        }

        internal static unsafe void ResetVregHandle(VregWalkerHolder*** handle)
        {
        }

        internal static unsafe void ResetNodeHandle(NodeWalkerHolder*** handle)
        {
        }

        internal static unsafe sp_any_pointer* AssignVregHolder(sp_any_pointer* target, VregWalkerHolder* holder)
        {
            return target;
        }

        internal static unsafe sp_any_pointer* AssignVregWalker(sp_any_pointer* target, VREGEntriesWalker* walker)
        {
            return target;
        }

        internal static unsafe sp_any_pointer* AssignNodeHolder(sp_any_pointer* target, NodeWalkerHolder* holder)
        {
            return target;
        }

        internal static unsafe sp_any_pointer* AssignNodeWalker(sp_any_pointer* target, FileEntryNodeWalker* walker)
        {
            return target;
        }

        /// <summary>
        /// The walker pointer sits at offset 12 of the holder; DestroyVregWalker accepts null.
        /// </summary>
        internal static unsafe void DisposeHolder(HolderBase* holder)
        {
            DestroyVregWalker(*(VREGEntriesWalker**)((byte*)holder + 12));
        }

        internal static unsafe void* GetHolderType(HolderBase* holder, type_info* type)
        {
            return null;
        }

        /// <summary>
        /// Node-walker form of DisposeHolder, with the walker at offset 12.
        /// </summary>
        internal static unsafe void DisposeHolderAlt(HolderBaseAlt* holder)
        {
            DestroyNodeWalker(*(FileEntryNodeWalker**)((byte*)holder + 12));
        }

        internal static unsafe void* GetHolderTypeAlt(HolderBaseAlt* holder, type_info* type)
        {
            return null;
        }

        internal static unsafe void DestroyVregWalker(VREGEntriesWalker* walker)
        {
            if (walker != null)
            {
                // The handle lives inside the walker, so it must be freed before the walker's
                // memory is deleted.
                FreeEntriesHandle((EntriesHandle*)walker);
                delete((void*)walker);
            }
        }

        internal static unsafe void DestroyNodeWalker(FileEntryNodeWalker* walker)
        {
            if (walker != null)
            {
                // Same order as DestroyVregWalker: free the handle first, then the memory that
                // held it.
                FreeNodeHandle((NodeHandle*)walker);
                delete((void*)walker);
            }
        }

        /// <summary>
        /// The handle is freed in every case, and bit 0 of flags decides whether the walker's
        /// memory is deleted too. The walker must be non-null. The pointer is returned either way.
        /// </summary>
        internal static unsafe void* ScalarDeleteVregWalker(VREGEntriesWalker* walker, uint flags)
        {
            FreeEntriesHandle((EntriesHandle*)walker);
            if ((flags & 1u) != 0u)
            {
                delete((void*)walker);
            }
            return (void*)walker;
        }

        /// <summary>
        /// Node-walker form of ScalarDeleteVregWalker, with the same flag rule.
        /// </summary>
        internal static unsafe void* ScalarDeleteNodeWalker(FileEntryNodeWalker* walker, uint flags)
        {
            FreeNodeHandle((NodeHandle*)walker);
            if ((flags & 1u) != 0u)
            {
                delete((void*)walker);
            }
            return (void*)walker;
        }

        /// <summary>
        /// Frees only the handle; the walker's memory stays with the caller.
        /// </summary>
        internal static unsafe void ReleaseVregWalker(VREGEntriesWalker* walker)
        {
            FreeEntriesHandle((EntriesHandle*)walker);
        }

        /// <summary>
        /// Frees only the handle; the walker's memory stays with the caller.
        /// </summary>
        internal static unsafe void ReleaseNodeWalker(FileEntryNodeWalker* walker)
        {
            FreeNodeHandle((NodeHandle*)walker);
        }

        internal static unsafe void NoOpByteRange(ByteRange* range, byte* first, byte* last)
        {
        }

        /// <summary>
        /// Same copy and end-pointer result as CopyBytesTo.
        /// </summary>
        internal static unsafe byte* CopyBytesToAlt(ByteRange* range, byte* first, byte* last, byte* ptr)
        {
            uint count = (uint)(last - first);
            return (byte*)memmove((void*)ptr, (void*)first, count) + count;
        }

        /// <summary>
        /// Byte form of RotateSBytes, using gwp. Example: first=0, mid=4, last=6 returns 2.
        /// </summary>
        internal static unsafe byte* RotateBytes(byte* first, byte* mid, byte* last)
        {
            if (first != mid && mid != last)
            {
                gwp(first, mid, last, (int*)null, default(random_access_iterator_tag));
            }
            return first + (last - mid);
        }

        internal static unsafe byte* CopyBytesAllocated2(byte* first, byte* last, byte* dest, ByteAllocator* allocator)
        {
            uint count = (uint)(last - first);
            return (byte*)memmove((void*)dest, (void*)first, count) + count;
        }

        /// <summary>
        /// Calls gwp without the empty-part test RotateBytes makes, and returns nothing.
        /// </summary>
        internal static unsafe void RotateBytesTagged(byte* first, byte* mid, byte* last, random_access_iterator_tag tag)
        {
            gwp(first, mid, last, (int*)null, default(random_access_iterator_tag));
        }

        internal static unsafe int ByteDistanceAlt(byte* first, byte* last)
        {
            return (int)(last - first);
        }

        /// <summary>
        /// Moves the stored byte pointer by offset in place.
        /// </summary>
        internal static unsafe void AdvanceBytePointer(byte** where, int offset)
        {
            *where = *where + offset;
        }

        /// <summary>
        /// The allocator and tag are not read; returns one past the last copied byte.
        /// </summary>
        internal static unsafe byte* CopyBytesTagged(byte* first, byte* last, byte* dest, ByteAllocator* allocator, _Scalar_ptr_iterator_tag tag)
        {
            uint count = (uint)(last - first);
            return (byte*)memmove((void*)dest, (void*)first, count) + count;
        }

        internal static unsafe int* NullIntBytePointer(byte* pointer)
        {
            return null;
        }

        /// <summary>
        /// Signed accumulation like AddIntDistance, over byte pointers.
        /// </summary>
        internal static unsafe void AddIntByteOffsetTagged(byte* first, byte* last, int* offset, random_access_iterator_tag tag)
        {
            *offset = *offset + (int)(last - first);
        }
    }
