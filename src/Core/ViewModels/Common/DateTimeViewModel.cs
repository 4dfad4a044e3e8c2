/*
 * Edits the date-time value held by a section item. The editor starts from the item's value, or
 * from the current time when the item has none, and lets the view change CurrentDateTime. The
 * value is written back to the item only when the Save footer command runs, and then the view
 * model navigates back.
 */
using Freed.Core;
using Freed.Core.BL.Sections;
using Freed.Core.Commands;
using Freed.Core.Extensions;
using Freed.Core.Resources.Strings;
using Freed.Core.Services;
using TorbeZo.Core.Commands;
using System;

namespace TorbeZo.Core.ViewModels.Common
{
    public class DateTimeViewModel : AppViewModel {
        private DateTimeSectionItem DateTimeSectionItem { get; }

        public DateTimeViewModel(DateTimeSectionItem dateTimeSectionItem) {
            DateTimeSectionItem = dateTimeSectionItem;

            CurrentDateTime = DateTimeSectionItem.Value ?? DateTime.Now;
        }

        public override FreedCommand[] FooterCommands => new [] { C_Save, };
        private FreedCommand C_Save { get; set; }

        public string T_Save { get; private set; }

        protected override void CreateCommands() {
            base.CreateCommands();

            // Text copies T_Save's value at the moment CreateCommands runs, so later changes to
            // T_Save do not reach the command.
            C_Save = new Command(GetType().FullName + "_Save", DoSave){
                Text = T_Save
            };
        }

        private void DoSave(object obj) {            
            // This is the only place that writes to the item, so leaving any other way keeps the
            // item's earlier value.
            DateTimeSectionItem.Value = CurrentDateTime;

            GoBack();
        }

        private DateTime _currentDateTime = DateTime.Now;
        public DateTime CurrentDateTime { 
            get => _currentDateTime; set {
                _currentDateTime = value; 
                RaisePropertyChanged(nameof(CurrentDateTime));
            } 
        }
    }
}
