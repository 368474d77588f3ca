/*
 * Maps attribute data types to display labels and maps RAG values to the integer scores that CSV
 * import reads back.
 */
using System.Collections.Generic;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Common.Client
{
    public static class EnumResources
    {
        private static Dictionary<AttributeDataType, string> _attributeDataTypeText;

        public static Dictionary<AttributeDataType, string> AttributeDataTypeText
        {
            get
            {
                // Built on the first read and kept in the field, so later reads return the same
                // dictionary.
                return _attributeDataTypeText ?? (_attributeDataTypeText = new Dictionary<AttributeDataType, string>()
                {
                    {AttributeDataType.STRING, "Text"},
                    {AttributeDataType.LIST, "List"},
                    {AttributeDataType.BOOLEAN, "Yes/No"},
                    {AttributeDataType.FLOAT, "Number"},
                    {AttributeDataType.DATE, "Date"},
                    {AttributeDataType.RAG, "RAG"}
                });
            }
        }

        /// <summary>
        /// Red gives 11600, Amber 6000, Green 400 and Unknown 150; any other value gives 0. CSV
        /// import maps 11600, 6000 and 400 back to the same colours, but 150 is not one of its
        /// codes.
        /// </summary>
        public static int RAGToInt(RAG rag)
        {
            switch (rag)
            {
                case RAG.Red:
                    return 11600;
                case RAG.Amber:
                    return 6000;
                case RAG.Green:
                    return 400;
                case RAG.Unknown:
                    return 150;
                default:
                    return 0;
            }
        }
    }
}
