/*
 * An Actor fixed to the Application kind, with its entity id equal to its application id.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects.Relationships
{
    public class ApplicationActor : Actor
    {
        public ApplicationActor()
        {
        }

        /// <summary>
        /// A null argument leaves both ids null while still setting the kind.
        /// </summary>
        public ApplicationActor(Int32? application_id)
        {
            ActorTypeId = Actor.ActorTypeEnum.Application;
            ApplicationId = application_id;
            EntityId = application_id;
        }
    }
}
