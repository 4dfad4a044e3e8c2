/*
 * Values follow declaration order from Unknown at 0 to None at 18, with ValidEmail at 16.
 * Inserting a member in the middle would shift the number of every later member, including any
 * values already stored as integers.
 */
namespace TorbeZo.Core.Common
{
    public enum ValidationError
    {
        Unknown,
        CultureFormat,
        DateOfBirthInvalid,
        FieldRequired,
        HouseNumberFormat,
        HouseNumberNotZero,
        InvalidCountry,
        InvalidGrantType,
        PageNumberGreaterThanZero,
        PageSizeGreaterThanOrEqualToZero,
        PasswordComplexity,
        PasswordLowerCaseLetter,
        PasswordNumber,
        PasswordSpecialCharacter,
        PasswordUpperCaseLetter,
        PhoneNumberFormat,
        ValidEmail,
        ZipCodeFormat,
        None
    }
}
