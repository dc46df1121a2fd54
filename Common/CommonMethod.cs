using System;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace CRM.Common
{
    /// <summary>
    /// Helpers shared by the data-access classes.
    /// </summary>
    public class CommonMethod
    {
        /// <summary>
        /// The XmlSerializer text of an object or array, as the procedures' XML parameters take it.
        /// </summary>
        public static string GetXML(object obj, Type type)
        {
            XmlSerializer serializer = new XmlSerializer(type);
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, obj);
                return writer.ToString();
            }
        }

        /// <summary>
        /// The rows of one drop-down list, by its key.
        /// </summary>
        public static DataSet GetDropDownUtility(string key)
        {
            Database db = DatabaseFactory.CreateDatabase();
            return db.ExecuteDataSet(db.GetStoredProcCommand("proc_GetDropDownUtility", key));
        }
    }
}
