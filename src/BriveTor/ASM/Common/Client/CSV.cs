/*
 * Loads a comma-separated file into a DataTable whose first record defines the columns and whose
 * later records become typed cell values. ConvertCSVtoDataTable checks that the file exists and
 * can be opened, then reads it with a quote-aware TextFieldParser. Each header cell goes through
 * GetColumnDetails to get a column name, a caption and a CLR type. Each data cell is converted
 * according to the type of the column at its position. Cells that are empty or fail to convert
 * keep the row's default value instead of raising an error.
 */
using Microsoft.VisualBasic.FileIO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using BriveTor.ASM.Common.Properties;
using BriveTor.ASM.Common.WebServices;

namespace BriveTor.ASM.Common.Client
{
    public class CSV
    {
        /// <summary>
        /// Throws ArgumentException when the file is missing. Returns null with error set when the
        /// file cannot be opened for reading. Otherwise it returns the table and leaves error
        /// empty.
        /// </summary>
        public static DataTable ConvertCSVtoDataTable(string csv_file, out string error)
        {
            error = "";
            if (!File.Exists(csv_file))
            {
                throw new ArgumentException(Resources.CSV_ConvertCSVtoDataTable_File_does_not_exist);
            }

            // The check opens and closes the file once, so it says nothing about the file's state
            // when the StreamReader opens it next.
            if (IsFileInUse(csv_file))
            {
                error = Resources.CSV_ConvertCSVtoDataTable_;
                return null;
            }

            string file = Path.GetFullPath(csv_file);
            DataTable dt = new DataTable();

            // The true argument lets the reader detect the encoding from a byte order mark.
            using (StreamReader sr = new StreamReader(file, true))
            {

                TextFieldParser parser = new TextFieldParser(sr);
                parser.TextFieldType = FieldType.Delimited;
                parser.SetDelimiters(",");
                // A quoted field may contain commas: a,"b,c" yields the two fields a and b,c.
                parser.HasFieldsEnclosedInQuotes = true;
                // Only the first record read is treated as the header; every later record is data.
                bool header = true;

                while (!parser.EndOfData)
                {
                    //Process row
                    string[] fields = parser.ReadFields();
                    if(header)
                    {
                        if (fields != null)
                            foreach (string f in fields)
                            {
                                string key;
                                string caption;
                                Type datatype;
                                // Columns are added in header order, so a data field's position
                                // selects its column.
                                GetColumnDetails(f, out key, out caption, out datatype);
                                DataColumn dc = new DataColumn(key)
                                {
                                    Caption = caption,
                                    DataType = datatype
                                };
                                dt.Columns.Add(dc);
                            }

                        header = false;
                    }
                    else 
                    {
                        // NewRow sets every column to its default, DBNull unless set otherwise,
                        // and that is the value empty or unconvertible cells keep.
                        DataRow dr = dt.NewRow();
                        int itemColumn = 0;
                        // The break at the end of the loop ignores fields past the last column.
                        // With three columns, a row ending in a trailing comma yields four fields
                        // and only three are read. A row with fewer fields leaves the remaining
                        // columns at their defaults.
                        if (fields != null)
                            foreach(string field in fields)
                            {
                                // column is the index before the increment, so after column 2 is
                                // handled itemColumn is 3.
                                int column = itemColumn++;
                                if (!string.IsNullOrEmpty(field))
                                {
                                    // Dates must match yyyy-MM-dd exactly; a day-first or
                                    // time-stamped value fails and the cell keeps its default.
                                    if (dt.Columns[column].DataType == typeof(DateTime))
                                    {
                                        DateTime outVal;
                                        if (DateTime.TryParseExact(field, "yyyy-MM-dd",
                                            CultureInfo.CurrentCulture, DateTimeStyles.None, out outVal))
                                        {
                                            dr[column] = outVal;
                                        }
                                    }
                                    else if (dt.Columns[column].DataType == typeof(RAG))
                                    {
                                        var ragstring = field;
                                        int raginteger;
                                        // Numeric codes become colour names: 0 or 400 give Green,
                                        // 5 or 6000 Amber, 10 or 11600 Red, and any other number
                                        // Invalid. 400, 6000 and 11600 are the values
                                        // EnumResources.RAGToInt produces. Non-numeric text is
                                        // kept unchanged and parsed as an enum name without regard
                                        // to case, e.g. amber.
                                        if (int.TryParse(ragstring, out raginteger))
                                        {
                                            switch (raginteger)
                                            {
                                                case 0:
                                                case 400:
                                                    ragstring = "Green";
                                                    break;
                                                case 5:
                                                case 6000:
                                                    ragstring = "Amber";
                                                    break;
                                                case 10:
                                                case 11600:
                                                    ragstring = "Red";
                                                    break;
                                                default:
                                                    ragstring = "Invalid";
                                                break;
                                            }
                                        }
                                        RAG outRAG;
                                        // When the resulting name is not a RAG member, the cell is
                                        // left unset.
                                        if (Enum.TryParse(ragstring, true, out outRAG))
                                        {
                                            dr[column] = outRAG;
                                        }
                                    }
                                    else if (dt.Columns[column].DataType == typeof(AttributeListValue))
                                    {
                                        // Stores the column name and the field joined by a colon:
                                        // column Colour with field Blue gives Colour:Blue.
                                        dr[column] = new AttributeListValue() {Value = string.Format("{0}:{1}", dt.Columns[column].ColumnName, field)};
                                    }
                                    else if (dt.Columns[column].DataType == typeof(int))
                                    {
                                        int outInt;
                                        if (int.TryParse(field, out outInt))
                                        {
                                            dr[column] = outInt;
                                        }
                                    }
                                    else if (dt.Columns[column].DataType == typeof(bool))
                                    {
                                        bool outBool;
                                        // bool.TryParse accepts true or false in any case. yes and
                                        // no are accepted as well, and any other text leaves the
                                        // cell unset.
                                        if (bool.TryParse(field, out outBool))
                                        {
                                            dr[column] = outBool;
                                        }
                                        else if (field.Equals("yes", StringComparison.CurrentCultureIgnoreCase)) 
                                        {
                                            dr[column] = true;
                                        }
                                        else if (field.Equals("no", StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            dr[column] = false;
                                        }
                                    }
                                    else
                                    {
                                        // Every other column type, string and float included, is
                                        // assigned the raw field text.
                                        dr[column] = field;
                                    }
                                }

                                //Break when we get to the last of the csv file data.
                                //This depends on teh number of columns in the csv containing null/empty text or commas (or symbols) that match the delimiter at the end of the line,
                                //and it depends also on whether each row of the csv file finishes with a delimiter or not, in which case a null field is created for the row by the TextFieldParser.
                                if (itemColumn == dr.ItemArray.Length)
                                    break;
                            } 

                        // The row is added even when every cell was empty or failed to convert.
                        dt.Rows.Add(dr);
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// Splits the header at colons. name:TYPE:caption gives a typed column: Due:DATE:Due date
        /// gives key Due, caption Due date and type DateTime. name:caption gives a string column.
        /// Parts after the third are ignored, so a caption cannot contain a colon.
        /// </summary>
        private static void GetColumnDetails(string importHeader, out string key, out string caption, out Type datatype)
        {
            var x = importHeader.Split(':');
            key = x[0];
            if (x.Length > 2)
            {
                caption = x[2];
                // Enum.Parse is case-sensitive here and throws ArgumentException for a name that
                // is not an AttributeDataType member. STRING and any member not listed in the
                // switch map to string.
                var type = (AttributeDataType) Enum.Parse(typeof (AttributeDataType), x[1]);
                switch (type)
                {
                    case AttributeDataType.FLOAT:
                        datatype = typeof (float);
                        break;
                    case AttributeDataType.DATE:
                        datatype = typeof (DateTime);
                        break;
                    case AttributeDataType.BOOLEAN:
                        datatype = typeof (bool);
                        break;
                    case AttributeDataType.RAG:
                        datatype = typeof (RAG);
                        break;
                    case AttributeDataType.LIST:
                        datatype = typeof (AttributeListValue);
                        break;
                    default:
                        datatype = typeof (string);
                        break;
                }
            }
            else
            {
                // A header with no colon has only one part, so reading x[1] throws
                // IndexOutOfRangeException.
                caption = x[1];
                datatype = typeof (string);
            }
        }


        /// <summary>
        /// Returns true only when opening for read throws IOException, which includes sharing
        /// violations. Other exceptions, such as UnauthorizedAccessException, reach the caller.
        /// </summary>
        private static bool IsFileInUse(string fileName)
        {
            bool inUse = false;
            try
            {
                using (File.OpenRead(fileName))
                {
                    //Nothing is inside here.
                }
            }

            catch (IOException)
            {
                inUse = true;
            }

            return inUse;
        }
    }
}
