/*
 * Adds no behaviour of its own: both constructors pass the tracking key and callbacks to Command,
 * with null as the last argument.
 */
using System;
using TorbeZo.Core.ViewModels.Contracts;

namespace TorbeZo.Core.Commands;

class HtmlTextViewCommand : Command
{
    public HtmlTextViewCommand(string trackingKey, Action<object> execute) 
        : base(trackingKey, execute, null)
    {
    }

    public HtmlTextViewCommand(string trackingKey, Func<object, bool> canExecute, Action<object> execute) 
        : base(trackingKey, canExecute, execute, null)
    {
    }
}
