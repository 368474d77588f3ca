namespace BriveTor.ASM.Common.WebServices {
    
    
    /// <summary>
    /// The RAG of a RAG attribute as AttributeValue.RagValue holds it.
    /// </summary>
    public enum AttributeRAG {
        
        /// <remarks/>
        Red = 11600,
        
        /// <remarks/>
        Amber = 6000,
        
        /// <remarks/>
        Green = 400,
        
        /// <remarks/>
        Unknown = 150,
    }
}
