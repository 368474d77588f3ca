namespace WebCapture.Storage
{
    /// <summary>
    /// The kind of captured content a PageManifest describes; each is kept in its own folder of the ContentStore.
    /// </summary>
    public enum ManifestType
    {
        /// <summary>
        /// Page manifests go to Rendered\Pages, also the fallback in GetManifestPath.
        /// </summary>
        Page,
        Script,
        StyleSheet,
        Transform
    }
}
