namespace BriveTor.ASM.Common.WebServices {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "0.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://vendor.example/lanronia/schemas/XmlBinaryChunker")]
    [System.Xml.Serialization.XmlRootAttribute("root", Namespace="http://vendor.example/lanronia/schemas/XmlBinaryChunker", IsNullable=false)]
    public partial class xmlBinaryChunkerOut {
        
        private long sizeField;
        
        private byte[][] chunkField;
        
        /// <remarks/>
        public long size {
            get {
                return this.sizeField;
            }
            set {
                this.sizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("chunk", DataType="base64Binary")]
        public byte[][] chunk {
            get {
                return this.chunkField;
            }
            set {
                this.chunkField = value;
            }
        }
    }
    
    /// <remarks/>
}
