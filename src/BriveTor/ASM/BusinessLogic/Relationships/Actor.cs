/*
 * Wraps rel_actor rows as typed actors that relationships point to: applications, files, CLSIDs,
 * COM classes, file infos, and registry or directory entries. Every subclass factory goes through
 * Actor.EnsureActorExists, which finds or creates a row matching application id, entity id, actor
 * type id and name. The factory then rewraps that row in the subclass. Actor type ids are read per
 * transaction from rel_actor_type, both when creating actors and when Convert maps an id back to
 * ActorTypeEnum.
 */
using System;
using System.Linq;
using System.Text;
using BriveTor.ASM.Common.BusinessLogic;
using BriveTor.ASM.Common.Exceptions;
using DELEntities = BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using System.Runtime.CompilerServices;

namespace BriveTor.ASM.BusinessLogic.Relationships
{
    public class Actor : Entity<rel_actor>
    {
        protected internal Actor(Transaction tr, long id)
            : base(tr, id)
        { }

        protected internal Actor(Transaction tr, DELEntities.rel_actor del_entity)
            : base(tr, del_entity)
        { }

        /// <summary>
        /// Find-or-create: the template row serves as the lookup filter and is inserted only when
        /// nothing matches. Repeated calls with the same four values return the same row, and when
        /// several rows match, the first is returned.
        /// </summary>
        internal static Actor EnsureActorExists(Transaction tr, int? application_id, int? entity_id, int actor_type_id, string name)
        {
            rel_actor tg_actor = new rel_actor();
            tg_actor.application_id = application_id;
            tg_actor.actor_type_id = actor_type_id;
            tg_actor.entity_id = entity_id;
            tg_actor.name = name;

            rel_actor[] actors = tg_actor.Lookup(tr);

            rel_actor actor;
            if (actors.Length == 0)
            {
                // The creation time is set only on the insert path, after the lookup, so an
                // existing actor keeps its stored time.
                tg_actor.creation_time = DateTime.UtcNow;
                tg_actor.Create(tr);
                actor = tg_actor;
            }
            else
                actor = actors[0];

            return new Actor(tr, actor);
        }

        /// <summary>
        /// A null wrapper, or one with no loaded row, gives null. The type id becomes ActorTypeEnum
        /// through ActorTypeDbIdToEnum, which reads the type table, so a live transaction is
        /// needed.
        /// </summary>
        internal static Objects.Relationships.Actor Convert(Actor src)
        {
            if (src == null || src.DELEntity == null)
                return null;

            return new Objects.Relationships.Actor()
            {
                ActorTypeId = ActorTypeDbIdToEnum(src.Transaction, src.DELEntity.actor_type_id),
                Id = src.DELEntity.actor_id,
                ApplicationId = src.DELEntity.application_id,
                EntityId = src.DELEntity.entity_id
            };
        }

        public static implicit operator Objects.Relationships.Actor(BriveTor.ASM.BusinessLogic.Relationships.Actor src)
        {
            return BriveTor.ASM.BusinessLogic.Relationships.Actor.Convert(src);
        }

        /// <summary>
        /// Compares the stored id against each rel_actor_type id fetched for this transaction and
        /// returns the enum member whose id matches. An id that matches none of the seven known
        /// types throws ASMException rather than returning a default.
        /// </summary>
        public static Objects.Relationships.Actor.ActorTypeEnum ActorTypeDbIdToEnum(Transaction tr, int actor_type_id)
        {
            if (actor_type_id == rel_actor_type.Application(tr))
                return BriveTor.ASM.BusinessLogic.Objects.Relationships.Actor.ActorTypeEnum.Application;
            if (actor_type_id == rel_actor_type.Class(tr))
                return BriveTor.ASM.BusinessLogic.Objects.Relationships.Actor.ActorTypeEnum.Class;
            if (actor_type_id == rel_actor_type.Clsid(tr))
                return BriveTor.ASM.BusinessLogic.Objects.Relationships.Actor.ActorTypeEnum.CLSID;
            if (actor_type_id == rel_actor_type.File(tr))
                return BriveTor.ASM.BusinessLogic.Objects.Relationships.Actor.ActorTypeEnum.File;
            if (actor_type_id == rel_actor_type.FileInfo(tr))
                return BriveTor.ASM.BusinessLogic.Objects.Relationships.Actor.ActorTypeEnum.FileInfo;
            if (actor_type_id == rel_actor_type.OSDirectoryFilename(tr))
                return Objects.Relationships.Actor.ActorTypeEnum.OSDirectoryFilename;
            if (actor_type_id == rel_actor_type.OSRegRootKeyValue(tr))
                return (BriveTor.ASM.BusinessLogic.Objects.Relationships.Actor.ActorTypeEnum.OSRegRootKeyValue);
            throw new BriveTor.ASM.Common.Exceptions.ASMException("ActorTypeEnum and rel_actor_type mismatch");
        }

