/*
 * Holds the account profile returned by the service: personal details, address, points and the
 * chosen vehicle and fuel type ids. Newtonsoft.Json fills it from the key named on each property.
 * Every property ignores JSON nulls, so a null in the payload leaves the property at its default
 * instead of setting it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TorbeZo.Core.SAL.Responses.Account
{
    internal class AccountResponse : BaseResponse
    {
        [JsonProperty("culture", NullValueHandling = NullValueHandling.Ignore)]
        public string? Culture { get; set; }

        /// <summary>
        /// Roles stays null, not empty, when the key is missing or null.
        /// </summary>
        [JsonProperty("roles", NullValueHandling = NullValueHandling.Ignore)]
        public List<string>? Roles { get; set; }

        [JsonProperty("email", NullValueHandling = NullValueHandling.Ignore)]
        public string? Email { get; set; }
        [JsonProperty("firstName", NullValueHandling = NullValueHandling.Ignore)]
        public string? FirstName { get; set; }
        [JsonProperty("lastName", NullValueHandling = NullValueHandling.Ignore)]
        public string? LastName { get; set; }
        [JsonProperty("dateOfBirth", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateOfBirth { get; set; }
        [JsonProperty("phoneNumber", NullValueHandling = NullValueHandling.Ignore)]
        public string? PhoneNumber { get; set; }

        /// <summary>
        /// Points is a non-nullable int, so a null or missing "points" key leaves it at 0, and an
        /// absent value looks the same as zero points.
        /// </summary>
        [JsonProperty("points", NullValueHandling = NullValueHandling.Ignore)]
        public int Points { get; set; }

        [JsonProperty("companyName", NullValueHandling = NullValueHandling.Ignore)]
        public string? CompanyName { get; set; }
        [JsonProperty("street", NullValueHandling = NullValueHandling.Ignore)]
        public string? Street { get; set; }
        [JsonProperty("houseNumber", NullValueHandling = NullValueHandling.Ignore)]
        public string? HouseNumber { get; set; }
        [JsonProperty("houseNumberAddition", NullValueHandling = NullValueHandling.Ignore)]
        public string? HouseNumberAddition { get; set; }
        [JsonProperty("zipCode", NullValueHandling = NullValueHandling.Ignore)]
        public string? ZipCode { get; set; }
        [JsonProperty("city", NullValueHandling = NullValueHandling.Ignore)]
        public string? City { get; set; }
        [JsonProperty("country", NullValueHandling = NullValueHandling.Ignore)]
        public string? Country { get; set; }

        /// <summary>
        /// Both ids stay 0 when their key is null or absent, because the ignore setting skips the
        /// setter; 0 therefore also means no value was sent.
        /// </summary>
        [JsonProperty("vehicleTypeId", NullValueHandling = NullValueHandling.Ignore)]
        public int VehicleTypeId { get; set; }
        [JsonProperty("fuelTypeId", NullValueHandling = NullValueHandling.Ignore)]
        public int FuelTypeId { get; set; }
    }
}
