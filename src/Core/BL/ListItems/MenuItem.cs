using TorbeZo.Core.BL.Contracts;
using Freed.Core.Commands;
using Freed.Core.BL.List;
using System;
using Freed.Core.UI;

namespace TorbeZo.Core.BL.ListItems
{
    internal class MenuItem : BaseListItem, IExtraTrackingInfo
    {
        public FreedImage Icon { get; set; }

        public Type ViewModelType { get; set; }

        public FreedCommand Command { get; set; }

        private string _value;

        public string Value
        {
            get => _value;
            set
            {
                _value = value;
                RaisePropertyChanged(nameof(Value));
            }
        }

        /// <summary>
        /// A view model type such as TorbeZo.Core.ViewModels.Onboarding.LoginViewModel becomes
        /// "Onboarding.Login". Title is used when there is no type.
        /// </summary>
        public string TrackingInfo => ViewModelType?.FullName?.Replace("TorbeZo.Core.ViewModels.", string.Empty).Replace("ViewModel", string.Empty) ?? Title;
    }
}
