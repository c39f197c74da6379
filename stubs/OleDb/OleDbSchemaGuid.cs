// Replacement for the Jet 4.0 / ACE 12.0 OLE DB providers (Windows only) behind System.Data.OleDb,
// compiled into the program as source so that it stands in for the framework's classes (CS0436):
// the schema row sets OleDbConnection.GetOleDbSchemaTable gives.
using System;

namespace System.Data.OleDb
{
    /// <summary>
    /// Names the schema row sets the replacement gives.
    /// </summary>
    public sealed class OleDbSchemaGuid
    {
        /// <summary>
        /// One row a table (TABLE_NAME, TABLE_TYPE): a worksheet, or a text file of the folder.
        /// Restrictions: catalog, schema, table name, table type.
        /// </summary>
        public static readonly Guid Tables = new Guid("2ba36957-05f8-4901-bfa0-6f8b69ebf4b5");

        /// <summary>
        /// One row a column (TABLE_NAME, COLUMN_NAME, ORDINAL_POSITION, DATA_TYPE). Restrictions:
        /// catalog, schema, table name, column name.
        /// </summary>
        public static readonly Guid Columns = new Guid("2e30e6db-54f6-4f0e-89c5-c9fb01fd6989");

        private OleDbSchemaGuid()
        {
        }
    }
}
