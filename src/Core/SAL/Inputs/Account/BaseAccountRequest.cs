/*
 * Shared profile fields for account create and update bodies, mapped to camelCase JSON names with
 * Newtonsoft. Strings default to empty, so they serialize as empty text rather than null. The
 * vehicle and fuel selections are held as list items but sent only as their ids.
 */
using System;
using Newtonsoft.Json;
using Freed.Core.BL.Contracts;

namespace TorbeZo.Core.SAL.Inputs.Account;

abstract internal class BaseAccountRequest
{
    [JsonProperty("email")]
    public string Email { get; set; } = string.Empty;

    [JsonProperty("firstName")]
    public string FirstName { get; set; } = string.Empty;

    [JsonProperty("lastName")]
    public string LastName { get; set; } = string.Empty;

    [JsonProperty("phoneNumber")]
    public string PhoneNumber { get; set; } = string.Empty;

    [JsonProperty("companyName")]
    public string CompanyName { get; set; } = string.Empty;

    [JsonProperty("street")]
    public string Street { get; set; } = string.Empty;

    [JsonProperty("houseNumber")]
    public string HouseNumber { get; set; } = string.Empty;

    [JsonProperty("houseNumberAddition")]
    public string HouseNumberAddition { get; set; } = string.Empty;

    [JsonProperty("zipCode")]
    public string ZipCode { get; set; } = string.Empty;

    [JsonProperty("city")]
    public string City { get; set; } = string.Empty;

    [JsonProperty("country")]
    public string Country { get; set; } = string.Empty;

    [JsonProperty("dateOfBirth")]
    public DateTime? DateOfBirth { get; set; }

    /// <summary>
    /// Derived from the selected item, so with no vehicle chosen the body carries an empty id
    /// rather than null.
    /// </summary>
    [JsonProperty("vehicleTypeId")]
    public string VehicleTypeId => Vehicle?.Id ?? string.Empty;

    [JsonProperty("fuelTypeId")]
    public string FuelTypeId => Fuel?.Id ?? string.Empty;

    /// <summary>
    /// Kept out of the JSON; only its id reaches the request, through VehicleTypeId.
    /// </summary>
    [JsonIgnore]
    public IListItem? Vehicle { get; set; }

    [JsonIgnore]
    public IListItem? Fuel { get; set; }
}
