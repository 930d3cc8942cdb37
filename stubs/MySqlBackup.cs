// Stand-in for MySqlBackup.NET, which is not served: the MySqlBackup that
// DatabaseSet.Export and Import call, handing the work to
// MySqlBackup.NET.MySqlConnector on the connection string of the command's
// connection.
using System;

namespace MySql.Data.MySqlClient
{
    public class MySqlBackup : IDisposable
    {
        MySqlCommand command;

        public MySqlBackup(MySqlCommand command)
        {
            this.command = command;
        }

        public void ExportToFile(string file)
        {
            Run(backup => backup.ExportToFile(file));
        }

        public void ImportFromFile(string file)
        {
            Run(backup => backup.ImportFromFile(file));
        }

        void Run(Action<global::MySqlConnector.MySqlBackup> job)
        {
            using (var connection = new global::MySqlConnector.MySqlConnection(command.Connection.ConnectionString))
            using (var backupCommand = new global::MySqlConnector.MySqlCommand())
            using (var backup = new global::MySqlConnector.MySqlBackup(backupCommand))
            {
                backupCommand.Connection = connection;
                connection.Open();
                job(backup);
            }
        }

        public void Dispose()
        {
        }
    }
}
