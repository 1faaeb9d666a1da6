/*
 * One stored row: a Guid key, a unique type name and its serialized value.
 */
using SQLite;
using System;

namespace JaldeZo.Helpers
{
    public class DataManagerModel
    {
        [PrimaryKey]
        public Guid Id { get; set; }
        [Unique]
        public string TableName { get; set; }
        public string TableValue { get; set; }
    }
}
