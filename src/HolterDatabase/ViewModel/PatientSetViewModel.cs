/*
 * Patient-table view model: hands a PatientSet to the shared database-set base.
 */
using HolterDatabase.Model;

namespace HolterDatabase.ViewModel
{
    public class PatientSetViewModel : DataBaseSetViewModel
    {
        public PatientSetViewModel(PatientSet patientSet) : base(patientSet) { }
    }
}
