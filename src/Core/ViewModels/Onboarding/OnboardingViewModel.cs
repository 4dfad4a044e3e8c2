/*
 * Base screen for account onboarding flows that collect an email and a password into CurrentItem.
 * Its Next command is enabled only when every input section validates. CreateSections yields a
 * fixed list: spacing, the info text, a subtitle and the two inputs. Subclasses supply the info
 * text, the Next label and the action DoNext runs.
 */
using System.Collections.Generic;
using System.Linq;

using Freed.Core;
using Freed.Core.Attributes;
using Freed.Core.BL.Contracts;
using Freed.Core.BL.Sections.Contracts;
using Freed.Core.Commands;

using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.BL.SectionItems;
using TorbeZo.Core.Commands;
using TorbeZo.Core.Common;
using TorbeZo.Core.SAL.Inputs.Contracts;
using TorbeZo.Core.ViewModels.Common;

namespace TorbeZo.Core.ViewModels.Onboarding
{
    internal abstract class OnboardingViewModel<TAccountType> : DetailViewModel<TAccountType>
        where TAccountType : IAccountInput, new()
    {
        /*
            Abstracts
        */

        protected abstract void DoNext(object param);
        public abstract string NextText { get; }
        public abstract string InfoText { get; }

        public override IEnumerable<IListItem> CreateSections()
        {
            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);
            yield return new InfoListItem(InfoText);
            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);
            yield return new SubTitleListItem(T_LoginDetails);
            yield return new OGInputSectionItem
            {
                ValidationType = ValidationType.Email,
                CanShowError = false,
                IsRequired = true,
                Placeholder = T_Email,
                KeyboardType = KeyboardType.Email,
                ReturnAction = KeyboardReturnAction.Next,

                OnValueChanged = (si, v) =>
                {
                    (CurrentItem ??= new()).Email = v;
                    // CurrentItem is created through new() on the first edit of either field,
                    // which is why TAccountType needs a parameterless constructor. After storing
                    // the value, the handler queries C_Next's CanExecute, which runs CanDoNext
                    // over all sections. Before CreateCommands has run, C_Next is null and the
                    // call is skipped.
                    C_Next?.CanExecute(null);
                }
            };

            yield return new OGInputSectionItem
            {
                ValidationType = ValidationType.NewPassword,
                IsRequired = true,
                Placeholder = T_Password,
                KeyboardType = KeyboardType.Text,
                SecureInput = true,
                ReturnAction = KeyboardReturnAction.Done,

                ValidateFunction = si =>
                {
                    var v = si.GetValue<string>();
                    // Null, empty and passwords shorter than four characters fail. For example,
                    // "abc" is rejected and "abcd" is accepted.
                    if (string.IsNullOrEmpty(v) || v.Length < 4) return false;

                    return true;
                },

                OnValueChanged = (si, v) =>
                {
                    (CurrentItem ??= new()).Password = v;
                    C_Next?.CanExecute(null);
                }
            };
            
            yield return new EmptySpaceListItem(EmptySpaceSize.Size10);
        }

        /*
           other
        */
        
        protected FreedCommand C_Next { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();
            // NextText is read once here, so a subclass must return it by the time CreateCommands
            // runs. Later changes to NextText do not reach the button.
            C_Next = new Command($"{GetType().FullName}_Next", CanDoNext, DoNext) { Text = NextText };
        }

        private bool CanDoNext(object param)
        {
            // Every BaseSectionItem must validate. If Sections is null, the chain yields null,
            // which is not equal to true, so Next stays unavailable.
            return Sections?
                .OfType<BaseSectionItem>()
                .All(i => i.Validate()) == true;
        }

        /*
            Public properties
        */

        [Translate("Common_LoginDetails")]
        public string T_LoginDetails { get; private set; }
        [Translate("Common_Email")]
        public string T_Email { get; private set; }
        [Translate("Common_Password")]
        public string T_Password { get; private set; }
    }
}
