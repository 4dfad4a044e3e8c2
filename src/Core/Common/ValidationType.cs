/*
 * Numbered from Unknown at 0 to Fuel at 15, so an unset ValidationType reads as Unknown and never
 * as a real field.
 */
namespace TorbeZo.Core.Common
{
    public enum ValidationType
    {
        Unknown,
        NewPassword,
        Email,
        FirstName,
        LastName,
        DateOfBirth,
        PhoneNumber,
        CompanyName,
        Street,
        HouseNumber,
        HouseNumberAddition,
        ZipCode,
        City,
        Country,
        Vehicle,
        Fuel
    }
}