        /// <summary>
        /// Hands the row's long key to the data layer, which decides whether the actor is orphaned
        /// and deletes it if so.
        /// </summary>
        internal void DeleteIfOrphaned()
        {
            DeleteIfOrphaned(Transaction, DELEntity.long_key_id);
        }

        internal static void DeleteIfOrphaned(Transaction tr, long id)
        {
            DELEntities.rel_actor.DeleteIfOrphaned(tr, id);
        }
    }

    /// <summary>
    /// An actor limited to the Application type. Every constructor compares the row's type id with
    /// the Application type id and throws ASMException on a mismatch, so an instance only ever
    /// wraps an application row.
    /// </summary>
    public class ApplicationActor : Actor
    {
        public ApplicationActor(Transaction tr, long id)
            : base(tr, id)
        { verify_application_actor(tr); }

        internal ApplicationActor(Transaction tr, DELEntities.rel_actor del_entity)
            : base(tr, del_entity)
        { verify_application_actor(tr); }

        private ApplicationActor(Transaction tr, Actor base_actor)
            : base(tr, base_actor.DELEntity)
        { verify_application_actor(tr); }

        private void verify_application_actor(Transaction tr)
        {
            if (DELEntity.actor_type_id != DataLayer.EntityLayer.rel_actor_type.Application(tr))
                throw new ASMException("An ApplicationActor was constructed from an actor entry that does not represent an application");
        }

        /// <summary>
        /// The sticky application id is used both as application id and as entity id, with no name,
        /// so repeated calls for one application find the same row.
        /// </summary>
        public static ApplicationActor EnsureActorExists(Transaction tr, BriveTor.ASM.Common.BusinessLogic.ApplicationId app_id)
        {
            Actor base_actor = Actor.EnsureActorExists(tr,
                (int)app_id.GetSticky(tr),
                (int)app_id.GetSticky(tr),
                DataLayer.EntityLayer.rel_actor_type.Application(tr),
                null);
            return new ApplicationActor(tr, base_actor);
        }

        internal static Objects.Relationships.ApplicationActor Convert(ApplicationActor src)
        {
            if (src == null || src.DELEntity == null)
                return null;

            // The double cast goes through Actor's implicit conversion to build the generic
            // business object, whose ApplicationId then seeds the ApplicationActor. This also runs
            // the type lookup in ActorTypeDbIdToEnum.
            Objects.Relationships.Actor a = (Objects.Relationships.Actor)(Actor)src;
            var toreturn = new Objects.Relationships.ApplicationActor(a.ApplicationId);
            return toreturn;
        }

        public static implicit operator Objects.Relationships.ApplicationActor(BriveTor.ASM.BusinessLogic.Relationships.ApplicationActor src)
        {
            return BriveTor.ASM.BusinessLogic.Relationships.ApplicationActor.Convert(src);
        }
    }

    /// <summary>
    /// An actor for a file: the entity id is the msi file id and the name is the file name. Unlike
    /// ApplicationActor, its constructors do not check the type id.
    /// </summary>
    public class FileActor : Actor
    {
        public FileActor(Transaction tr, long id)
            : base(tr, id)
        { }

        internal FileActor(Transaction tr, DELEntities.rel_actor del_entity)
            : base(tr, del_entity)
        { }

        /// <summary>
        /// The private constructors that take an Actor wrap the same underlying row as that actor.
        /// The subclass instance therefore refers to the row found or created by
        /// Actor.EnsureActorExists.
        /// </summary>
        private FileActor(Transaction tr, Actor base_actor)
            : base(tr, base_actor.DELEntity)
        { }

        public static FileActor EnsureActorExists(Transaction tr,
            Common.BusinessLogic.StickyApplicationId app_id,
            int? msi_file_id,
            string filename)
        {
            // The sticky application id is converted to int for the application id column. A null
            // msi_file_id leaves the entity id empty.
            Actor actor = Actor.EnsureActorExists(tr,
                (int)app_id,
                msi_file_id,
                DataLayer.EntityLayer.rel_actor_type.File(tr),
                filename);
            return new FileActor(tr, actor);
        }
    }

