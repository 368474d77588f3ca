using System;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;

namespace BriveTor.ASM.DataLayer.BaseLayer
{
    /// <summary>
    /// Summary description for SqlScripts.
    /// </summary>
    public sealed class SqlScripts
    {
        /// <summary>
        /// BriveTor namespace
        /// </summary>
        static readonly string mBriveTorNamespace = "BriveTor";
        public static string BriveTorNamespace
        {
            get
            {
                return SqlScripts.mBriveTorNamespace;
            }
        }
        /// <summary>
        /// Singleton Instance
        /// </summary>
        static SqlScripts mSingleton = null;
        /// <summary>
        /// Created on first access; the lock makes concurrent first calls share one instance.
        /// </summary>
        public static SqlScripts Singleton
        {
            get
            {
                lock(typeof(SqlScripts))
                {
                if (mSingleton == null)
                {
                    mSingleton = new SqlScripts();
                }
                return mSingleton;
                }
            }
        }

        /// <summary>
        /// A Cache with a table of namespaces and corresponding id, result of the sql
        /// recorded.
        /// </summary>
        ListDictionary mNamespaces = new ListDictionary();
        
        /// <summary>
        /// Singleton default constructor
        /// </summary>
        private SqlScripts()
        {
        }
        
        

        /// <summary>
        /// Imports an embedded sql file and adds to the memory cache, speeds it up
        /// calls with a null assembly will throw exceptions
        /// </summary>
        /// <param name="aSqlStream">path to a sql file containing brivetor sql statems</param>
        private int ImportSql(string aNamespace, Stream aSqlStream)
        {
            System.Collections.Generic.Dictionary<int, string> aSqlScripts = null;
            
            // A namespace imported again keeps its earlier scripts; ids read now are added, or
            // overwrite scripts with the same id.
            if (! mNamespaces.Contains(aNamespace))
            {
                aSqlScripts = new System.Collections.Generic.Dictionary<int, string>();
                mNamespaces[aNamespace] = aSqlScripts;
            }
            else
            {
                aSqlScripts = (System.Collections.Generic.Dictionary<int, string>)
                    mNamespaces[aNamespace];
            }

            // Disposing the reader also closes the caller's stream.
            using (StreamReader rd = new System.IO.StreamReader(
                       aSqlStream))
            {
                char[] aId = new char[8];
                string aIdNum = null;
                int aIdInt = 0;
                string aSql = null;

                // Each line is an 8-character hexadecimal id followed directly by the SQL, e.g.
                // "0000001A select 1" stores "select 1" under id 26.
                while (rd.Peek() >= 0)
                {
                    rd.Read(aId, 0, 8);
                    aIdNum = new string(aId);
                    aIdInt = Int32.Parse(aIdNum, System.Globalization.NumberStyles.AllowHexSpecifier);
                    aSql = rd.ReadLine();
                    aSqlScripts[aIdInt] = aSql.Trim();
                }
                // Returns the id of the last line read, or 0 for an empty stream.
                return aIdInt;
            }//end of loading embbed code
        }
        /// <summary>
        /// Loads into the reserved BriveTor namespace; only callers declared in the two listed
        /// types may do so, and any other caller gets NotSupportedException.
        /// </summary>
        public int BriveTorSql(Stream aSqlStream)
        {
            //only BriveTor users apart from ourselves..
            StackFrame frame = new StackFrame(1, true);
            // Frame 1 is the immediate caller of this method.
            MethodBase method = frame.GetMethod();
            List<string> mBriveTorNamespaces = new List<string>() 
                { "BriveTor.ASM.DataLayer.EntityLayer.Library", "BriveTor.ASM.DataLayer.BaseLayer.EntityBase" };
            if(! mBriveTorNamespaces.Contains(method.DeclaringType.FullName))
            {
                throw new NotSupportedException("cannot use BriveTor only routines");
            }
            
            return ImportSql(mBriveTorNamespace, aSqlStream);
        }
        /// <summary>
        /// sets the namespace and caches the sql from the specified stream
        /// the spec for cached sql is available in the namespace annotations
        /// </summary>
        /// <param name="aSqlStream"></param>
        public void CacheSql(string aNamespace, Stream aSqlStream)
        {
            // Compared case-insensitively, so any casing of the reserved namespace is refused.
            if (String.Compare(aNamespace, BriveTorNamespace, true) == 0)
            {
                //only BriveTor users apart from ourselves..
                throw new NotSupportedException("cannot use 'brivetor' as the namespace");
            }
            ImportSql(aNamespace, aSqlStream);
        }
        /// <summary>
        /// Returns null for an unknown namespace; an unknown id in a known namespace throws
        /// KeyNotFoundException.
        /// </summary>
        public string GetSqlScript(string aNamespace, int aScriptID)
        {
            if (mNamespaces.Contains(aNamespace))
            {
                System.Collections.Generic.Dictionary<int, string> aSqlScripts = mNamespaces[aNamespace]
                    as System.Collections.Generic.Dictionary<int, string>;
                if (aSqlScripts != null)
                {
                    return aSqlScripts[aScriptID];
                }

            }
            return null; //default
        }
    }//end of class
}//end of namespace
