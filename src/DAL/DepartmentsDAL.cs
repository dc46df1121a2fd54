/*
 * Declares stored procedure names for reading and changing departments over BaseDataAccess, with a
 * per-instance affected-row counter.
 */
using Common.Data;
using System.Data.SqlClient;

namespace DAL
{
public class DepartmentsDAL : BaseDataAccess
{
private const string SP_GET_DEPARTMENTS = "sp_get_Departments";
private const string SP_GET_ALL_DEPARTMENTS = "sp_get_all_Departments";
private const string SP_INSERT_UPDATE_DELETE_DEPARTMENTS = "sp_insert_update_delete_Departments";

 private  int _rowAffected = 0;
}
}
