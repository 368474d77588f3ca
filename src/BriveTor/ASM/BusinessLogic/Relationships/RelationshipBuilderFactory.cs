/*
 * Declares the contracts for relationship builders: a builder takes file entities, a transaction,
 * a direction and a caller that exposes a poll interval and an idle callback for use while SQL
 * executes.
 */
using System;
using System.Collections.Generic;
using BriveTor.ASM.BusinessLogic.Relationships.Builders;

namespace BriveTor.ASM.BusinessLogic.Relationships
{
	public enum RelationshipDirectionEnum { DependsUpon, DependedUpon, Both }

	interface IBuilderCaller
	{
		TimeSpan SqlExecutingCallbackPollInterval { get; }
		BriveTor.ASM.DataLayer.BaseLayer.IdleDelegate SqlExecutingCallback { get; set; }
	}

	interface IRelationshipBuilder
	{
		string Name { get; }
		void BuildRelationships(System.Collections.Generic.IEnumerable<BriveTor.ASM.DataLayer.EntityLayer.asm_fileinfo> entities, BriveTor.ASM.Common.BusinessLogic.Transaction tr, RelationshipDirectionEnum relationshipDirectionEnum, IBuilderCaller relationshipBuilder);
	}
}
