/*
 * Form section that lets the user pick images and sends them with an outage request. Items starts
 * with a single add tile. MediaPicked inserts new picks at position 0, and RemoveItem drops one.
 * On save, each picked image's bytes become a base64 data URI in the request's Images. Reset and
 * ApplyValueAsDefault drop all picks and restore the lone add tile.
 */
using Freed.Core;
using Freed.Core.BL.Contracts;
using Freed.Core.BL.Sections.Contracts;
using Freed.Core.Common;
using Freed.Core.Sentry;
using TorbeZo.Core.SAL.Inputs;
using Freed.Core.Services;
using Freed.Core.Services.Contracts;
using Freed.Core.Services.Events;
using System;
using System.Linq;
using Freed.Core.Attributes;

namespace TorbeZo.Core.BL.ListItems
{
    internal class MediaSelectListItem : BaseSectionItem, ITranslatable
    {
        #region Public Properties

        private FreedObservableCollection<IListItem> _items;

        public string T_PickFile { get; private set; }

        /// <summary>
        /// Picker callback supplied by the owner; AddItem fills in all ten arguments.
        /// </summary>
        private Action<string, string, string[], MediaPickType, Action<MediaInteractionPickedEventArgs>, bool, bool, Action, int, Action<Exception>> PickMedia { get; }

        public FreedObservableCollection<IListItem> Items
        {
            get => _items;
            set
            {
                _items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }

        #endregion

        #region Constructors

        public MediaSelectListItem(Action<string, string, string[], MediaPickType, Action<MediaInteractionPickedEventArgs>, bool, bool, Action, int, Action<Exception>> pickMedia)
        {
            this.SetTranslations();

            Items =
            [
                new MediaSelectAddListItem(this)
            ];

            PickMedia = pickMedia;

            // Runs for any saved value, and anything other than an OutageRequest is left
            // untouched.
            OnSave = (_, value) =>
            {
                if (value is not OutageRequest outageRequest)
                    return;

                outageRequest.Images =
                    Items.OfType<MediaSelectItem>()
                        .Select(i => "data:image/png;base64," + Convert.ToBase64String(i.Bytes ?? [ ])).ToArray();
            };
        }

        #endregion

        #region Public Methods

        public void AddItem()
        {
            // Translations are refreshed so the picker title uses the current language.
            this.SetTranslations();

            // Asks for multiple JPEG or PNG images with no-op close and error handlers.
            // MediaPicked receives the result.
            PickMedia(T_PickFile ?? string.Empty, string.Empty, ["image/jpeg", "image/png", "image"], MediaPickType.Multiple, MediaPicked, true, false, () => { }, 5, ex => { });
        }

        private void MediaPicked(MediaInteractionPickedEventArgs args)
        {
            var items = args.Items.Select(i => new MediaSelectItem(this) { Bytes = i.Bytes }).ToArray();

            // Items has a public setter and may be null, so an empty collection is created first.
            Items ??= [ ];

            // Inserted at position 0, ahead of earlier picks and the add tile.
            Items.InsertRange(items, 0);
        }

        public void RemoveItem(IListItem item)
        {
            Items?.Remove(item);
        }

        public override void Dispose()
        {
        }

        public override void Reset()
        {
            Items =
            [
                new MediaSelectAddListItem(this)
            ];
        }

        public override bool Validate()
        {
            return true;
        }

        public override void ApplyValueAsDefault()
        {
            Items =
            [
                new MediaSelectAddListItem(this)
            ];
        }

        #endregion
    }
}
