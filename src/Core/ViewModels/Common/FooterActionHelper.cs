/*
 * Pairs a footer button label with the action its press runs.
 */
using System;

namespace TorbeZo.Core.ViewModels.Common
{
    class FooterActionHelper
    {
        public required string ButtonText { get; set; }
        public required Action<object> Action { get; set; }
    }
}
