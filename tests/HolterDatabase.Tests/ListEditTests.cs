/*
 * Checks that edits made to a set's DataTable are written back through its adapter. For the holter
 * and patient sets, one seeded row is changed, another is deleted and a new one is added, then a
 * fresh fill confirms each change.
 */
using System;
using System.Data;
using System.Linq;
using HolterDatabase.Model;
using HolterDatabase.ViewModel;
using MySql.Data.MySqlClient;
using Xunit;
using static HolterDatabase.Tests.PatientCardTests;

namespace HolterDatabase.Tests
{
    public class ListEditTests
    {
        [Theory]
        [InlineData(typeof(HolterSet), "Doctor")]
        [InlineData(typeof(PatientSet), "Adress")]
        public void ListEditsAreSaved(Type setType, string column)
        {
            // Each set type needs a public parameterless constructor for Activator to build it.
            DatabaseSet set = (DatabaseSet)Activator.CreateInstance(setType);
            string edited = NewName(), deleted = NewName(), added = NewName();
            // Both rows are saved through the view model so they exist in the database before the
            // table is filled.
            foreach (string name in new[] { edited, deleted })
            {
                new HolterEntryViewModel(new HolterEntry()) { Mode = HolterEntryViewModelMode.Creation, LastName = name }.Save();
            }

            DataTable table = Fill(set);
            DataRow row = table.Select("LastName = '" + edited + "'").Single();
            row["FirstName"] = "Paul";
            row[column] = "modifié";
            table.Select("LastName = '" + deleted + "'").Single().Delete();
            DataRow newRow = table.NewRow();
            newRow["LastName"] = added;
            newRow[column] = "ajouté";
            table.Rows.Add(newRow);
            using (MySqlConnection connection = new MySqlConnection(DatabaseSet.connectionString))
            {
                connection.Open();
                // Update sends the deleted, modified and added rows through the adapter's commands
                // on the opened connection.
                set.GetAdapter(connection).Update(table);
            }

            DataRow saved = Rows(set, edited).Single();
            Assert.Equal("Paul", saved["FirstName"]);
            Assert.Equal("modifié", saved[column]);
            Assert.Empty(Rows(set, deleted));
            Assert.Equal("ajouté", Rows(set, added).Single()[column]);
        }
    }
}
