/*
 * Shows a paged notice dialog over the given helpers, with a footer holding an action button and a
 * skip-or-close button. Index is the current page. Changing it relabels both buttons, and the
 * action button takes the text of the footer action at the same position. Pressing that button
 * runs that entry's action, and advancing past the last page closes the dialog through the base
 * close command.
 */
using System;

namespace TorbeZo.Core.ViewModels.Common
{
    using Freed.Core.Attributes;
    using Freed.Core.BL;
    using Freed.Core.BL.Fields.Contracts;
    using Freed.Core.BL.Processing.Extensions;
    using Freed.Core.BL.Services;
    using Freed.Core.Common;
    using Freed.Core.Commands;
    using Freed.Core.Common.Interfaces;
    using TorbeZo.Core.BL.Helpers;
    using TorbeZo.Core.Common;
    using TorbeZo.Core.Commands;
    using TorbeZo.Core.Services;
    using TorbeZo.Core.ViewModels.Contracts;
    using Freed.Core.Extensions;

    [Dialog(CanCloseOnBackground = true)]
    internal class NoticeDialogViewModel : ListViewModel<NoticeDialogHelper>
    {
        private int _index;

        /// <summary>
        /// True only when exactly one page is shown; a null list gives false.
        /// </summary>
        public bool EnableResize => Items?.Count == 1;

        public bool EnableClose { get; }
        public bool EnableWizardButtons { get; }

        public FooterActionHelper[] FooterActions { get; }

        public int Index
        {
            get => _index;
            set
            {
                // Ignoring an unchanged value skips the relabel and the change notification.
                if(_index == value)
                {
                    return;
                }
                _index = value;
                if(C_Next is not null)
                {
                    // Resetting to skip first lets a move away from the last page drop the close
                    // label.
                    C_Next.Text = T_Skip;
                }
                // On the last page the next button reads close instead of skip; a single page gets
                // that label in the constructor.
                if(Index == Items?.Count - 1 && C_Next is not null)
                {
                    C_Next.Text = T_Close;
                }
                if(C_PermissionCommand is not null)
                {
                    // FooterActions is read at the new index, so it needs an entry for every page
                    // reached.
                    C_PermissionCommand.Text = FooterActions[Index].ButtonText;
                }
                RaisePropertyChanged(nameof(Index));
            }
        }

        public NoticeDialogViewModel(NoticeDialogHelper[] helpers, bool enableClose, bool enableWizardButtons, FooterActionHelper[] footerActions)
        {
            Items = helpers.ToObservableCollection();
            EnableClose = enableClose;
            EnableWizardButtons = enableWizardButtons;
            FooterActions = footerActions;
            if(C_PermissionCommand is not null)
            {
                C_PermissionCommand.Text = FooterActions[Index].ButtonText;
            }
            // A single page starts on the last page, so its next button reads close.
            if(Index == Items?.Count - 1 && C_Next is not null)
            {
                C_Next.Text = T_Close;
            }
            Commands = new[] { C_PermissionCommand, C_Next };
        }

        public void DoNextOrClose()
        {
            // Same step as DoNext: with three pages, indices 0 and 1 advance, and index 2 fails 2
            // < 2 and closes; a null Items also closes.
            if(Index < Items?.Count - 1)
            {
                Index += 1;
            }
            else
            {
                C_Close.Execute();
            }
        }

        private FreedCommand[] Commands { get; }
        public override FreedCommand[] FooterCommands => this.Commands;
        private FreedCommand? C_PermissionCommand { get; set; }
        public FreedCommand C_Next { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();
            C_Next = new Command(GetType().FullName + "_Next", DoNext) { Text = T_Skip, Type = ButtonType.ClearBlackText };
            // The lambda reads Index when pressed, so it runs the current page's action with the
            // button parameter.
            C_PermissionCommand = new Command(GetType().FullName + "_Permission", param => { FooterActions[Index].Action.Invoke(param); });
        }

        [Translate("Common_Skip")]
        public string T_Skip { get; private set; }

        private void DoNext(object? param)
        {
            if(Index < Items?.Count - 1)
            {
                Index += 1;
            }
            else
            {
                C_Close.Execute();
            }
        }
    }
}