    /// <summary>
    /// An actor for a CLSID string that belongs to no application and no entity. The CLSID text and
    /// the Clsid type alone identify the row.
    /// </summary>
    public class ClsidActor : Actor
    {
        public ClsidActor(Transaction tr, long id)
            : base(tr, id)
        { }

        internal ClsidActor(Transaction tr, DELEntities.rel_actor del_entity)
            : base(tr, del_entity)
        { }

        private ClsidActor(Transaction tr, Actor base_actor)
            : base(tr, base_actor.DELEntity)
        { }


        public static ClsidActor EnsureActorExists(Transaction tr, string clsid)
        {
            Actor actor = Actor.EnsureActorExists(tr,
                null,
                null,
                DataLayer.EntityLayer.rel_actor_type.Clsid(tr),
                clsid);
            return new ClsidActor(tr, actor);
        }
    }

    /// <summary>
    /// An actor keyed by an asm_fileinfo id and a name, with no application id.
    /// </summary>
    public class FileInfoActor : Actor
    {
        public FileInfoActor(Transaction tr, long id)
            : base(tr, id)
        { }

        internal FileInfoActor(Transaction tr, DELEntities.rel_actor del_entity)
            : base(tr, del_entity)
        { }

        private FileInfoActor(Transaction tr, Actor base_actor)
            : base(tr, base_actor.DELEntity)
        { }

        public static FileInfoActor EnsureActorExists(Transaction tr, int? asm_fileinfo_id,
            string name)
        {
            Actor actor = Actor.EnsureActorExists(tr,
                null,
                asm_fileinfo_id,
                DataLayer.EntityLayer.rel_actor_type.FileInfo(tr),
                name);
            return new FileInfoActor(tr, actor);
        }
    }

    /// <summary>
    /// An actor for a COM class within an application: the sticky application id, the msi class id
    /// as entity id and the CLSID as name. Because it uses the Class type rather than Clsid, its
    /// row stays separate from a ClsidActor with the same CLSID.
    /// </summary>
    public class COMClassActor : Actor
    {
        public COMClassActor(Transaction tr, long id)
            : base(tr, id)
        { }

        internal COMClassActor(Transaction tr, DELEntities.rel_actor del_entity)
            : base(tr, del_entity)
        { }

        private COMClassActor(Transaction tr, Actor base_actor)
            : base(tr, base_actor.DELEntity)
        { }

        public static COMClassActor EnsureActorExists(Transaction tr, Common.BusinessLogic.StickyApplicationId app_id,
            int? msi_class_id,
            string clsid)
        {
            Actor actor = Actor.EnsureActorExists(tr,
                (int)app_id,
                msi_class_id,
                DataLayer.EntityLayer.rel_actor_type.Class(tr),
                clsid);
            return new COMClassActor(tr, actor);
        }
    }

    /// <summary>
    /// A registry actor keyed by entity id and name, with no application.
    /// </summary>
    public class OSRegRootKeyValueActor : Actor
    {
        public OSRegRootKeyValueActor(Transaction tr, long id)
            : base(tr, id)
        { }

        internal OSRegRootKeyValueActor(Transaction tr, DELEntities.rel_actor del_entity)
            : base(tr, del_entity)
        { }

        private OSRegRootKeyValueActor(Transaction tr, Actor base_actor)
            : base(tr, base_actor.DELEntity)
        { }

        public static OSRegRootKeyValueActor EnsureActorExists(Transaction tr,
            int? entity_id,
            string name)
        {
            Actor actor = Actor.EnsureActorExists(tr, null,
                 entity_id,
                DataLayer.EntityLayer.rel_actor_type.OSRegRootKeyValue(tr),
                name);
            return new OSRegRootKeyValueActor(tr, actor);
        }
    }

    /// <summary>
    /// A directory and file-name actor keyed by entity id and name, with no application.
    /// </summary>
    public class OSDirectoryFilename : Actor
    {
        public OSDirectoryFilename(Transaction tr, long id)
            : base(tr, id)
        { }

        internal OSDirectoryFilename(Transaction tr, DELEntities.rel_actor del_entity)
            : base(tr, del_entity)
        { }

        private OSDirectoryFilename(Transaction tr, Actor base_actor)
            : base(tr, base_actor.DELEntity)
        { }

        public static OSDirectoryFilename EnsureActorExists(Transaction tr,
            int? entity_id,
            string name)
        {
            Actor actor = Actor.EnsureActorExists(tr, null,
                 entity_id,
                DataLayer.EntityLayer.rel_actor_type.OSDirectoryFilename(tr),
                name);
            return new OSDirectoryFilename(tr, actor);
        }
    }
}
