/*
 * Builds the MySqlDataAdapter for the patient table. SelectCommand reads every column, and the
 * update, insert and delete commands fill their ?-prefixed parameters from the same-named columns
 * of each DataRow. When the adapter's Update runs, ADO.NET chooses a command for each row from its
 * RowState: modified, added or deleted.
 */
using System;
using MySql.Data.MySqlClient;

namespace HolterDatabase.Model
{
    public class PatientSet : DatabaseSet
    {
        public override MySqlDataAdapter GetAdapter(MySqlConnection connection)
        {
            MySqlDataAdapter adapter = new MySqlDataAdapter();
            adapter.SelectCommand = new MySqlCommand("SELECT * FROM patient", connection);

            string sqlUpdate = "UPDATE patient SET FirstName=?FirstName, LastName=?LastName, BirthDate=?BirthDate, Adress=?Adress, Phone=?Phone WHERE Id=?Id ";
            MySqlCommand updateCommand = new MySqlCommand(sqlUpdate, connection);
            // The last argument names the source column, so each parameter is filled from that
            // column of the row being saved; 256, 10 and 20 are the parameter sizes.
            updateCommand.Parameters.Add("?FirstName", MySqlDbType.VarChar, 256, "FirstName");
            updateCommand.Parameters.Add("?LastName", MySqlDbType.VarChar, 256, "LastName");
            updateCommand.Parameters.Add("?BirthDate", MySqlDbType.Date, 10, "BirthDate");
            updateCommand.Parameters.Add("?Adress", MySqlDbType.VarChar, 256, "Adress");
            updateCommand.Parameters.Add("?Phone", MySqlDbType.VarChar, 20, "Phone");
            MySqlParameter updateParameter = updateCommand.Parameters.Add("?Id", MySqlDbType.Int32, 10, "Id");
            // Id is read from the row's original version, so the WHERE matches the stored record
            // even if Id was edited in the table.
            updateParameter.SourceVersion = System.Data.DataRowVersion.Original;
            adapter.UpdateCommand = updateCommand;

            // Id is not among the inserted columns, so no Id value is sent for new rows.
            string sqlInsert =
                @"INSERT INTO patient (FirstName, LastName, BirthDate, Adress, Phone) VALUES (?FirstName, ?LastName, ?BirthDate, ?Adress, ?Phone)";
            MySqlCommand insertCommand = new MySqlCommand(sqlInsert, connection);
            insertCommand.Parameters.Add("?FirstName", MySqlDbType.VarChar, 256, "FirstName");
            insertCommand.Parameters.Add("?LastName", MySqlDbType.VarChar, 256, "LastName");
            insertCommand.Parameters.Add("?BirthDate", MySqlDbType.Date, 10, "BirthDate");
            insertCommand.Parameters.Add("?Adress", MySqlDbType.VarChar, 256, "Adress");
            insertCommand.Parameters.Add("?Phone", MySqlDbType.VarChar, 20, "Phone");
            adapter.InsertCommand = insertCommand;

            MySqlCommand deleteCommand = new MySqlCommand("DELETE FROM patient WHERE patient.Id=?Id", connection);
            MySqlParameter parameterId = deleteCommand.Parameters.Add("?Id", MySqlDbType.Int32, 10, "Id");
            // A deleted DataRow keeps only its original version, so the Id must come from there.
            parameterId.SourceVersion = System.Data.DataRowVersion.Original;
            adapter.DeleteCommand = deleteCommand;

            return adapter;
        }
    }
}
