-- Removes the actor when no relationship (nor cached one) names it.
DELETE FROM [dbo].[rel_actor]
WHERE       [actor_id] = {ACTOR_ID}
AND         NOT EXISTS (SELECT * FROM [dbo].[rel_relates_to] WHERE [left_actor_id] = {ACTOR_ID} OR [right_actor_id] = {ACTOR_ID})
AND         NOT EXISTS (SELECT * FROM [dbo].[rel_relationship_cache] WHERE [res_actor_id_l] = {ACTOR_ID} OR [res_actor_id_r] = {ACTOR_ID})
