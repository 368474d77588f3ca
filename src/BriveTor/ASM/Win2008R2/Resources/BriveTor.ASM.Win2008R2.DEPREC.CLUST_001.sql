-- The files that call the cluster functions deprecated with Windows Server 2008 failover clustering.
SELECT DISTINCT mf.[application_id], mf.[long_filename], mf.[target_path], mf.[version], mf.[version_number], fn.[name]
FROM [dbo].[msi_file] mf
INNER JOIN [dbo].[asm_fileinfo] af ON mf.[file_hash] = af.[hash]
INNER JOIN [dbo].[asm_fileinfo_import_function] iff ON iff.[fileinfo_id] = af.[fileinfo_id]
INNER JOIN [dbo].[asm_function] fn ON fn.[function_id] = iff.[function_id]
WHERE mf.[application_id] IN ({APP_IDS})
AND fn.[name] IN ('ClusterResourceTypeControl', 'ClusterResourceTypeControlA', 'ClusterResourceTypeControlW', 'CreateClusterResourceType', 'CreateClusterResourceTypeA', 'CreateClusterResourceTypeW', 'DeleteClusterResourceType', 'DeleteClusterResourceTypeA', 'DeleteClusterResourceTypeW', 'ClusterRegCreateKey', 'ClusterRegCreateKeyA', 'ClusterRegCreateKeyW', 'ClusterRegOpenKey', 'ClusterRegOpenKeyA', 'ClusterRegOpenKeyW', 'SetClusterQuorumResource', 'SetClusterQuorumResourceA', 'SetClusterQuorumResourceW', 'GetClusterQuorumResource', 'GetClusterQuorumResourceA', 'GetClusterQuorumResourceW', 'ClusterNetworkControl', 'ClusterNetworkControlA', 'ClusterNetworkControlW')
ORDER BY mf.[application_id], mf.[long_filename]
