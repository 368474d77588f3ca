internal unsafe partial class Module1
{
    /// <summary>
    /// Reads the handle as a 32-bit value and closes it only when it is nonzero. It then writes
    /// zero back, so a second call on the same holder does nothing and cannot close the handle
    /// twice.
    /// </summary>
    internal static void ReleaseMsiHandle(
        galmelor_foundation_classes_v1_0.MsiHandle* handle)
    {
        uint h = (uint)(*(int*)handle);
        if ((h) != 0)
        {
            MsiCloseHandle(h);
            *(int*)handle = 0;
        }

    }

    /// <summary>
    /// Writes 1 into the first byte of the guard.
    /// </summary>
    internal static void DismissScopeGuard(boost.multi_index.detail.scope_guard_impl_base* dismissed)
    {
        *(sbyte*)dismissed = 1;
    }

    /// <summary>
    /// Copies the flag byte from other into guard, then writes 1 into other's byte (the value
    /// DismissScopeGuard writes). Afterwards only guard keeps the original flag state.
    /// </summary>
    internal static boost.multi_index.detail.scope_guard_impl_base* MoveAssignScopeGuard(
        boost.multi_index.detail.scope_guard_impl_base* guard, boost.multi_index.detail.scope_guard_impl_base* other)
    {
        *(byte*)guard = *(byte*)other;
        *(sbyte*)other = 1;
        return guard;
    }

    /// <summary>
    /// Copies the single 32-bit value and returns target so calls can be chained.
    /// CopyCollectionSize below does the same for a collection size.
    /// </summary>
    internal static boost.serialization.version_type* CopyVersionValue(
        boost.serialization.version_type* target, boost.serialization.version_type* t)
    {
        *(int*)target = *(int*)t;
        return target;
    }

    internal static boost.serialization.collection_size_type* CopyCollectionSize(
        boost.serialization.collection_size_type* target, boost.serialization.collection_size_type* t)
    {
        *(int*)target = *(int*)t;
        return target;
    }

    /// <summary>
    /// Returns target as it is; nothing is read from other and nothing is written.
    /// </summary>
    internal static boost.multi_index.detail.unbounded_helper* CopyUnboundedHelper(
        boost.multi_index.detail.unbounded_helper* target, boost.multi_index.detail.unbounded_helper* other)
    {
        return target;
    }

    /// <summary>
    /// Treats the record as a string buffer at its start and passes it to cgf with true and zero.
    /// ResetTupleHolder and ResetLongFilename follow the same pattern.
    /// </summary>
    internal static void ResetMsiFileInfo(galmelor_foundation_classes_v1_0.MsiUtils.MsiFileInfo* record)
    {
        cgf((std.StringBuffer*)record, true, 0U);
    }

    /// <summary>
    /// Reads the 32-bit value stored 12 bytes into the error object.
    /// </summary>
    internal static uint GetErrorCode(galmelor_foundation_classes_v1_0.Win32Error* error)
    {
        return (uint)(*(int*)((byte*)error + 12));
    }

    /// <summary>
    /// The view accessors read fixed offsets inside the file object: a 32-bit pointer at 40 here, a
    /// 64-bit length at 48, and an embedded string buffer at 8.
    /// </summary>
    internal static void* GetViewPointer(MemoryMappedFile* file)
    {
        return (void*)*(int*)((byte*)file + 40);
    }

    internal static ulong GetViewLength(MemoryMappedFile* file)
    {
        return (ulong)(*(long*)((byte*)file + 48));
    }

    internal static std.StringBuffer* GetViewNameBuffer(MemoryMappedFile* file)
    {
        return (std.StringBuffer*)((byte*)file + 8);
    }

    /// <summary>
    /// The creator holds its paths at offset 160, its handle in the first word and an output string
    /// buffer at offset 296.
    /// </summary>
    internal static MsiPaths* GetPaths(MsiCreator* creator)
    {
        return (MsiPaths*)((byte*)creator + 160);
    }

    internal static uint GetCreatorHandle(MsiCreator* creator)
    {
        return (uint)(*(int*)creator);
    }

    internal static std.StringBuffer* GetOutputBuffer(MsiCreator* creator)
    {
        return (std.StringBuffer*)((byte*)creator + 296);
    }

    /// <summary>
    /// Keeps only the low three bits of attr and never reads creator; for example 13 becomes 5 and
    /// 0x0F becomes 7.
    /// </summary>
    internal static uint MaskAttributes(MsiCreator* creator, uint attr)
    {
        return attr & 7U;
    }

    /// <summary>
    /// Nonzero in the second word means version data is present.
    /// </summary>
    internal static bool HasVersionData(VersionInfo* info)
    {
        return *(int*)((byte*)info + 4) != 0;
    }

    /// <summary>
    /// Only negative results (the HRESULT failure range) are raised through _com_issue_error; zero
    /// and positive success codes return normally.
    /// </summary>
    internal static void ThrowIfFailed(int hr)
    {
        if (hr < 0)
        {
            _com_issue_error(hr);
        }

    }

    /// <summary>
    /// Copies the data pointer, then atomically increments the counter 8 bytes into the shared
    /// data, so both _bstr_t values share one counted block. A null pointer is copied without
    /// touching any counter.
    /// </summary>
    internal static _bstr_t* CopyBstr(_bstr_t* target, _bstr_t* s)
    {
        int data = *(int*)s;
        *(int*)target = data;
        if (data != 0)
        {
            InterlockedIncrement((int*)(data + 8));
        }

        return target;
    }

    /// <summary>
    /// Same atomic increment as CopyBstr but on the existing holder; an empty holder is left alone.
    /// </summary>
    internal static void AddRefBstr(_bstr_t* str)
    {
        uint data = (uint)(*(int*)str);
        if (data != 0U)
        {
            InterlockedIncrement((int*)(data + 8U));
        }

    }

    /// <summary>
    /// The returned value is read separately after the interlocked increment, not taken from
    /// InterlockedIncrement's own result.
    /// </summary>
    internal static uint IncrementRefCount(_bstr_t.Data_t* data)
    {
        int* refCount = (int*)((byte*)data + 8);
        InterlockedIncrement(refCount);
        return (uint)(*refCount);
    }

    /// <summary>
    /// VariantInit must come first because VariantCopy clears the destination before copying, and
    /// clearing uninitialised memory would act on garbage. A failed copy is raised as a COM error
    /// and target is not returned.
    /// </summary>
    internal static _variant_t* CopyVariant(_variant_t* target, _variant_t* varSrc)
    {
        VariantInit((tagVARIANT*)target);
        int hr = VariantCopy((tagVARIANT*)target, (tagVARIANT*)varSrc);
        if (hr < 0)
        {
            _com_issue_error(hr);
        }

        return target;
    }

    /// <summary>
    /// All three overflow helpers hand their error object to hbt as a bad_cast.
    /// </summary>
    internal static void ThrowNegativeOverflow(boost.numeric.negative_overflow* error)
    {
        hbt((std.bad_cast*)error);
    }

    internal static void ThrowPositiveOverflow(boost.numeric.positive_overflow* error)
    {
        hbt((std.bad_cast*)error);
    }

    internal static void ThrowBadNumericCast(boost.numeric.bad_numeric_cast* error)
    {
        hbt((std.bad_cast*)error);
    }

    /// <summary>
    /// EmptyHook and EmptyHookAlt have empty bodies and do nothing.
    /// </summary>
    internal static void EmptyHook()
    {
    }

    internal static void EmptyHookAlt()
    {
    }

    internal static void ResetTupleHolder(boost.tuples.TupleHolder* record)
    {
        cgf((std.StringBuffer*)record, true, 0U);
    }

    /// <summary>
    /// A Tuple2 holds two string buffers, one at offset 0 and one at offset 24, and each is copied
    /// with CopyStringContent.
    /// </summary>
    internal static boost.tuples.Tuple2* CopyTuple2(boost.tuples.Tuple2* target, boost.tuples.Tuple2* source)
    {
        CopyStringContent((std.StringBuffer*)target, (std.StringBuffer*)source);
        CopyStringContent((std.StringBuffer*)((byte*)target + 24), (std.StringBuffer*)((byte*)source + 24));
        return target;
    }

    /// <summary>
    /// Passes the pointer stored in the second word of the version info to gzq.
    /// </summary>
    internal static void ReleaseVersionInfo(VersionInfo* info)
    {
        gzq((void*)*(int*)((byte*)info + 4));
    }

    internal static void ResetLongFilename(galmelor_foundation_classes_v1_0.MsiUtils.MsiFileInfo.LongFilename* record)
    {
        cgf((std.StringBuffer*)record, true, 0U);
    }

    /// <summary>
    /// Returns the longest run of equal characters that starts at any position of s and any
    /// position of p. The sizes come from offset 16, but each comparison continues until either
    /// string reaches its terminator, not until the stored size. For example, s = "abc" and p =
    /// "xbcd" give 2, from si = 1 and pi = 1 matching "bc". An empty s returns 0 without reading p,
    /// and an empty p leaves the result at 0.
    /// </summary>
    internal static uint matching_score(std.StringBuffer* s, std.StringBuffer* p)
    {
        uint res = 0U;
        uint ssize = (uint)(*(int*)((byte*)s + 16));
        if ((0U < ssize))
        {
            uint psize = (uint)(*(int*)((byte*)p + 16));
            for (uint si = 0U; si < ssize; si++)
            {
                for (uint pi = 0U; pi < psize; pi++)
                {
                    char* sbegin = GetCharAt(s, si);
                    char* pc = GetCharAt(p, pi);
                    uint score = 0U;
                    while (sbegin[score] != 0 && pc[score] != 0 && sbegin[score] == pc[score])
                    {
                        score++;
                    }

                    if ((score>res))
                    {
                        res = score;
                    }

                }

            }

        }

        return (uint)(res);
    }

    /// <summary>
    /// Zeroes the size (offset 16) and capacity (offset 20), calls cfy with false and zero, and
    /// then copies all of _Right through cfw, with the count uint.MaxValue meaning "to the end".
    /// </summary>
    internal static std.BitVector* CopyBitVector(
        std.BitVector* bits, std.BitVector* _Right)
    {
        *(int*)((byte*)bits + 16) = 0;
        *(int*)((byte*)bits + 20) = 0;
        cfy(bits, false, 0U);
        cfw(bits, _Right, 0U, uint.MaxValue);
        return bits;
    }

    /// <summary>
    /// Uses the same zero-and-cfy preparation as CopyBitVector without copying anything afterwards.
    /// </summary>
    internal static std.BitVector* ResetBitVector(
        std.BitVector* bits)
    {
        *(int*)((byte*)bits + 16) = 0;
        *(int*)((byte*)bits + 20) = 0;
        cfy(bits, false, 0U);
        return bits;
    }

    /// <summary>
    /// Prepares bits as empty, then moves _Right's contents in through AssignBitVectorFrom, which
    /// leaves _Right reset.
    /// </summary>
    internal static std.BitVector* AssignBitVector(
        std.BitVector* bits, std.BitVector* _Right)
    {
        *(int*)((byte*)bits + 16) = 0;
        *(int*)((byte*)bits + 20) = 0;
        cfy(bits, false, 0U);
        AssignBitVectorFrom(bits, _Right);
        return bits;
    }

    /// <summary>
    /// For this byte buffer, a capacity of 16 or more means the data is on the heap at the pointer
    /// in word 0; below 16 it is stored inline at the start. Both sizes come from offset 16 and are
    /// passed to cri.
    /// </summary>
    internal static int CompareBitVector(
        std.BitVector* x, std.BitVector* _Right)
    {
        uint rightSize = (uint)(*(int*)((byte*)_Right + 16));
        sbyte* Rptr = (16U <= (uint)(*(int*)((byte*)_Right + 20))) ? (sbyte*)*(int*)_Right : (sbyte*)_Right;
        return (int)(cri(x, 0U, (uint)(*(int*)((byte*)x + 16)), Rptr, rightSize));
    }

    /// <summary>
    /// Finds the length of _Ptr by scanning to its terminator, so "ab" gives 2 and an empty string
    /// gives 0, then compares the whole of x with it through cri.
    /// </summary>
    internal static int CompareCString(
        std.BitVector* x, sbyte* _Ptr)
    {
        uint _Off;
        if ((0==*_Ptr))
        {
            _Off = (uint)(0);
        }
        else
        {
            sbyte* _S = _Ptr;
            do
            {
                _S++;
            }
            while (0!=*_S);

            _Off = (uint)(_S - _Ptr);
        }

        return (int)(cri(x, 0U, (uint)(*(int*)((byte*)x + 16)), _Ptr, _Off));
    }

    /// <summary>
    /// Reads 16-bit values at offsets 12 and 14 of the record.
    /// </summary>
    internal static char GetFirstWord(
        std.StringRecord* record)
    {
        return (char)(*(ushort*)((byte*)record + 12));
    }

    internal static char GetSecondWord(
        std.StringRecord* record)
    {
        return (char)(*(ushort*)((byte*)record + 14));
    }

    /// <summary>
    /// Zeroes size and capacity, then calls cgf with false and zero. The Assign helpers below all
    /// prepare their target this way before filling it.
    /// </summary>
    internal static std.StringBuffer* ResetString(
        std.StringBuffer* str)
    {
        *(int*)((byte*)str + 16) = 0;
        *(int*)((byte*)str + 20) = 0;
        cgf(str, false, 0U);
        return str;
    }

    /// <summary>
    /// Once str is prepared, cgd copies exactly _Count characters from _Ptr, so embedded
    /// terminators inside that count are kept.
    /// </summary>
    internal static std.StringBuffer* AssignBuffer(
        std.StringBuffer* str, char* _Ptr, uint _Count)
    {
        *(int*)((byte*)str + 16) = 0;
        *(int*)((byte*)str + 20) = 0;
        cgf(str, false, 0U);
        cgd(str, _Ptr, _Count);
        return str;
    }

    /// <summary>
    /// The length is counted up to the first zero character, for example 3 for "abc"; cgd then
    /// copies that many characters.
    /// </summary>
    internal static std.StringBuffer* AssignCString(
        std.StringBuffer* str, char* _Ptr)
    {
        *(int*)((byte*)str + 16) = 0;
        *(int*)((byte*)str + 20) = 0;
        cgf(str, false, 0U);
        uint _Off;
        if ((0==*_Ptr))
        {
            _Off = (uint)(0);
        }
        else
        {
            char* _S = _Ptr;
            do
            {
                _S++;
            }
            while (0!=*_S);

            _Off = (uint)(_S-_Ptr);
        }

        cgd(str, _Ptr, _Off);
        return str;
    }

    /// <summary>
    /// Moves _Right into the freshly emptied str, so _Right is left reset by MoveAssignString.
    /// </summary>
    internal static std.StringBuffer* AssignString(
        std.StringBuffer* str, std.StringBuffer* _Right)
    {
        *(int*)((byte*)str + 16) = 0;
        *(int*)((byte*)str + 20) = 0;
        cgf(str, false, 0U);
        MoveAssignString(str, _Right);
        return str;
    }

    /// <summary>
    /// The identity check stops a self-assignment from clearing the string before it is moved into
    /// itself. Unlike AssignString, the old contents are passed to cgf with true first.
    /// </summary>
    internal static std.StringBuffer* ReplaceWithString(
        std.StringBuffer* _Left, std.StringBuffer* _Right)
    {
        if (_Left != _Right)
        {
            cgf(_Left, true, 0U);
            MoveAssignString(_Left, _Right);
        }

        return _Left;
    }

    /// <summary>
    /// Copies all of _Right through cgd with offset 0 and count uint.MaxValue; copying a buffer
    /// onto itself is skipped.
    /// </summary>
    internal static std.StringBuffer* CopyStringContent(
        std.StringBuffer* _Left, std.StringBuffer* _Right)
    {
        if (_Left != _Right)
        {
            cgd(_Left, _Right, 0U, uint.MaxValue);
        }

        return _Left;
    }

    /// <summary>
    /// There is no self check here; _Ptr is measured to its terminator and handed to cgd.
    /// </summary>
    internal static std.StringBuffer* ReplaceWithCString(
        std.StringBuffer* _Left, char* _Ptr)
    {
        uint _Off;
        if ((0==*_Ptr))
        {
            _Off = (uint)(0);
        }
        else
        {
            char* _S = _Ptr;
            do
            {
                _S++;
            }
            while (0!=*_S);

            _Off = (uint)(_S-_Ptr);
        }

        return cgd(_Left, _Ptr, _Off);
    }

    /// <summary>
    /// Appends the whole of _Right through crr, from offset 0 with count uint.MaxValue.
    /// AppendStringRange below does the same.
    /// </summary>
    internal static std.StringBuffer* AppendString(
        std.StringBuffer* _Left, std.StringBuffer* _Right)
    {
        return crr(_Left, _Right, 0U, uint.MaxValue);
    }

    /// <summary>
    /// Measures _Ptr to its terminator, then appends that many characters; an empty string appends
    /// zero characters.
    /// </summary>
    internal static std.StringBuffer* AppendCString(
        std.StringBuffer* _Left, char* _Ptr)
    {
        uint _Off;
        if ((0==*_Ptr))
        {
            _Off = (uint)(0);
        }
        else
        {
            char* _S = _Ptr;
            do
            {
                _S++;
            }
            while (0!=*_S);

            _Off = (uint)(_S-_Ptr);
        }

        return crr(_Left, _Ptr, _Off);
    }

    /// <summary>
    /// The count comes before the character, so this appends one copy of _Ch.
    /// </summary>
    internal static std.StringBuffer* AppendChar(
        std.StringBuffer* _Left, char _Ch)
    {
        return crr(_Left, 1U, _Ch);
    }

    /// <summary>
    /// For wide strings the inline limit is 8 characters: a capacity of 8 or more means the
    /// characters are on the heap at the pointer in word 0. For example, capacity 7 reads inline,
    /// and capacity 8 follows the pointer. No bounds check is made on _Off.
    /// </summary>
    internal static char* GetCharAt(
        std.StringBuffer* x, uint _Off)
    {
        char* data = (8U <= (uint)(*(int*)((byte*)x + 20))) ? (char*)*(int*)x : (char*)x;
        return data + _Off;
    }

    /// <summary>
    /// Acts only when the new capacity is at least the current length and differs from the current
    /// capacity. After cgs succeeds, the length is restored and a terminator is written at that
    /// index, re-choosing inline or heap storage because cgs may have moved the data. For example,
    /// length 5 with capacity 7 reserved to 20 ends with data[5] = 0 in the new storage.
    /// </summary>
    internal static void ReserveString(
        std.StringBuffer* x, uint _Newcap)
    {
        uint oldlen = (uint)(*(int*)((byte*)x + 16));
        if (oldlen <= _Newcap && *(int*)((byte*)x + 20) != (int)_Newcap)
        {
            if (cgs(x, _Newcap, true))
            {
                *(int*)((byte*)x + 16) = (int)oldlen;
                char* data = (8U <= (uint)(*(int*)((byte*)x + 20))) ? (char*)*(int*)x : (char*)x;
                data[oldlen] = (char)0;
            }
        }
    }

    /// <summary>
    /// A string is empty when its size at offset 16 is zero.
    /// </summary>
    internal static bool IsStringEmpty(
        std.StringBuffer* x)
    {
        return *(int*)((byte*)x + 16) == 0;
    }

    /// <summary>
    /// Stores the container's address as a 32-bit value in the owner's first word.
    /// </summary>
    internal static std.ContainerRef* SetContainerOwner(
        std.ContainerRef* owner, std.StringBuffer* _Cont)
    {
        *(int*)owner = (int)_Cont;
        return owner;
    }

    internal static boost.exception_detail.ErrorInfoPtr* ResetErrorInfo(
        boost.exception_detail.ErrorInfoPtr* info)
    {
        *(int*)info = 0;
        return info;
    }

    /// <summary>
    /// Passes the container pointer taken from x to cxj together with info.
    /// </summary>
    internal static boost.exception_detail.ErrorInfoPtr* CopyErrorInfo(
        boost.exception_detail.ErrorInfoPtr* info, boost.exception_detail.ErrorInfoPtr* x)
    {
        cxj(info, (boost.exception_detail.error_info_container*)*(int*)x);
        return info;
    }

    internal static boost.exception_detail.error_info_container* GetErrorInfoContainer(
        boost.exception_detail.ErrorInfoPtr* info)
    {
        return (boost.exception_detail.error_info_container*)*(int*)info;
    }

    /// <summary>
    /// Folds the _Wcscoll result to -1, 0 or 1, so -5 gives -1 and 7 gives 1. The locale data used
    /// is at offset 8 of collation.
    /// </summary>
    internal static int CompareCollated(
        std.CollationHelper* collation, char* _First1, char* _Last1, char* _First2, char* _Last2)
    {
        int res;
        int cres = _Wcscoll(_First1, _Last1, _First2, _Last2, (_Collvec*)((byte*)collation + 8));
        if ((cres<0))
        {
            res = (int)(-1);
        }
        else
        {
            res = (cres==0) ? 0 : 1;
        }

        return (int)(res);
    }

    /// <summary>
    /// Applies FNV-1a over the raw bytes of the wide-character range, starting from the offset
    /// basis and multiplying by the FNV prime after each XOR. The byte count is twice the character
    /// count, so a one-character range runs two rounds and an empty range returns the basis.
    /// </summary>
    internal static int ComputeFnvHash(
        std.CollationHelper* collation, char* _First, char* _Last)
    {
        uint key = 2166136261U;
        uint size = (uint)((_Last - _First) * 2);
        for (uint i = 0U; i < size; i++)
        {
            key = (((byte*)_First)[i] ^ key) * 16777619U;
        }

        return (int)(key);
    }

    /// <summary>
    /// Zeroes both words, then stores dmi's result in word 0. The Map, Set, Hash and Vector init
    /// helpers follow the same pattern with their own allocator call.
    /// </summary>
    internal static std.ListHead* InitListHead(
        std.ListHead* head)
    {
        *(int*)head = 0;
        *(int*)((byte*)head + 4) = 0;
        *(int*)head = (int)dmi((std.ListAllocator*)head);
        return head;
    }

    internal static std.HashHead* InitHashHead(
        std.HashHead* head)
    {
        *(int*)head = 0;
        *(int*)((byte*)head + 4) = 0;
        *(int*)head = (int)dml((std.HashAllocator*)head);
        return head;
    }

    /// <summary>
    /// Copies only the first word, the node pointer, into result.
    /// </summary>
    internal static std.NodeRef* CopyNodeRef(
        std.NodeHandle* node, std.NodeRef* result)
    {
        *(int*)result = *(int*)node;
        return result;
    }

    internal static uint GetHandleValue(
        galmelor_foundation_classes_v1_0.HandleHolder* holder)
    {
        return (uint)(*(int*)holder);
    }

    /// <summary>
    /// Closes the held handle when it is nonzero before storing the new value from h.
    /// </summary>
    internal static void ReplaceHandle(
        galmelor_foundation_classes_v1_0.HandleHolder* holder, uint* h)
    {
        uint current = (uint)(*(int*)holder);
        if (current != 0U)
        {
            MsiCloseHandle(current);
            *(int*)holder = 0;
        }

        *(int*)holder = *(int*)h;
    }

    /// <summary>
    /// The As…View helpers return their argument unchanged.
    /// </summary>
    internal static boost.NjView* AsNjView(boost.NjView* view)
    {
        return view;
    }

    internal static boost.NkView* AsNkView(boost.NkView* view)
    {
        return view;
    }

    internal static boost.NlView* AsNlView(boost.NlView* view)
    {
        return view;
    }

    internal static boost.NmView* AsNmView(boost.NmView* view)
    {
        return view;
    }

    internal static boost.NnView* AsNnView(boost.NnView* view)
    {
        return view;
    }

    internal static boost.NoView* AsNoView(boost.NoView* view)
    {
        return view;
    }

    internal static boost.NpView* AsNpView(boost.NpView* view)
    {
        return view;
    }

    internal static boost.NqView* AsNqView(boost.NqView* view)
    {
        return view;
    }

    internal static boost.NrView* AsNrView(boost.NrView* view)
    {
        return view;
    }

    internal static std.StringBuffer* AsStringBuffer(
        galmelor_foundation_classes_v1_0.MsiUtils.MsiFileInfo* info)
    {
        return (std.StringBuffer*)info;
    }

    internal static std.MapHead* InitMapHead(
        std.MapHead* head)
    {
        *(int*)head = 0;
        *(int*)((byte*)head + 4) = 0;
        *(int*)head = (int)dmo((std.MapAllocator*)head);
        return head;
    }

    internal static std.SetHead* InitSetHead(
        std.SetHead* head)
    {
        *(int*)head = 0;
        *(int*)((byte*)head + 4) = 0;
        *(int*)head = (int)dmr((std.SetAllocator*)head);
        return head;
    }

    internal static std.NodeRef* CopyNodeAlias(
        std.NodeAlias* node, std.NodeRef* result)
    {
        *(int*)result = *(int*)node;
        return result;
    }

    internal static std.ValueEntry* InsertHashEntry(
        std.HashTable* table, std.ValueEntry* result, std.StringBuffer* _Keyval)
    {
        cyr(table, result, _Keyval);
        return result;
    }

    internal static boost.tuples.Tuple2* ResetTuple2(
        boost.tuples.Tuple2* tuple)
    {
        cyw((boost.tuples.Tuple3*)tuple);
        return tuple;
    }

    internal static boost.tuples.Tuple3* CopyTuple3(
        boost.tuples.Tuple3* target, boost.tuples.Tuple3* u)
    {
        CopyStringContent((std.StringBuffer*)target, (std.StringBuffer*)u);
        CopyStringContent((std.StringBuffer*)((byte*)target + 24), (std.StringBuffer*)((byte*)u + 24));
        return target;
    }

    /// <summary>
    /// A byte range keeps its begin pointer in word 0 and its end pointer in word 1; length is end
    /// minus begin, and the range is empty when they are equal.
    /// </summary>
    internal static uint GetRangeLength(
        std.ByteRange* range)
    {
        return (uint)(*(int*)((byte*)range + 4) - *(int*)range);
    }

    internal static bool IsRangeEmpty(
        std.ByteRange* range)
    {
        return *(int*)range == *(int*)((byte*)range + 4);
    }

    /// <summary>
    /// Adds _Pos to the begin pointer without checking the end, so callers must keep _Pos below
    /// GetRangeLength.
    /// </summary>
    internal static byte* GetRangeAt(
        std.ByteRange* range, uint _Pos)
    {
        return (byte*)(*(int*)range + (int)_Pos);
    }

    internal static std.PosRef* CopyPosSource(
        std.PosSource* source, std.PosRef* result)
    {
        *(int*)result = *(int*)source;
        return result;
    }

    /// <summary>
    /// The holder keeps a single raw pointer in word 0; ReleaseHolder passes it to gzq, and
    /// IsHolderNull tests it against zero.
    /// </summary>
    internal static boost.Holder* SetHolderPointer(
        boost.Holder* holder, sbyte* p)
    {
        *(int*)holder = (int)p;
        return holder;
    }

    internal static void ReleaseHolder(
        boost.Holder* holder)
    {
        gzq((void*)*(int*)holder);
    }

    internal static sbyte* GetHolderPointer(
        boost.Holder* holder)
    {
        return (sbyte*)*(int*)holder;
    }

    internal static bool IsHolderNull(
        boost.Holder* holder)
    {
        return *(int*)holder == 0;
    }

    internal static std.VectorBase* InitVectorBase(
        std.VectorBase* vector)
    {
        *(int*)vector = 0;
        *(int*)((byte*)vector + 4) = 0;
        *(int*)vector = (int)dnf((std.VectorAllocator*)vector);
        return vector;
    }

    /// <summary>
    /// Hands both vectors to czg as array bases.
    /// </summary>
    internal static std.VectorBase* MoveAssignVector(
        std.VectorBase* vector, std.VectorBase* _Right)
    {
        czg((std.ArrayBase*)vector, (std.ArrayBase*)_Right);
        return vector;
    }

    internal static std.ArrayPtr* CopyArrayPtr(
        std.ArrayBase* array, std.ArrayPtr* result)
    {
        *(int*)result = *(int*)array;
        return result;
    }

    /// <summary>
    /// Returns the second word of the array base.
    /// </summary>
    internal static uint GetArraySize(
        std.ArrayBase* array)
    {
        return (uint)(*(int*)((byte*)array + 4));
    }

    /// <summary>
    /// Zeroes the three words of the store: begin at 0, end at 4 and capacity end at 8.
    /// </summary>
    internal static std.ListStore* InitListStore(
        std.ListStore* store)
    {
        *(int*)store = 0;
        *(int*)((byte*)store + 4) = 0;
        *(int*)((byte*)store + 8) = 0;
        return store;
    }

    /// <summary>
    /// Elements are 24-byte string buffers. If _Val points into the store's own storage, its index
    /// is saved before any growth, because czr may move the storage; the source is then found again
    /// from the new base. For example, a _Val 48 bytes past begin gives index 2. The end slot is
    /// prepared as an empty string, the value is moved into it with MoveAssignString, which leaves
    /// the source reset, and the end advances by 24.
    /// </summary>
    internal static void InsertListItem(
        std.ListStore* store, std.StringBuffer* _Val)
    {
        uint last = (uint)(*(int*)((byte*)store + 4));
        bool inside = (uint)_Val < last && (uint)(*(int*)store) <= (uint)_Val;
        int index = inside ? ((int)_Val - *(int*)store) / 24 : 0;
        if ((int)last == *(int*)((byte*)store + 8))
        {
            czr(store, 1U);
        }

        std.StringBuffer* source = inside ? (std.StringBuffer*)(*(int*)store + index * 24) : _Val;
        std.StringBuffer* target = (std.StringBuffer*)*(int*)((byte*)store + 4);
        if (target != null)
        {
            *(int*)((byte*)target + 16) = 0;
            *(int*)((byte*)target + 20) = 0;
            cgf(target, false, 0U);
            MoveAssignString(target, source);
        }

        *(int*)((byte*)store + 4) = *(int*)((byte*)store + 4) + 24;
    }

    /// <summary>
    /// Passes the store to czs.
    /// </summary>
    internal static void ClearListStore(
        std.ListStore* store)
    {
        czs(store);
    }

    /// <summary>
    /// Begin and end iterators are the raw begin and end pointers; AdvanceIter steps 24 bytes, one
    /// string buffer, and IterNotEqual compares the pointers.
    /// </summary>
    internal static std.ItemRef* GetListBegin(
        std.ListStore* store, std.ItemRef* result)
    {
        *(int*)result = *(int*)store;
        return result;
    }

    internal static std.ItemRef* GetListEnd(
        std.ListStore* store, std.ItemRef* result)
    {
        *(int*)result = *(int*)((byte*)store + 4);
        return result;
    }

    internal static std.StringBuffer* GetIterItem(
        std.ItemIter* _Where)
    {
        return (std.StringBuffer*)*(int*)_Where;
    }

    internal static std.ItemIter* AdvanceIter(
        std.ItemIter* _Where)
    {
        *(int*)_Where = *(int*)_Where + 24;
        return _Where;
    }

    internal static bool IterNotEqual(
        std.ItemIter* _Where, std.ItemIter* _Right)
    {
        return *(int*)_Where != *(int*)_Right;
    }

    /// <summary>
    /// Follows the pointer in word 0 and returns the address 16 bytes into that node.
    /// </summary>
    internal static std.ListRef* GetTreeHeader(
        std.TreeHeader* header)
    {
        return (std.ListRef*)(*(int*)header + 16);
    }

    /// <summary>
    /// Passes the header to dab as a tree root.
    /// </summary>
    internal static std.TreeHeader* ResetTreeHeader(
        std.TreeHeader* header)
    {
        dab((std.TreeRoot*)header);
        return header;
    }

    /// <summary>
    /// Tree iterators and value entries compare equal only when their first words, the node
    /// pointers, match.
    /// </summary>
    internal static bool IterEqual(
        std.TreeHeader* header, std.TreeHeader* _Right)
    {
        return *(int*)header == *(int*)_Right;
    }

    internal static bool IterNotEqualTree(
        std.TreeHeader* header, std.TreeHeader* _Right)
    {
        return *(int*)header != *(int*)_Right;
    }

    internal static bool ValueEqual(
        std.ValueEntry* entry, std.ValueEntry* _Right)
    {
        return *(int*)entry == *(int*)_Right;
    }

    internal static bool ValueNotEqual(
        std.ValueEntry* entry, std.ValueEntry* _Right)
    {
        return *(int*)entry != *(int*)_Right;
    }

    internal static boost.Flag* ClearFlag(
        boost.Flag* flag)
    {
        *(sbyte*)flag = 0;
        return flag;
    }

    /// <summary>
    /// Writes zero only when the flag byte is nonzero, so a clear flag is never written.
    /// </summary>
    internal static void ClearFlagIfSet(
        boost.Flag* flag)
    {
        if (*(byte*)flag != 0)
        {
            *(sbyte*)flag = 0;
        }

    }

    /// <summary>
    /// The hashed file object sits 4 bytes after the flag.
    /// </summary>
    internal static HashedFile* GetHashedFile(
        boost.Flag* flag)
    {
        return (HashedFile*)((byte*)flag + 4);
    }

    /// <summary>
    /// As with the tree header, this follows the pointer in word 0 and adds 16 bytes;
    /// GetArrayPtrValue does the same from an array pointer.
    /// </summary>
    internal static std.HashBucketRef* GetHashBucket(
        std.HashBase* hash)
    {
        return (std.HashBucketRef*)(*(int*)hash + 16);
    }

    internal static std.HashBase* ResetHashBase(
        std.HashBase* hash)
    {
        dal((std.HashTableBase*)hash);
        return hash;
    }

    internal static bool HashBaseNotEqual(
        std.HashBase* hash, std.HashBase* _Right)
    {
        return *(int*)hash != *(int*)_Right;
    }

    internal static std.HashBucketRef* GetArrayPtrValue(
        std.ArrayPtr* pointer)
    {
        return (std.HashBucketRef*)(*(int*)pointer + 16);
    }

    /// <summary>
    /// Prepares name as an empty string, then copies all of long_file_name into it through cgd.
    /// </summary>
    internal static galmelor_foundation_classes_v1_0.MsiUtils.MsiFileInfo.LongFilename* AssignLongFilename(
        galmelor_foundation_classes_v1_0.MsiUtils.MsiFileInfo.LongFilename* name, std.StringBuffer* long_file_name)
    {
        *(int*)((byte*)name + 16) = 0;
        *(int*)((byte*)name + 20) = 0;
        cgf((std.StringBuffer*)name, false, 0U);
        cgd((std.StringBuffer*)name, long_file_name, 0U, uint.MaxValue);
        return name;
    }

    internal static bool PosEqual(
        std.PosRef* position, std.PosRef* _Right)
    {
        return *(int*)position == *(int*)_Right;
    }

    internal static ShellLinkHolder* ResetShellLinkHolder(
        ShellLinkHolder* holder)
    {
        *(int*)holder = 0;
        return holder;
    }

    /// <summary>
    /// When the stored interface pointer is null, a COM error with the fixed code is raised through
    /// _com_issue_error instead of returning null. GetPersistFile does the same.
    /// </summary>
    internal static IShellLinkW* GetShellLink(
        ShellLinkHolder* holder)
    {
        uint pointer = (uint)(*(int*)holder);
        if (pointer == 0U)
        {
            _com_issue_error(-2147467261);
        }

        return (IShellLinkW*)pointer;
    }

    internal static IPersistFile* GetPersistFile(
        FileHolder* holder)
    {
        uint pointer = (uint)(*(int*)holder);
        if (pointer == 0U)
        {
            _com_issue_error(-2147467261);
        }

        return (IPersistFile*)pointer;
    }

    /// <summary>
    /// The error, version and owner holders all keep a single raw pointer in word 0.
    /// </summary>
    internal static boost.ErrorHolder* SetErrorHolder(
        boost.ErrorHolder* holder, MemoryMappedFile* p)
    {
        *(int*)holder = (int)p;
        return holder;
    }

    internal static MemoryMappedFile* GetErrorHolder(
        boost.ErrorHolder* holder)
    {
        return (MemoryMappedFile*)*(int*)holder;
    }

    internal static boost.VersionHolder* SetVersionHolder(
        boost.VersionHolder* holder, VersionInfo* p)
    {
        *(int*)holder = (int)p;
        return holder;
    }

    internal static void ReleaseVersionHolder(
        boost.VersionHolder* holder)
    {
        // Passes the held VersionInfo pointer to dqx.
        dqx((VersionInfo*)*(int*)holder);
    }

    internal static VersionInfo* GetVersionHolder(
        boost.VersionHolder* holder)
    {
        return (VersionInfo*)*(int*)holder;
    }

    /// <summary>
    /// Each Delete helper calls delete on the pointer stored in the owner's first word.
    /// </summary>
    internal static void DeleteOu(
        std.OuPtr* owner)
    {
        delete((void*)*(int*)owner);
    }

    internal static void DeleteOw(
        std.OwPtr* owner)
    {
        delete((void*)*(int*)owner);
    }

    internal static void DeleteOx(
        std.OxPtr* owner)
    {
        delete((void*)*(int*)owner);
    }

    internal static void DeleteOy(
        std.OyPtr* owner)
    {
        delete((void*)*(int*)owner);
    }

    internal static void DeletePc(
        std.PcPtr* owner)
    {
        delete((void*)*(int*)owner);
    }

    /// <summary>
    /// Zeroes the first two words and stores hcc(true) at offset 8. ReleaseLocaleFacet and
    /// ReleasePk pass that same slot at offset 8 to cjq.
    /// </summary>
    internal static std.LocaleFacet* InitLocaleFacet(
        std.LocaleFacet* facet)
    {
        *(int*)facet = 0;
        *(int*)((byte*)facet + 4) = 0;
        *(int*)((byte*)facet + 8) = (int)hcc(true);
        return facet;
    }

    internal static void ReleaseLocaleFacet(
        std.LocaleFacet* facet)
    {
        cjq((std.locale*)((byte*)facet + 8));
    }

    internal static void DeletePe(
        std.PePtr* owner)
    {
        delete((void*)*(int*)owner);
    }

    internal static void DeletePf(
        std.PfPtr* owner)
    {
        delete((void*)*(int*)owner);
    }

    internal static void DeletePg(
        std.PgPtr* owner)
    {
        delete((void*)*(int*)owner);
    }

    internal static void DeletePh(
        std.PhPtr* owner)
    {
        delete((void*)*(int*)owner);
    }

    internal static void DeletePj(
        std.PjPtr* owner)
    {
        delete((void*)*(int*)owner);
    }

    internal static void ReleasePk(
        std.PkFacet* facet)
    {
        cjq((std.locale*)((byte*)facet + 8));
    }

    /// <summary>
    /// This is the byte form of MoveAssignString, with an inline limit of 16. An inline source
    /// copies size + 1 bytes, including the terminator, so a size of 3 moves 4 bytes. A heap source
    /// gives its pointer to bits and has its own pointer zeroed. Size and capacity are then copied,
    /// and _Right is handed to cfy. The copy is skipped only if size + 1 wraps to zero.
    /// </summary>
    internal static void AssignBitVectorFrom(
        std.BitVector* bits, std.BitVector* _Right)
    {
        if ((uint)(*(int*)((byte*)_Right + 20)) < 16U)
        {
            uint count = (uint)(*(int*)((byte*)_Right + 16) + 1);
            if (count != 0U)
            {
                memmove((void*)bits, (void*)_Right, count);
            }

        }
        else
        {
            if (bits != null)
            {
                *(int*)bits = *(int*)_Right;
            }

            *(int*)_Right = 0;
        }

        *(int*)((byte*)bits + 16) = *(int*)((byte*)_Right + 16);
        *(int*)((byte*)bits + 20) = *(int*)((byte*)_Right + 20);
        cfy(_Right, false, 0U);
    }

    /// <summary>
    /// Returns the second argument and never reads the first.
    /// </summary>
    internal static std.UnusedTag* PassThroughUnused(
        std.UnusedTag* first, std.UnusedTag* second)
    {
        return second;
    }

    /// <summary>
    /// Passes the pointers at offsets 8, 16 and 20 of the record to gzq, one after another.
    /// </summary>
    internal static void ReleaseStringRecord(
        std.StringRecord* record)
    {
        gzq((void*)*(int*)((byte*)record + 8));
        gzq((void*)*(int*)((byte*)record + 16));
        gzq((void*)*(int*)((byte*)record + 20));
    }

    /// <summary>
    /// Prepares str as empty, then copies _Count characters of _Right starting at _Roff through
    /// cgd.
    /// </summary>
    internal static std.StringBuffer* AssignSubstring(
        std.StringBuffer* str, std.StringBuffer* _Right, uint _Roff, uint _Count, std.Allocator* _Al)
    {
        *(int*)((byte*)str + 16) = 0;
        *(int*)((byte*)str + 20) = 0;
        cgf(str, false, 0U);
        cgd(str, _Right, _Roff, _Count);
        return str;
    }

    /// <summary>
    /// Prepares str as empty, then has cgd fill it with _Count copies of _Ch.
    /// </summary>
    internal static std.StringBuffer* AssignRepeatedChar(
        std.StringBuffer* str, uint _Count, char _Ch)
    {
        *(int*)((byte*)str + 16) = 0;
        *(int*)((byte*)str + 20) = 0;
        cgf(str, false, 0U);
        cgd(str, _Count, _Ch);
        return str;
    }

    /// <summary>
    /// An inline source, with capacity below 8, is copied as size + 1 wide characters, which is
    /// count &lt;&lt; 1 bytes, so a size of 3 moves 8 bytes. A heap source gives its pointer to x,
    /// and y's pointer is set to zero so the two do not share the block. Size and capacity are then
    /// copied, and y is handed to cgf with false and zero.
    /// </summary>
    internal static void MoveAssignString(
        std.StringBuffer* x, std.StringBuffer* y)
    {
        if (((uint)(*(int*)((byte*)y + 20)) < 8U))
        {
            uint count = (uint)(*(int*)((byte*)y + 16) + 1);
            if (count != 0U)
            {
                memmove((void*)x, (void*)y, count << 1);
            }

        }
        else
        {
            if (x!=null)
            {
                *(int*)x = *(int*)y;
            }

            *(int*)y = 0;
        }

        *(int*)((byte*)x + 16) = *(int*)((byte*)y + 16);
        *(int*)((byte*)x + 20) = *(int*)((byte*)y + 20);
        cgf(y, false, 0U);
    }

    internal static std.StringBuffer* AppendStringRange(
        std.StringBuffer* _Left, std.StringBuffer* _Right)
    {
        return crr(_Left, _Right, 0U, uint.MaxValue);
    }

    /// <summary>
    /// Same measure-then-append steps as AppendCString.
    /// </summary>
    internal static std.StringBuffer* AppendCStringRange(
        std.StringBuffer* _Left, char* _Ptr)
    {
        uint _Off;
        if ((0==*_Ptr))
        {
            _Off = (uint)(0);
        }
        else
        {
            char* _S = _Ptr;
            do
            {
                _S++;
            }
            while (0!=*_S);

            _Off = (uint)(_S-_Ptr);
        }

        return crr(_Left, _Ptr, _Off);
    }

    /// <summary>
    /// Unlike AssignString, this does not empty x first; it copies all of y into x through cgd with
    /// offset 0 and count uint.MaxValue.
    /// </summary>
    internal static std.StringBuffer* AssignStringRange(
        std.StringBuffer* x, std.StringBuffer* y)
    {
        return cgd(x, y, 0U, uint.MaxValue);
    }
} // Module1
