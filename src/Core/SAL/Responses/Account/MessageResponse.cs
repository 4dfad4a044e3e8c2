/*
 * A message from the service that also serves as a collapsible, trackable list item. Expanding an
 * unread message for the first time marks it read locally, notifies bindings and starts a
 * background call to the messages service. Every real change of the collapsed state raises
 * PropertyChanged and is logged through FirebaseService. The display strings derive from the
 * publish date, and the combined label is cached after its first use.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using MvvmCross;
using Newtonsoft.Json;
using TorbeZo.Core.BL.Contracts;
using TorbeZo.Core.Services;
using Freed.Core;
using Freed.Core.BL.Contracts;
using Freed.Core.Services.Contracts;
using Freed.Core.UI;
using Freed.Core.UI.Cms.Contents;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.SAL.Responses.CMS;

namespace TorbeZo.Core.SAL.Responses.Account;

internal class MessageResponse : BaseResponse, IListItem, ICollapsable, IExtraTrackingInfo, INotifyPropertyChanged
{
    private string? _displayDate;
    /// <summary>
    /// Messages start collapsed.
    /// </summary>
    private bool _collapsed = true;

    [JsonProperty("id")]
    public int Id { get; set; }

    [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
    public string? Title { get; set; }

    [JsonProperty("subTitle", NullValueHandling = NullValueHandling.Ignore)]
    public string? SubTitle { get; set; }

    [JsonProperty("hasBeenRead", NullValueHandling = NullValueHandling.Ignore)]
    public bool HasBeenRead { get; set; }

    [JsonProperty("publishDate", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? PublishDate { get; set; }

    [JsonProperty("imageUrl", NullValueHandling = NullValueHandling.Ignore)]
    public string? ImageUrl { get; set; }

    [JsonProperty("text", NullValueHandling = NullValueHandling.Ignore)]
    public string? Text { get; set; }

    [JsonIgnore]
    public bool Collapsed
    {
        get => _collapsed;
        set
        {
            // Setting the same value does nothing, so no event or log follows.
            if (value == _collapsed)
                return;

            // Only expanding an unread message marks it read; collapsing never changes
            // HasBeenRead.
            if (!value && !HasBeenRead)
            {
                HasBeenRead = true;
                // HasBeenRead has a plain setter, so its change is raised here by hand.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasBeenRead)));
                // Not awaited: the setter returns at once and does not see the outcome of
                // MarkAsRead, while HasBeenRead is already true.
                Task.Run(async () => await Mvx.IoCProvider.Resolve<MessagesService>().MarkAsRead(Id));
            }

            _collapsed = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Collapsed)));

            FirebaseService.LogCollapsable(this);
        }
    }

    string IListItem.Id => Id.ToString();

    /// <summary>
    /// Cached on first read, so later changes to PublishDate or the language do not change it.
    /// </summary>
    public string DisplayPublishedDate => _displayDate ??= $"{DisplayPublished} {DisplayDate}";

    public string DisplayPublished => "Common_Published".Translate();

    /// <summary>
    /// Day-month-year with dashes; a missing date gives an empty string.
    /// </summary>
    public string DisplayDate => PublishDate?.ToString("dd-MM-yyyy") ?? string.Empty;

    public string TrackingInfo => $"Message_{Id}";

    public event PropertyChangedEventHandler? PropertyChanged;
}
