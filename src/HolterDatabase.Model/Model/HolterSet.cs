/*
 * Builds a MySqlDataAdapter that reads holter exams joined with their patient and writes row
 * changes back to both tables. GetAdapter gives the adapter a select over the join, an update that
 * changes the patient row and then the holter row in one BEGIN/COMMIT batch, an insert that
 * creates a patient and then a holter row linked to it, and a delete that touches only the holter
 * table. Each parameter names a DataTable column, so the adapter fills it from every changed row
 * when Update runs.
 */
using System;
using System.Data;
using System.Windows;
using MySql.Data.MySqlClient;

namespace HolterDatabase.Model
{
    /// <summary>
    /// Supplies the holter-specific adapter through the DatabaseSet override.
    /// </summary>
    public class HolterSet : DatabaseSet
    {
        public override MySqlDataAdapter GetAdapter(MySqlConnection connection)
        {
            // Both tables have an Id column, so Fill renames the second one. Holter comes first in
            // SELECT *, so holter.Id stays "Id" and patient.Id becomes "Id1", which the update
            // parameters below depend on.
            MySqlDataAdapter MyDA = new MySqlDataAdapter("SELECT * FROM holter, patient where holter.PatientId = patient.Id", connection);

            // Both updates travel as one batch between BEGIN and COMMIT, so the patient and holter
            // changes are committed together.
            string updateStatement = "BEGIN;" +
            "UPDATE patient SET patient.FirstName=?FirstName, patient.LastName=?LastName, patient.BirthDate=?BirthDate, patient.Adress=?Adress, patient.Phone=?Phone WHERE patient.Id=?Id;" +
            "UPDATE holter SET holter.PatientId=?Id, holter.OutDate=?OutDate, holter.OutTime=?OutTime, holter.PlayDate=?PlayDate, holter.Indication=?Indication, holter.Treatment=?Treatment, holter.Doctor=?Doctor, holter.Comment=?Comment, holter.Conclusion=?Conclusion, holter.Payment=?Payment, holter.Validated=?Validated, holter.Duration=?Duration, holter.ReturnDate=?ReturnDate, holter.ExamNumber=?ExamNumber, holter.Internal=?Internal WHERE holter.Id=?IdHolter;" +
            "COMMIT";
            MySqlCommand updateCommand = new MySqlCommand(updateStatement, connection);
            // The last argument of each Add is the DataTable column whose value the adapter copies
            // into that parameter for each row.
            updateCommand.Parameters.Add("?FirstName", MySqlDbType.VarChar, 256, "FirstName");
            updateCommand.Parameters.Add("?LastName", MySqlDbType.VarChar, 256, "LastName");
            updateCommand.Parameters.Add("?BirthDate", MySqlDbType.Date, 10, "BirthDate");
            updateCommand.Parameters.Add("?Adress", MySqlDbType.VarChar, 256, "Adress");
            updateCommand.Parameters.Add("?Phone", MySqlDbType.VarChar, 20, "Phone");
            updateCommand.Parameters.Add("?OutDate", MySqlDbType.Date, 10, "OutDate");
            updateCommand.Parameters.Add("?OutTime", MySqlDbType.Time, 10, "OutTime");
            updateCommand.Parameters.Add("?PlayDate", MySqlDbType.Date, 10, "PlayDate");
            updateCommand.Parameters.Add("?Indication", MySqlDbType.VarChar, 256, "Indication");
            updateCommand.Parameters.Add("?Treatment", MySqlDbType.VarChar, 256, "Treatment");
            updateCommand.Parameters.Add("?Doctor", MySqlDbType.VarChar, 256, "Doctor");
            updateCommand.Parameters.Add("?Comment", MySqlDbType.VarChar, 1500, "Comment");
            updateCommand.Parameters.Add("?Conclusion", MySqlDbType.VarChar, 1500, "Conclusion");
            updateCommand.Parameters.Add("?Payment", MySqlDbType.Int32, 1, "Payment");
            updateCommand.Parameters.Add("?Validated", MySqlDbType.Int32, 1, "Validated");
            updateCommand.Parameters.Add("?Duration", MySqlDbType.Int32, 3, "Duration");
            updateCommand.Parameters.Add("?ReturnDate", MySqlDbType.Date, 10, "ReturnDate");
            updateCommand.Parameters.Add("?ExamNumber", MySqlDbType.Int32, 10, "ExamNumber");
            updateCommand.Parameters.Add("?Internal", MySqlDbType.Int32, 1, "Internal");
            // ?Id reads "Id1", the patient key. It selects the patient row and is also written
            // into holter.PatientId, keeping the exam linked to that same patient.
            MySqlParameter idUpd = updateCommand.Parameters.Add("?Id", MySqlDbType.Int32, 10, "Id1");
            updateCommand.Parameters.Add("?IdHolter", MySqlDbType.Int32, 10, "Id");
            // Takes the key as loaded rather than as edited, so the WHERE still finds the stored
            // patient row if Id1 changed in memory.
            idUpd.SourceVersion = DataRowVersion.Original;
            MyDA.UpdateCommand = updateCommand;

            string insertStatement = "BEGIN;" +
            "INSERT INTO patient (FirstName, LastName, BirthDate, Adress, Phone) " +
            "VALUES (?FirstName, ?LastName, ?BirthDate, ?Adress, ?Phone);" +
            "INSERT INTO holter (PatientId, OutDate, PlayDate, OutTime, Indication, Treatment, Doctor, Comment, Conclusion, Payment, Validated, Duration, ReturnDate, ExamNumber, Internal) " +
            "VALUES (LAST_INSERT_ID(), ?OutDate, ?PlayDate, ?OutTime, ?Indication, ?Treatment, ?Doctor, ?Comment, ?Conclusion, ?Payment, ?Validated, ?Duration, ?ReturnDate, ?ExamNumber, ?Internal);" +
            "COMMIT";
            MySqlCommand insertCommand = new MySqlCommand(insertStatement, connection);
            insertCommand.Parameters.Add("?FirstName", MySqlDbType.VarChar, 256, "FirstName");
            insertCommand.Parameters.Add("?LastName", MySqlDbType.VarChar, 256, "LastName");
            insertCommand.Parameters.Add("?BirthDate", MySqlDbType.Date, 10, "BirthDate");
            insertCommand.Parameters.Add("?Adress", MySqlDbType.VarChar, 256, "Adress");
            insertCommand.Parameters.Add("?Phone", MySqlDbType.VarChar, 20, "Phone");
            insertCommand.Parameters.Add("?OutDate", MySqlDbType.Date, 10, "OutDate");
            insertCommand.Parameters.Add("?OutTime", MySqlDbType.Time, 10, "OutTime");
            insertCommand.Parameters.Add("?PlayDate", MySqlDbType.Date, 10, "PlayDate");
            insertCommand.Parameters.Add("?Indication", MySqlDbType.VarChar, 256, "Indication");
            insertCommand.Parameters.Add("?Treatment", MySqlDbType.VarChar, 256, "Treatment");
            insertCommand.Parameters.Add("?Doctor", MySqlDbType.VarChar, 256, "Doctor");
            insertCommand.Parameters.Add("?Comment", MySqlDbType.VarChar, 1500, "Comment");
            insertCommand.Parameters.Add("?Conclusion", MySqlDbType.VarChar, 1500, "Conclusion");
            insertCommand.Parameters.Add("?Payment", MySqlDbType.Int32, 1, "Payment");
            insertCommand.Parameters.Add("?Validated", MySqlDbType.Int32, 1, "Validated");
            insertCommand.Parameters.Add("?Duration", MySqlDbType.Int32, 3, "Duration");
            insertCommand.Parameters.Add("?ReturnDate", MySqlDbType.Date, 10, "ReturnDate");
            insertCommand.Parameters.Add("?ExamNumber", MySqlDbType.Int32, 10, "ExamNumber");
            insertCommand.Parameters.Add("?Internal", MySqlDbType.Int32, 1, "Internal");
            MyDA.InsertCommand = insertCommand;

            // Only the holter row is removed. The joined patient row remains in the patient table.
            string deleteStatement = "DELETE FROM holter WHERE holter.Id=?Id";
            MySqlCommand deleteCommand = new MySqlCommand(deleteStatement, connection);
            // A deleted DataRow has no current version, so the key must come from the original
            // values or the adapter cannot read it.
            MySqlParameter idSup = deleteCommand.Parameters.Add("?Id", MySqlDbType.Int32, 10, "Id");
            idSup.SourceVersion = DataRowVersion.Original;
            MyDA.DeleteCommand = deleteCommand;

            // All three commands share the caller's connection, so it must still be usable when
            // Update is later called on this adapter.
            return MyDA;
        }
    }
}
