/*
 * Identifies one party to a relationship by a long id, its kind, and optional application and
 * entity ids.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects.Relationships
{
    public class Actor
    {
        /// <summary>
        /// Application is member 0, so an Actor built without setting ActorTypeId is typed
        /// Application.
        /// </summary>
        public enum ActorTypeEnum
        {
            Application,
            File,
            Class,
            FileInfo,
            CLSID,
            OSDirectoryFilename,
            OSRegRootKeyValue
        }

        private long id;
        /// <summary>
        /// Both optional ids are nullable and read null until assigned.
        /// </summary>
        private int? _application_id;
        private ActorTypeEnum _actor_type_id;
        private int? _entity_id;

        public long Id
        {
            get { return id; }
            set { id = value; }
        }

        public int? ApplicationId
        {
            get { return _application_id; }
            set { _application_id = value; }
        }

        public ActorTypeEnum ActorTypeId
        {
            get { return _actor_type_id; }
            set { _actor_type_id = value; }
        }

        public int? EntityId
        {
            get { return _entity_id; }
            set { _entity_id = value; }
        }
    }
}
