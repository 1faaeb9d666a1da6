/*
 * Persists objects as serialized text in one SQLite table, one row per stored type keyed by that
 * type's full name. Most operations touch just the row for their own T. Access goes through a
 * lazily created singleton per closed generic type, whose connection comes from the platform's
 * IDataManager service. Every read, write and delete first calls IsTableExists, which creates the
 * table when it is missing, and then works under a lock. Exceptions are reported through
 * CommonUtils instead of thrown, and the method returns 0, an empty list, Guid.Empty or
 * default(T).
 */
using JaldeZo.Interfaces;
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace JaldeZo.Helpers
{
    public class DataManager<T> where T : new()
    {
        /// <summary>
        /// As a static field of a generic class, there is one lock object per T, so
        /// DataManager&lt;A&gt; and DataManager&lt;B&gt; never block each other.
        /// </summary>
        public static object SyncObject = new object();
        public SQLiteConnection dbConn;

        #region Ctor

        /// <summary>
        /// volatile keeps the unlocked first check in Instance from seeing a reference to an object
        /// whose construction has not finished.
        /// </summary>
        private static volatile DataManager<T> _instance;
        private static Type[] DataBaseTypes = null;


        public static DataManager<T> Instance
        {
            get
            {
                // Singleton pattern with double-check
                if (_instance == null)
                {
                    // Stop other threads
                    lock (SyncObject)
                    {
                        if (_instance == null)
                        {
                            _instance = new DataManager<T>();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// The constructor is public, but every method below works through Instance, so a
        /// separately constructed object still uses the singleton's connection.
        /// </summary>
        public DataManager()
        {
            dbConn = DependencyService.Get<IDataManager>().GetConnection();

        }
        #endregion
        public void CreateDB()
        {
            try
            {
                // CreateTable makes the table and the unique index on TableName when they are
                // missing. A failure is reported, not thrown.
                dbConn.CreateTable(typeof(DataManagerModel));
            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
            }
        }

        /// <summary>
        /// Because TableName is unique, InsertOrReplace with a fresh Guid replaces any existing row
        /// for T under SQLite's REPLACE conflict rule, so a type keeps at most one row. Returns 0
        /// when the table check fails or an exception is reported.
        /// </summary>
        public int Insert(T entity)
        {
            try
            {
                if (Instance.IsTableExists())
                {
                    var Model = new DataManagerModel();
                    Model.Id = Guid.NewGuid();
                    Model.TableName = typeof(T).FullName;
                    Model.TableValue = entity.Serialize();

                    lock (SyncObject)
                        return Instance.dbConn.InsertOrReplace(Model);
                }
                return 0;

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);

                return 0;

            }
        }
        /// <summary>
        /// Stores the whole list under the same key as the single-item overload, so the two
        /// overwrite each other. Read a list back with GetAll and a single item with Get, because
        /// each one deserializes only its own shape.
        /// </summary>
        public int Insert(List<T> entity)
        {
            try
            {
                if (Instance.IsTableExists())
                {
                    var Model = new DataManagerModel();
                    Model.Id = Guid.NewGuid();
                    Model.TableName = typeof(T).FullName;
                    Model.TableValue = entity.Serialize();

                    lock (SyncObject)
                        return Instance.dbConn.InsertOrReplace(Model);
                }
                return 0;

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);
                return 0;



            }
        }

        /// <summary>
        /// Deletes every row in the table, including the rows of all other types, not just T.
        /// </summary>
        public void DeleteAll()
        {
            try
            {

                if (Instance.IsTableExists())
                {

                    lock (SyncObject)
                    {
                        Instance.dbConn.DeleteAll<DataManagerModel>();
                    }
                }

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);

            }
        }

        /// <summary>
        /// Returns true both when the table already has columns and after calling CreateDB. Only an
        /// exception yields false, and that exception is not reported.
        /// </summary>
        public bool IsTableExists()
        {
            try
            {
                if (Instance.dbConn.GetTableInfo(nameof(DataManagerModel)).Count > 0) return true;
                else
                {
                    Instance.CreateDB();
                    return true;

                }
            }
            catch
            {
                return false;

            }

        }

        /// <summary>
        /// Removes the row with this primary key, whatever type it was stored for.
        /// </summary>
        public void DeleteById(string Id)
        {
            try
            {

                if (Instance.IsTableExists())
                {

                    lock (SyncObject)
                    {
                        Instance.dbConn.Delete<DataManagerModel>(Id);
                    }
                }

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);

            }
        }

        /// <summary>
        /// Removes T's row by first looking up its key through GetID.
        /// </summary>
        public void Delete()
        {
            try
            {

                if (Instance.IsTableExists())
                {

                    lock (SyncObject)
                    {
                        Instance.dbConn.Delete<DataManagerModel>(GetID());
                    }
                }

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);

            }
        }

        /// <summary>
        /// With no row for T, FirstOrDefault yields null and reading Id throws. The exception is
        /// reported and Guid.Empty is returned.
        /// </summary>
        public Guid GetID()
        {
            try
            {

                if (Instance.IsTableExists())
                {

                    lock (SyncObject)
                    {


                        return Instance.dbConn.Table<DataManagerModel>().Where(x => x.TableName == typeof(T).FullName).FirstOrDefault().Id;

                    }
                }

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);

            }
            return Guid.Empty;
        }

        public List<T> GetAll()
        {
            try
            {
                if (Instance.IsTableExists())
                {
                    lock (SyncObject)
                    {
                        var Model = Instance.dbConn.Table<DataManagerModel>().Where(x => x.TableName == typeof(T).FullName).FirstOrDefault();
                        if (Model != null && Model.TableValue != null)
                            return JsonConvert.DeserializeObject<List<T>>(Model.TableValue);

                    }
                }

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);

            }
            return new List<T>();
        }
        /// <summary>
        /// Counts the rows named for T. With TableName unique, the result is 0 or 1.
        /// </summary>
        public int Count()
        {
            try
            {
                if (Instance.IsTableExists())
                {
                    lock (SyncObject)
                    {

                        return Instance.dbConn.Table<DataManagerModel>().Where(x => x.TableName == typeof(T).FullName).Count();

                    }
                }

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);

            }
            return 0;
        }

        /// <summary>
        /// Returns default(T) when no row exists or its value is null. The stored text must be JSON
        /// for a single T, not the list written by the other Insert overload.
        /// </summary>
        public T Get()
        {
            try
            {
                if (Instance.IsTableExists())
                {
                    lock (SyncObject)
                    {
                        var Model = Instance.dbConn.Table<DataManagerModel>().Where(x => x.TableName == typeof(T).FullName).FirstOrDefault();
                        if (Model != null && Model.TableValue != null)
                            return JsonConvert.DeserializeObject<T>(Model.TableValue);

                    }
                }

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);

            }
            return default(T);
        }

        public T GetById(string Id)
        {
            try
            {
                if (Instance.IsTableExists())
                {
                    // Guid.Parse throws FormatException on malformed text, which falls into the
                    // catch and yields default(T). The query matches both the type name and the
                    // key.
                    var Key = Guid.Parse(Id);
                    lock (SyncObject)
                    {
                        var Model = Instance.dbConn.Table<DataManagerModel>().Where(x => x.TableName == typeof(T).FullName && x.Id == Key).FirstOrDefault();
                        if (Model != null && Model.TableValue != null)
                            return JsonConvert.DeserializeObject<T>(Model.TableValue);

                    }
                }

            }
            catch (Exception ex)
            {
                CommonUtils.ReportException(ex);

            }
            return default(T);
        }

    }

}
