-- Rebuilds the cached dependencies of the applications the braced condition names (or, with it made "application_id IS
-- NULL", of the OS): an actor that an application (or OS entity) provides (left) relates to a resource actor, which the
-- provider on the right provides, where one does.
SELECT DISTINCT prov_actor_l.[application_id]
INTO        #apps
FROM        [dbo].[rel_actor] AS prov_actor_l
WHERE       {prov_actor_l.application_id IN ({APP_IDS})}

DELETE      c
FROM        [dbo].[rel_relationship_cache] AS c
WHERE       EXISTS (SELECT * FROM #apps AS a WHERE a.[application_id] = c.[prov_app_id_l] OR (a.[application_id] IS NULL AND c.[prov_app_id_l] IS NULL))

INSERT INTO [dbo].[rel_relationship_cache] ([prov_app_id_l], [prov_entity_id_l], [prov_rel_id_l], [res_actor_id_l], [res_rel_id], [res_actor_id_r], [prov_app_id_r], [prov_entity_id_r], [prov_rel_id_r])
SELECT      prov_actor_l.[application_id], prov_actor_l.[entity_id], prov_l.[relates_to_id],
            res.[left_actor_id], res.[relates_to_id], res.[right_actor_id],
            prov_actor_r.[application_id], prov_actor_r.[entity_id], prov_r.[relates_to_id]
FROM        [dbo].[rel_relates_to] AS res
INNER JOIN  [dbo].[rel_relation_definition] AS res_def ON res_def.[relation_definition_id] = res.[relation_definition_id] AND res_def.[identifier] <> N'ProviderRelationship'
INNER JOIN  [dbo].[rel_relates_to] AS prov_l ON prov_l.[right_actor_id] = res.[left_actor_id]
INNER JOIN  [dbo].[rel_relation_definition] AS prov_def_l ON prov_def_l.[relation_definition_id] = prov_l.[relation_definition_id] AND prov_def_l.[identifier] = N'ProviderRelationship'
INNER JOIN  [dbo].[rel_actor] AS prov_actor_l ON prov_actor_l.[actor_id] = prov_l.[left_actor_id]
INNER JOIN  #apps AS a ON a.[application_id] = prov_actor_l.[application_id] OR (a.[application_id] IS NULL AND prov_actor_l.[application_id] IS NULL)
LEFT JOIN   [dbo].[rel_relates_to] AS prov_r
            ON prov_r.[right_actor_id] = res.[right_actor_id]
            AND prov_r.[relation_definition_id] IN (SELECT [relation_definition_id] FROM [dbo].[rel_relation_definition] WHERE [identifier] = N'ProviderRelationship')
LEFT JOIN   [dbo].[rel_actor] AS prov_actor_r ON prov_actor_r.[actor_id] = prov_r.[left_actor_id]

DROP TABLE #apps
