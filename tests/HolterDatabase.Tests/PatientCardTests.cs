/*
 * Integration tests against the shared MySQL database. Helpers build unique last names, fill a
 * DataTable from a set's adapter, filter rows by last name and run raw SQL. The two tests save
 * entries through HolterEntryViewModel and read them back to check what reached the holter and
 * patient tables. Unique names keep each test's rows apart from rows left by earlier runs.
 */
using System;
using System.Data;
using System.Linq;
using HolterDatabase.Model;
using HolterDatabase.ViewModel;
using MySql.Data.MySqlClient;
using Xunit;

// The tests share one database and, under Mono, the first load of MySql.Data:
// they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HolterDatabase.Tests
{
    public class PatientCardTests
    {
        internal static string NewName()
        {
            // The "N" format gives 32 hex digits without hyphens, so the name is a letter plus 32
            // characters and can be quoted in Select filters without escaping.
            return "T" + Guid.NewGuid().ToString("N");
        }

        internal static DataTable Fill(DatabaseSet set)
        {
            DataTable table = new DataTable();
            using (MySqlConnection connection = new MySqlConnection(DatabaseSet.connectionString))
            {
                // Fill opens and closes a closed connection itself, so no Open call is needed
                // here.
                set.GetAdapter(connection).Fill(table);
            }
            return table;
        }

        internal static DataRow[] Rows(DatabaseSet set, string lastName)
        {
            // Fills the whole set again on each call, so it reflects the database as it stands
            // after the latest save.
            return Fill(set).Select("LastName = '" + lastName + "'");
        }

        internal static void Execute(string sql)
        {
            using (MySqlConnection connection = new MySqlConnection(DatabaseSet.connectionString))
            {
                connection.Open();
                new MySqlCommand(sql, connection).ExecuteNonQuery();
            }
        }

        [Fact]
        public void NewExamIsSavedWithItsPatient()
        {
            string name = NewName();
            HolterEntryViewModel filled = new HolterEntryViewModel(new HolterEntry())
            {
                Mode = HolterEntryViewModelMode.Creation,
                LastName = name, FirstName = "Jean", BirthDate = new DateTime(1950, 3, 4),
                Adress = "2 rue du Lac", Phone = "0102030405", OutDate = new DateTime(2026, 12, 1),
                OutTime = new TimeSpan(8, 30, 0), PlayDate = new DateTime(2026, 12, 3),
                Indication = "Malaises", Treatment = "Aucun", Doctor = "Dr B", Comment = "RAS",
                Conclusion = "Normal", Payment = true, Validated = true, Duration = 24,
                ReturnDate = new DateTime(2026, 12, 2), ExamNumber = 7, Internal = true
            };
            // Setting properties in the initializer marks the model dirty, and Save must clear the
            // flag.
            Assert.True(filled.IsDirty);
            filled.Save();
            Assert.False(filled.IsDirty);

            HolterEntry stored = new HolterEntry(Rows(new HolterSet(), name).Single());
            // After the round trip, each HolterEntry property whose name does not end in Id must
            // equal the view model property of the same name.
            foreach (var property in typeof(HolterEntry).GetProperties().Where(p => !p.Name.EndsWith("Id")))
            {
                Assert.Equal(typeof(HolterEntryViewModel).GetProperty(property.Name).GetValue(filled), property.GetValue(stored));
            }

            string emptyName = NewName();
            new HolterEntryViewModel(new HolterEntry()) { Mode = HolterEntryViewModelMode.Creation, LastName = emptyName }.Save();
            DataRow empty = Rows(new HolterSet(), emptyName).Single();
            // An entry saved with only a last name must leave each of these optional columns NULL.
            foreach (string column in new[] { "FirstName", "BirthDate", "Adress", "Phone", "OutDate", "OutTime", "PlayDate", "Indication", "Treatment", "Doctor", "Comment", "Conclusion", "ReturnDate" })
            {
                Assert.True(empty.IsNull(column), column);
            }
        }

        [Fact]
        public void PatientCardSavesBothTablesWithoutAddingRows()
        {
            string name = NewName();
            new HolterEntryViewModel(new HolterEntry()) { Mode = HolterEntryViewModelMode.Creation, LastName = name, Payment = true, Duration = 24 }.Save();
            string emptyName = NewName();
            // This pair is written with raw SQL so the holter row holds only database defaults,
            // linked to the new patient through LAST_INSERT_ID.
            Execute("INSERT INTO patient (LastName) VALUES ('" + emptyName + "'); INSERT INTO holter (PatientId) VALUES (LAST_INSERT_ID())");

            foreach (string lastName in new[] { name, emptyName })
            {
                HolterEntryViewModel card = new HolterEntryViewModel(new HolterEntry(Rows(new HolterSet(), lastName).Single()))
                {
                    Mode = HolterEntryViewModelMode.Modification
                };
                card.Phone = "0607080910";
                card.Conclusion = "Extrasystoles";
                card.Save();

                DataRow row = Rows(new HolterSet(), lastName).Single();
                Assert.Equal("0607080910", row["Phone"]);
                Assert.Equal("Extrasystoles", row["Conclusion"]);
                // Payment keeps its stored value, true for the view-model entry and false for the
                // raw-SQL one, so saving the card must not overwrite untouched fields.
                Assert.Equal(lastName == name, (bool)row["Payment"]);
                Assert.True(row.IsNull("Indication"));
                // Modification mode must update the existing patient row rather than insert a
                // second one.
                Assert.Single(Rows(new PatientSet(), lastName));
            }
        }
    }
}
