/*
 * Each call opens its own SqlConnection and builds a SqlCommand in PrepareCommand, then disposes
 * both. ExecuteDataset fills all result sets into a new DataSet. ExecuteNonQuery returns the count
 * of affected rows. The object[] overload keeps only elements that are SqlParameter objects.
 * Parameters are cleared from the command in finally. A SqlParameter can belong to only one
 * collection, so clearing lets the caller reuse its objects for another command.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace WebClub.DAL
{
    /// <summary>
    /// The project's data access: runs a stored procedure or a statement on SQL Server through System.Data.SqlClient.
    /// The caller's own SqlParameter objects are attached, so output values come back on them.
    /// </summary>
    public sealed class DataHelper
    {
        /// <summary>
        /// Private, so the class is used only through its static methods.
        /// </summary>
        private DataHelper()
        {
        }

        public static DataSet ExecuteDataset(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            DataSet ds = new DataSet();
            using (SqlConnection LobjConnection = new SqlConnection(connectionString))
            using (SqlCommand LobjCommand = PrepareCommand(LobjConnection, commandType, commandText, commandParameters))
            {
                try
                {
                    LobjConnection.Open();
                    using (SqlDataAdapter LobjAdapter = new SqlDataAdapter(LobjCommand))
                    {
                        // Fill names the tables Table, Table1 and so on, one per result set.
                        LobjAdapter.Fill(ds);
                    }
                }
                finally
                {
                    LobjCommand.Parameters.Clear();
                }
            }
            return ds;
        }

        public static DataSet ExecuteDataset(string connectionString, string spName, params object[] parameterValues)
        {
            // A null array gives no parameters. An element that is not a SqlParameter becomes null
            // here and is skipped by PrepareCommand.
            SqlParameter[] LarrParams = new SqlParameter[parameterValues == null ? 0 : parameterValues.Length];
            for (int I = 0; I < LarrParams.Length; I++)
            {
                LarrParams[I] = parameterValues[I] as SqlParameter;
            }
            return ExecuteDataset(connectionString, CommandType.StoredProcedure, spName, LarrParams);
        }

        public static int ExecuteNonQuery(string connectionString, CommandType commandType, string commandText, params SqlParameter[] commandParameters)
        {
            using (SqlConnection LobjConnection = new SqlConnection(connectionString))
            using (SqlCommand LobjCommand = PrepareCommand(LobjConnection, commandType, commandText, commandParameters))
            {
                try
                {
                    LobjConnection.Open();
                    // The return happens inside try, so the finally still detaches the parameters.
                    // The count is -1 when the server reports none.
                    return LobjCommand.ExecuteNonQuery();
                }
                finally
                {
                    LobjCommand.Parameters.Clear();
                }
            }
        }

        private static SqlCommand PrepareCommand(SqlConnection LobjConnection, CommandType commandType, string commandText, SqlParameter[] commandParameters)
        {
            SqlCommand LobjCommand = new SqlCommand(commandText, LobjConnection);
            LobjCommand.CommandType = commandType;
            if (commandParameters != null)
            {
                foreach (SqlParameter LobjParam in commandParameters)
                {
                    // Null entries are skipped, not sent.
                    if (LobjParam == null)
                    {
                        continue;
                    }
                    // A null input value would count as not supplied, so it is replaced with
                    // DBNull to send SQL NULL. This changes the caller's parameter object; output
                    // parameters keep null.
                    if (LobjParam.Value == null && (LobjParam.Direction == ParameterDirection.Input || LobjParam.Direction == ParameterDirection.InputOutput))
                    {
                        LobjParam.Value = DBNull.Value;
                    }
                    LobjCommand.Parameters.Add(LobjParam);
                }
            }
            return LobjCommand;
        }
    }
}
