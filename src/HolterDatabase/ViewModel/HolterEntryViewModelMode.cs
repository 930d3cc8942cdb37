/*
 * Tells an entry view model whether it is creating a record or modifying one.
 */
namespace HolterDatabase.ViewModel
{
    public enum HolterEntryViewModelMode
    {
        Creation,
        Modification
    }
}
