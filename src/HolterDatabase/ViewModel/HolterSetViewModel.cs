/*
 * Specialises the table view model for a HolterSet and adds nothing beyond the base behaviour.
 */
using HolterDatabase.Model;

namespace HolterDatabase.ViewModel
{
    public class HolterSetViewModel : DataBaseSetViewModel
    {
        public HolterSetViewModel(HolterSet holterSet)
            : base(holterSet)
        {
        }
    }
}
