/*
 * Maps application source categories between the Objects.Application enum and the integer ids that
 * asm_source_category reports within a transaction. It also declares a serializable bundle of
 * fields for attaching extra data to an application.
 */
using System;
using System.Data.SqlClient;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.Common.Exceptions;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.StoredProcedure;

namespace BriveTor.ASM.BusinessLogic
{
    internal class SourceCategoryEnumConverter
    {
        /// <summary>
        /// Each enum member maps to the id returned by its asm_source_category accessor. A value
        /// outside the five named members, such as a cast integer, reaches the default branch and
        /// throws ASMException.
        /// </summary>
        public static int Convert(Transaction tr, Objects.Application.SourceCategoryEnum category)
        {
            switch (category)
            {
                case Objects.Application.SourceCategoryEnum.Packaged:
                    {
                        return asm_source_category.Packaged(tr.DBL_Transaction);
                    }
                case Objects.Application.SourceCategoryEnum.Cached:
                    {
                        return asm_source_category.Cached(tr.DBL_Transaction);
                    }
                case Objects.Application.SourceCategoryEnum.Snapshot:
                    {
                        return asm_source_category.Snapshot(tr.DBL_Transaction);
                    }
                case Objects.Application.SourceCategoryEnum.WebApplication:
                    {
                        return asm_source_category.WebApplication(tr.DBL_Transaction);
                    }
                case Objects.Application.SourceCategoryEnum.Unknown:
                    {
                        return asm_source_category.Unknown(tr.DBL_Transaction);
                    }
                default:
                    throw new ASMException("An unknown SourceCategoryEnum value was specified");
            }
        }

        /// <summary>
        /// Tests the id against each category in turn, starting with Packaged, and calls the
        /// accessor for every test. The first match wins, and an id that matches none throws
        /// ASMException.
        /// </summary>
        public static Objects.Application.SourceCategoryEnum Convert(Transaction tr, int category)
        {
            if (category == asm_source_category.Packaged(tr.DBL_Transaction))
            {
                return Objects.Application.SourceCategoryEnum.Packaged;
            }
            if (category == asm_source_category.Cached(tr.DBL_Transaction))
            {
                return Objects.Application.SourceCategoryEnum.Cached;
            }
            if (category == asm_source_category.Snapshot(tr.DBL_Transaction))
            {
                return Objects.Application.SourceCategoryEnum.Snapshot;
            }
            if (category == asm_source_category.WebApplication(tr.DBL_Transaction))
            {
                return Objects.Application.SourceCategoryEnum.WebApplication;
            }
            if (category == asm_source_category.Unknown(tr.DBL_Transaction))
            {
                return Objects.Application.SourceCategoryEnum.Unknown;
            }
            throw new ASMException("An unknown SourceCategoryEnum value was retrieved from the database");

        }

    }

    /// <summary>
    /// Plain public fields with no behaviour. The Serializable attribute lets binary and similar
    /// serializers copy every field, including the raw data bytes.
    /// </summary>
    [Serializable]
    public class AttachExtraDataParams
    {
        public string token;
        public string guid_identifier;
        public string identifier;
        public string context;
        public string src_path;
        public byte[] data;
    }

}
