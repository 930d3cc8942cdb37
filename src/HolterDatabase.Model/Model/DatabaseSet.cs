/*
 * Connects a DataTable to a MySQL database through an adapter that each subclass supplies. Every
 * operation opens its own short-lived connection from one static connection string, which is built
 * from application settings. GetTable creates a fresh table and fills it through RefreshTable, and
 * UpdateTable writes the table's pending row changes back through the same kind of adapter.
 * DataTable stays null until GetTable has run, so GetTable must come before RefreshTable or
 * UpdateTable. Export and Import ask the user for a file and dump or load the database through
 * MySqlBackup.
 */
using System;
using System.Data;
using System.Windows;
using Microsoft.Win32;
using MySql.Data.MySqlClient;

namespace HolterDatabase.Model
{
    public abstract class DatabaseSet
    {
        /// <summary>
        /// Shared by every subclass and by HolterEntry, which reads it directly; the static
        /// constructor fills it before the type is first used.
        /// </summary>
        public static string connectionString;
        DataTable dataTable;

        public DataTable DataTable
        {
            get { return dataTable; }
            protected set { dataTable = value; }
        }

        static DatabaseSet()
        {
            // Built from server, user and database name in the settings, each pair ended with a
            // semicolon.
            connectionString =
                "server=" + Properties.Settings.Default.Server + ";" +
                "uid=" + Properties.Settings.Default.User + ";" +
                "database=" + Properties.Settings.Default.DatabaseName + ";";
        }

        /// <summary>
        /// Subclasses return an adapter whose commands run on the given connection; RefreshTable
        /// uses it to fill and UpdateTable uses it to write back.
        /// </summary>
        public abstract MySqlDataAdapter GetAdapter(MySqlConnection connection);

        /// <summary>
        /// Returns false after showing the exception message in a message box, so callers only
        /// learn of failure through the return value.
        /// </summary>
        public bool UpdateTable()
        {
            try
            {
                using(MySqlConnection connection = new MySqlConnection(connectionString))
                {
                    connection.Open();

                    MySqlDataAdapter adapter = GetAdapter(connection);

                    // The adapter sends the inserted, modified and deleted rows of DataTable to
                    // the database.
                    adapter.Update(DataTable);
                    
                    connection.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Errors are shown in a message box and then swallowed, so the caller gets no signal that
        /// loading failed.
        /// </summary>
        public void RefreshTable()
        {
            try
            {
                using (MySqlConnection connection = new MySqlConnection(connectionString))
                {
                    connection.Open();

                    MySqlDataAdapter adapter = GetAdapter(connection);

                    // Fill adds the rows it reads to the existing table; if the table has a
                    // primary key, rows whose key is already present are refreshed instead of
                    // added again.
                    adapter.Fill(DataTable);

                    connection.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public virtual DataTable GetTable(string sortBy = "")
        {
            using(MySqlConnection connection = new MySqlConnection(connectionString))
            {
                connection.Open();

                GetAdapter(connection);
                // A new table is created on each call, so a repeated GetTable replaces the rows
                // instead of adding to the old ones.
                DataTable = new DataTable();

                RefreshTable();
                // An empty sortBy leaves rows in load order; a value such as "LastName DESC" sorts
                // the default view that view models bind to.
                DataTable.DefaultView.Sort = sortBy;
                connection.Close();
                return DataTable;
            }
        }

        /// <summary>
        /// If the user cancels the dialog, nothing is exported.
        /// </summary>
        public void Export()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "SQL File|*.sql";
            saveFileDialog.FileName = "backup";
            saveFileDialog.Title = "Save As";
            if (saveFileDialog.ShowDialog().Value)
            {
                string file = saveFileDialog.FileName;

                using (MySqlConnection connection = new MySqlConnection(connectionString))
                {
                    using (MySqlCommand command = new MySqlCommand())
                    {
                        using (MySqlBackup backup = new MySqlBackup(command))
                        {
                            // MySqlBackup works through the command's connection, so the
                            // connection is attached and opened before ExportToFile runs.
                            command.Connection = connection;
                            connection.Open();

                            backup.ExportToFile(file);

                            connection.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads a chosen .sql file into the database; nothing happens if the dialog is cancelled.
        /// </summary>
        public void Import()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "SQL File|*.sql";
            openFileDialog.FileName = "backup";
            openFileDialog.Title = "Open";
            if (openFileDialog.ShowDialog().Value)
            {
                string file = openFileDialog.FileName;

                using (MySqlConnection connection = new MySqlConnection(connectionString))
                {
                    using (MySqlCommand command = new MySqlCommand())
                    {
                        using (MySqlBackup backup = new MySqlBackup(command))
                        {
                            command.Connection = connection;
                            connection.Open();

                            backup.ImportFromFile(file);

                            connection.Close();
                        }
                    }
                }
            }
        }
    }
}
