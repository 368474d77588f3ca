-- ApplicationRelationship: the cached dependencies (rel_relationship_cache) of the applications {APP_IDS} (sticky ids),
-- each with its resource relationship's description and the kind of actor that provides the resource; the providers
-- that are files or registry values of the operating systems {OS_IDS} are left out.
SELECT      c.[prov_app_id_l], c.[prov_entity_id_l], c.[prov_rel_id_l], c.[res_actor_id_l], c.[res_rel_id], res.[details] AS [res_rel_description],
            c.[res_actor_id_r], c.[prov_app_id_r], c.[prov_entity_id_r], c.[prov_rel_id_r], t.[identifier] AS [prov_actor_type_identifier_r]
FROM        [dbo].[rel_relationship_cache] AS c
LEFT JOIN   [dbo].[rel_relates_to] AS res ON res.[relates_to_id] = c.[res_rel_id]
LEFT JOIN   [dbo].[rel_relates_to] AS prov ON prov.[relates_to_id] = c.[prov_rel_id_r]
LEFT JOIN   [dbo].[rel_actor] AS pa ON pa.[actor_id] = prov.[left_actor_id]
LEFT JOIN   [dbo].[rel_actor_type] AS t ON t.[actor_type_id] = pa.[actor_type_id]
WHERE       c.[prov_app_id_l] IN ({APP_IDS})
AND         NOT (t.[identifier] = N'snap_os_directory_filename' AND EXISTS (SELECT * FROM [dbo].[snap_os_directory_filename] AS odf
                 WHERE odf.[os_directory_filename_id] = c.[prov_entity_id_r] AND odf.[os_id] IN ({OS_IDS})))
AND         NOT (t.[identifier] = N'snap_os_regroot_regkey_regvalue' AND EXISTS (SELECT * FROM [dbo].[snap_os_regroot_regkey_regvalue] AS rv
                 WHERE rv.[os_regroot_regkey_regvalue_id] = c.[prov_entity_id_r] AND rv.[os_id] IN ({OS_IDS})))
ORDER BY    c.[prov_app_id_l], c.[res_actor_id_r]
