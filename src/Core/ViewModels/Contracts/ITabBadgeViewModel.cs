/*
 * A change-notifying object exposing TabBadgeValue, a settable string badge value.
 */
using System.ComponentModel;

namespace TorbeZo.Core.ViewModels.Contracts
{
    public interface ITabBadgeViewModel : INotifyPropertyChanged
    {
        string TabBadgeValue { get; set; }
    }
}
