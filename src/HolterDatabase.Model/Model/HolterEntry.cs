/*
 * Holds one holter exam together with its patient's details, as a flat set of properties. An entry
 * is built either from a DataRow of a result that joins both tables, or empty for a new record.
 * Insert and Update each send a single multi-statement command that writes the patient table and
 * the holter table inside BEGIN and COMMIT. On reading a row, DBNull becomes null for strings and
 * nullable dates, false for flags and 0 for Duration and ExamNumber.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;

namespace HolterDatabase.Model
{
    public class HolterEntry
    {
        /// <summary>
        /// Used for a new entry; the properties are set one by one before Insert.
        /// </summary>
        public HolterEntry()
        {

        }
        /// <summary>
        /// The row must contain every column read here. Id and PatientId are cast directly, so a
        /// DBNull in either throws.
        /// </summary>
        public HolterEntry(DataRow dataRow)
        {
            // The row's Id column is the holter record's id; the patient's id comes from
            // PatientId.
            HolterId = (int)dataRow["Id"];
            PatientId = (int)dataRow["PatientId"];
            FirstName = dataRow["FirstName"] as string;
            LastName = dataRow["LastName"] as string;
            // The as cast turns DBNull into null instead of throwing.
            BirthDate = dataRow["BirthDate"] as DateTime?;
            Adress = dataRow["Adress"] as string;
            Phone = dataRow["Phone"] as string;
            OutDate = dataRow["OutDate"] as DateTime?;
            OutTime = dataRow["OutTime"] as TimeSpan?;
            PlayDate = dataRow["PlayDate"] as DateTime?;
            Indication = dataRow["Indication"] as string;
            Treatment = dataRow["Treatment"] as string;
            Doctor = dataRow["Doctor"] as string;
            Comment = dataRow["Comment"] as string;
            Conclusion = dataRow["Conclusion"] as string;

            // The DBNull test short-circuits before the cast, so a null flag reads as false.
            Payment = !(dataRow["Payment"] is DBNull) && (bool)dataRow["Payment"];
            Validated = !(dataRow["Validated"] is DBNull) && (bool)dataRow["Validated"];

            // A null Duration reads as 0, so it cannot be told apart from a stored 0.
            Duration = dataRow["Duration"] is DBNull ? 0 : (int)dataRow["Duration"];
            ReturnDate = dataRow["ReturnDate"] as DateTime?;
            ExamNumber = dataRow["ExamNumber"] is DBNull ? 0 : (int)dataRow["ExamNumber"];
            Internal = !(dataRow["Internal"] is DBNull) && (bool)dataRow["Internal"];
        }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime? BirthDate { get; set; }
        public string Adress { get; set; }
        public string Phone { get; set; }
        public DateTime? OutDate { get; set; }
        public TimeSpan? OutTime { get; set; }
        public DateTime? PlayDate { get; set; }
        public string Indication { get; set; }
        public string Treatment { get; set; }
        public string Comment { get; set; }
        public string Conclusion { get; set; }
        public string Doctor { get; set; }
        public int HolterId { get; set; }
        public int PatientId { get; set; }
        public bool Payment { get; set; }
        public bool Validated { get; set; }
        public int Duration { get; set; }
        public DateTime? ReturnDate { get; set; }
        public int ExamNumber { get; set; }
        public bool Internal { get; set; }

        /// <summary>
        /// HolterId and PatientId are neither read nor updated here; the new ids stay only in the
        /// database.
        /// </summary>
        public void Insert()
        {
            using (MySqlConnection connection = new MySqlConnection(DatabaseSet.connectionString))
            {
                // The patient row is inserted first so that LAST_INSERT_ID() in the second
                // statement links the new holter row to that patient. Swapping the two inserts
                // would break the link.
                string insertStatement = "BEGIN;" +
                "INSERT INTO patient (FirstName, LastName, BirthDate, Adress, Phone) " +
                "VALUES (?FirstName, ?LastName, ?BirthDate, ?Adress, ?Phone);" +
                "INSERT INTO holter (PatientId, OutDate, PlayDate, OutTime, Indication, Treatment, Doctor, Comment, Conclusion, Payment, Validated, Duration, ReturnDate, ExamNumber, Internal) " +
                "VALUES (LAST_INSERT_ID(), ?OutDate, ?PlayDate, ?OutTime, ?Indication, ?Treatment, ?Doctor, ?Comment, ?Conclusion, ?Payment, ?Validated, ?Duration, ?ReturnDate, ?ExamNumber, ?Internal);" +
                "COMMIT";
                MySqlCommand insertCommand = new MySqlCommand(insertStatement, connection);

                // Each name matches a ?-prefixed placeholder in the statement text.
                insertCommand.Parameters.AddWithValue("?FirstName", FirstName);
                insertCommand.Parameters.AddWithValue("?LastName", LastName);
                insertCommand.Parameters.AddWithValue("?BirthDate", BirthDate);
                insertCommand.Parameters.AddWithValue("?Adress", Adress);
                insertCommand.Parameters.AddWithValue("?Phone", Phone);
                insertCommand.Parameters.AddWithValue("?OutDate", OutDate);
                insertCommand.Parameters.AddWithValue("?OutTime", OutTime);
                insertCommand.Parameters.AddWithValue("?PlayDate", PlayDate);
                insertCommand.Parameters.AddWithValue("?Indication", Indication);
                insertCommand.Parameters.AddWithValue("?Treatment", Treatment);
                insertCommand.Parameters.AddWithValue("?Doctor", Doctor);
                insertCommand.Parameters.AddWithValue("?Comment", Comment);
                insertCommand.Parameters.AddWithValue("?Conclusion", Conclusion);
                insertCommand.Parameters.AddWithValue("?Payment", Payment);
                insertCommand.Parameters.AddWithValue("?Validated", Validated);
                insertCommand.Parameters.AddWithValue("?Duration", Duration);
                insertCommand.Parameters.AddWithValue("?ReturnDate", ReturnDate);
                insertCommand.Parameters.AddWithValue("?ExamNumber", ExamNumber);
                insertCommand.Parameters.AddWithValue("?Internal", Internal);

                connection.Open();
                // All statements run in one call; no result is read back.
                insertCommand.ExecuteNonQuery();
                connection.Close();
            }
        }

        /// <summary>
        /// Relies on PatientId and HolterId from the loaded row to pick the two rows to overwrite;
        /// every column is written, not only the changed ones.
        /// </summary>
        public void Update()
        {
            using (MySqlConnection connection = new MySqlConnection(DatabaseSet.connectionString))
            {
                string updateStatement = "BEGIN;" +
                "UPDATE patient SET patient.FirstName=?FirstName, patient.LastName=?LastName, patient.BirthDate=?BirthDate, patient.Adress=?Adress, patient.Phone=?Phone WHERE patient.Id=?Id;" +
                "UPDATE holter SET holter.PatientId=?Id, holter.OutDate=?OutDate, holter.OutTime=?OutTime, holter.PlayDate=?PlayDate, holter.Indication=?Indication, holter.Treatment=?Treatment, holter.Doctor=?Doctor, holter.Comment=?Comment, holter.Conclusion=?Conclusion, holter.Payment=?Payment, holter.Validated=?Validated, holter.Duration=?Duration, holter.ReturnDate=?ReturnDate, holter.ExamNumber=?ExamNumber, holter.Internal=?Internal WHERE holter.Id=?IdHolter;" +
                "COMMIT";
                MySqlCommand updateCommand = new MySqlCommand(updateStatement, connection);
                updateCommand.Parameters.AddWithValue("?FirstName", FirstName);
                updateCommand.Parameters.AddWithValue("?LastName", LastName);
                updateCommand.Parameters.AddWithValue("?BirthDate", BirthDate);
                updateCommand.Parameters.AddWithValue("?Adress", Adress);
                updateCommand.Parameters.AddWithValue("?Phone", Phone);
                updateCommand.Parameters.AddWithValue("?OutDate", OutDate);
                updateCommand.Parameters.AddWithValue("?OutTime", OutTime);
                updateCommand.Parameters.AddWithValue("?PlayDate", PlayDate);
                updateCommand.Parameters.AddWithValue("?Indication", Indication);
                updateCommand.Parameters.AddWithValue("?Treatment", Treatment);
                updateCommand.Parameters.AddWithValue("?Doctor", Doctor);
                // ?Id carries PatientId and is used twice: to select the patient row and to set
                // holter.PatientId, which keeps the holter row pointing at the patient just
                // updated.
                updateCommand.Parameters.AddWithValue("?Id", PatientId);
                // Selects the holter row by HolterId.
                updateCommand.Parameters.AddWithValue("?IdHolter", HolterId);
                updateCommand.Parameters.AddWithValue("?Comment", Comment);
                updateCommand.Parameters.AddWithValue("?Conclusion", Conclusion);
                updateCommand.Parameters.AddWithValue("?Payment", Payment);
                updateCommand.Parameters.AddWithValue("?Validated", Validated);
                updateCommand.Parameters.AddWithValue("?Duration", Duration);
                updateCommand.Parameters.AddWithValue("?ReturnDate", ReturnDate);
                updateCommand.Parameters.AddWithValue("?ExamNumber", ExamNumber);
                updateCommand.Parameters.AddWithValue("?Internal", Internal);

                connection.Open();
                updateCommand.ExecuteNonQuery();
                connection.Close();
            }
        }
    }
}
