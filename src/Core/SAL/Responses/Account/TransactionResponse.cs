/*
 * A points transaction shown as a list item, with display helpers for its date, its signed points
 * and a colour chosen by the sign.
 */
using System;
using Newtonsoft.Json;
using TorbeZo.Core.UI;
using Freed.Core.BL.Contracts;
using Freed.Core.UI;
using Freed.Core.UI.Cms.Contents;

namespace TorbeZo.Core.SAL.Responses.Account;

internal class TransactionResponse : IEntity, IListItem
{
    [JsonProperty("description", NullValueHandling = NullValueHandling.Ignore)]
    public string? Description { get; set; }

    [JsonProperty("points", NullValueHandling = NullValueHandling.Ignore)]
    public int Points { get; set; }

    [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
    public string? Type { get; set; }

    [JsonProperty("createdAt", NullValueHandling = NullValueHandling.Ignore)]
    public DateTime? CreatedAt { get; set; }

    /// <summary>
    /// Always empty, so every transaction gives the same list id.
    /// </summary>
    public string Id => string.Empty;

    public string Title => Description ?? string.Empty;

    /// <summary>
    /// In a custom format the slash is replaced by the current culture's date separator.
    /// </summary>
    public string DisplayDate => CreatedAt?.ToString("dd/MM/yyyy") ?? string.Empty;

    public FreedColor PointsColor
    {
        get
        {
            // Zero shows black, gains dark green and losses red.
            if (Points == 0)
                return Colors.Black;
            return Points > 0 ? Colors.DarkGreen : Colors.Red;
        }
    }

    public string DisplayPoints
    {
        get
        {
            // Zero shows nothing; 25 becomes +25, while -10 already carries its minus sign and
            // stays -10.
            if (Points == 0)
                return string.Empty;
            return $"{(Points > 0 ? "+" : "")}{Points}";
        }
    }
}
