/*
 * Exposes ExtraData, a read-only dictionary of object values keyed by string.
 */
using System.Collections.Generic;

namespace TorbeZo.Core.ViewModels.Contracts
{
    public interface IExtraLoggingItem
    {
        Dictionary<string, object> ExtraData { get; }
    }
}
