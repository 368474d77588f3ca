-- Removes the cached dependencies that rest on the relationships {RELATIONSHIP_IDS}.
DELETE FROM [dbo].[rel_relationship_cache]
WHERE [prov_rel_id_l] IN ({RELATIONSHIP_IDS}) OR [res_rel_id] IN ({RELATIONSHIP_IDS}) OR [prov_rel_id_r] IN ({RELATIONSHIP_IDS})
