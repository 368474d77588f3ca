using System;

using OPENAPPTYPE = System.Int32;
using UINT = System.UInt32;
using LANGID = System.UInt16;

namespace BriveTor.MSI {
}
