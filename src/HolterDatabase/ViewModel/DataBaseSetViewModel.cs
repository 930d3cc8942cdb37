/*
 * Wraps a DatabaseSet for binding. It loads the table once on construction and exposes the table's
 * default view. Row change and delete events set IsDirty, and RefreshTable or UpdateTable clear it
 * again.
 */
using HolterDatabase.Model;
using System.Data;

namespace HolterDatabase.ViewModel
{
    public class DataBaseSetViewModel : ViewModel
    {
        DatabaseSet databaseSet;
        DataTable databaseTable;

        public DataBaseSetViewModel(DatabaseSet databaseSet)
        {
            this.databaseSet = databaseSet;
            // GetTable creates DataTable, so the event handlers below can only be attached after
            // this call.
            databaseTable = databaseSet.GetTable();

            databaseSet.DataTable.RowChanged += OnChange;
            databaseSet.DataTable.RowDeleted += OnChange;
        }

        void OnChange(object sender, DataRowChangeEventArgs e)
        {
            IsDirty = true;
        }

        public void RefreshTable()
        {
            databaseSet.RefreshTable();
            // Reloading may raise RowChanged for the loaded rows, so the flag is reset after the
            // refresh has finished.
            IsDirty = false;
        }

        public bool UpdateTable()
        {
            bool updated = databaseSet.UpdateTable();
            // Cleared whether or not the write succeeded; callers check the returned bool.
            IsDirty = false;
            return updated;
        }

        public DataView Table
        {
            // The default view carries any sort order set by GetTable.
            get { return databaseTable.DefaultView; }
        }

        public void Export()
        {
            databaseSet.Export();
        }

        public void Import()
        {
            databaseSet.Import();
        }
    }
}
