/*
 * Wraps a stored compatibility comment row and turns it into the business-objects comment type,
 * adding a trust level looked up from the row's data source. A static cache, kept per database
 * configuration, maps source ids to TrustEnum values. Both constructors rebuild that map under a
 * lock on the type whenever the hash from data_source.Hash differs from the stored one, and
 * Convert reads the map under the same lock. Create writes a new row and returns a wrapper around
 * it, so creating a comment also refreshes the cache.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common;
using BriveTor.ASM.BusinessLogic.Objects;
using BriveTor.ASM.DataLayer.EntityLayer;
using ApplicationId = BriveTor.ASM.Common.BusinessLogic.ApplicationId;

namespace BriveTor.ASM.BusinessLogic
{
    internal class ApplicationCompatibilityComment : Entity<asm_compatibility_comment>
    {
        /// <summary>
        /// Loads the row by id through the base class, then refreshes the trust cache, as the
        /// row-taking constructor below also does.
        /// </summary>
        public ApplicationCompatibilityComment(Transaction tr, int id) :
            base(tr, id)
        {

            PopulateSourceTrustLookup(tr);
        }

        public ApplicationCompatibilityComment(Transaction tr, asm_compatibility_comment del_entity) :
            base(tr, del_entity)
        {
            this.PopulateSourceTrustLookup(tr);
        }

        private void PopulateSourceTrustLookup(Transaction tr)
        {
            // Load all source to trust maps
            // We base our cache on the DB primary keys to make sure we don't clash with anything else.
            lock (typeof(ApplicationCompatibilityComment))
            {
                string hash = data_source.Hash(tr);
                // The entry is kept per database configuration, so each database has its own map
                // and hash.
                CacheData data = _cached_data.DefaultTheDataIfMissing(tr.DBL_Transaction.DBConfiguration, new CacheData());

                //Can we still trust our cached tables or do we need to update them?
                if (string.IsNullOrEmpty(data._source_hash) || data._source_hash.CompareTo(hash) != 0)
                {
                    data._source_to_trust = new Dictionary<int, ASM.BusinessLogic.Objects.ApplicationCompatibilityComment.TrustEnum>();
                    data_source[] srcs = data_source.RetrieveAll(tr);
                    data_source_trust[] trusts = data_source_trust.RetrieveAll(tr);
                    foreach (data_source src in srcs)
                    {
                        foreach (data_source_trust trust in trusts)
                        {
                            // Sources join to trust rows on source_trust_id. A source with no
                            // matching trust row gets no entry, and Convert then reports a null
                            // trust. A source matched by two trust rows makes Add throw, and a
                            // trust name that is not a TrustEnum member makes Enum.Parse throw.
                            if (src.source_trust_id == trust.source_trust_id)
                            {
                                data._source_to_trust.Add(src.source_id, (ASM.BusinessLogic.Objects.ApplicationCompatibilityComment.TrustEnum)Enum.Parse(typeof(ASM.BusinessLogic.Objects.ApplicationCompatibilityComment.TrustEnum), trust.name));
                            }
                        }
                    }
                    // The hash is stored only after the whole map is built, so if parsing throws
                    // partway the old hash makes the next construction rebuild again.
                    data._source_hash = hash;
                }
            }
        }

        /// <summary>
        /// Shared by all instances and threads; both places that read it do so inside the lock on
        /// the type.
        /// </summary>
        private static PerDBCacheData<CacheData> _cached_data = new PerDBCacheData<CacheData>();

        /// <summary>
        /// Copies the status fields into a new row and stamps it with the current UTC time and the
        /// creating user's login. app_id is reduced to its sticky id and Value is stored as its
        /// integer. After the row is stored, a wrapper around it is returned.
        /// </summary>
        public static ApplicationCompatibilityComment Create(Transaction tr, int rule_module_id, ApplicationId app_id, ASM.BusinessLogic.Objects.ApplicationCompatibilityComment status, User creating_user)
        {
            asm_compatibility_comment comment = new asm_compatibility_comment();
            comment.sticky_application_id = (int)app_id.GetSticky(tr);
            comment.rule_module_id = rule_module_id;
            comment.comment = status.Comment;
            comment.created = DateTime.Now.ToUniversalTime();
            comment.description = status.Description;
            comment.login = creating_user.DELEntity.login;
            comment.name = status.Name;
            comment.rag = status.RAG;
            comment.value = (int)status.Value;
            comment.Create(tr);
            return (new ApplicationCompatibilityComment(tr, comment));
        }

        /// <summary>
        /// Copies the row's columns into a new business object. Trust is looked up only when the
        /// row has a source id. The cache is only read here; the constructors are where it is
        /// refreshed.
        /// </summary>
        public static ASM.BusinessLogic.Objects.ApplicationCompatibilityComment Convert(ApplicationCompatibilityComment src)
        {
            ASM.BusinessLogic.Objects.ApplicationCompatibilityComment dest = new ASM.BusinessLogic.Objects.ApplicationCompatibilityComment();
            dest.Id = src.DELEntity.key_id;
            dest.Comment = src.DELEntity.comment;
            dest.Created = src.DELEntity.created;
            dest.Description = src.DELEntity.description;
            dest.Login = src.DELEntity.login;
            dest.Name = src.DELEntity.name;
            dest.RAG = src.DELEntity.rag;
            dest.Value = (ASM.BusinessLogic.Objects.ApplicationCompatibilityComment.CompatibilityCommentEnum)(src.DELEntity.value);

            if (src.DELEntity.source_id != null)
            {
                // Find the trust for this comment
                lock (typeof(ApplicationCompatibilityComment))
                {
                    CacheData data = ApplicationCompatibilityComment._cached_data.DefaultTheDataIfMissing(src.Transaction.DBL_Transaction.DBConfiguration, new CacheData());
                    if (data._source_to_trust.ContainsKey((int)src.DELEntity.source_id))
                    {
                        dest.Trust = data._source_to_trust[(int)src.DELEntity.source_id];
                    }
                    else
                    {
                        // Default to the lowest trust level we can - none.
                        dest.Trust = null;
                    }
                }
            }

            return (dest);
        }

        public static implicit operator ASM.BusinessLogic.Objects.ApplicationCompatibilityComment(ApplicationCompatibilityComment src)
        {
            return (ApplicationCompatibilityComment.Convert(src));
        }

        /// <summary>
        /// Holds one database's trust map and the hash it was built from. The map starts empty, so
        /// lookups made before any load find nothing.
        /// </summary>
        private class CacheData
        {
            public string _source_hash;
            public Dictionary<int, ASM.BusinessLogic.Objects.ApplicationCompatibilityComment.TrustEnum> _source_to_trust = new Dictionary<int, ASM.BusinessLogic.Objects.ApplicationCompatibilityComment.TrustEnum>();
        }
    }
}
