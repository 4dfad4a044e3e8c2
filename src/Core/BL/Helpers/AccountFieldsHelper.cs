/*
 * Builds the ordered list of account form items over one request object. Each field starts from
 * the request's current value, and its change callback writes the edit back into that same
 * request. The request therefore holds the form's state and is what the caller later sends. The
 * texts are filled once, by the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Freed.Core.Attributes;
using TorbeZo.Core.BL.SectionItems;
using TorbeZo.Core.Common;
using TorbeZo.Core.SAL.Inputs.Account;

namespace TorbeZo.Core.BL.Helpers
{
    /// <summary>
    /// The personal and address fields of an account, shared by registration and the account
    /// screen; edits go straight into the request.
    /// </summary>
    internal class AccountFieldsHelper : ITranslatable
    {
        /// <summary>
        /// SetTranslations fills the T_ properties here, before CreateSections reads them;
        /// T_Country takes its text from the key in its attribute.
        /// </summary>
        public AccountFieldsHelper() => this.SetTranslations();

        /// <summary>
        /// This is an iterator: items are built only when the result is enumerated, and each
        /// enumeration builds new items from the request's values at that moment.
        /// </summary>
        public IEnumerable<IListItem> CreateSections(BaseAccountRequest request, CountryListItem[] countries)
        {
            yield return OGInputSectionItem.For(ValidationType.FirstName, T_FirstName, request.FirstName, v => request.FirstName = v);
            yield return OGInputSectionItem.For(ValidationType.LastName, T_LastName, request.LastName, v => request.LastName = v);
            // The time part of a chosen date is dropped with .Date, and a cleared value sets
            // DateOfBirth to null.
            yield return new OGDateTimeSectionItem
            {
                ValidationType = ValidationType.DateOfBirth,
                Title = T_DateOfBirth,
                Placeholder = T_DateOfBirth,
                Value = request.DateOfBirth,
                OnValueChanged = (_, v) => request.DateOfBirth = v?.Date
            };
            yield return OGInputSectionItem.For(ValidationType.PhoneNumber, T_PhoneNumber, request.PhoneNumber, v => request.PhoneNumber = v, KeyboardType.Phone);
            yield return OGInputSectionItem.For(ValidationType.CompanyName, T_CompanyName, request.CompanyName, v => request.CompanyName = v);
            // After the personal fields come a size-16 spacer and the address subtitle, then
            // street, house number with addition side by side, zip code with city side by side,
            // and country.
            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);
            yield return new SubTitleListItem(T_Address);
            yield return OGInputSectionItem.For(ValidationType.Street, T_Street, request.Street, v => request.Street = v);
            yield return new SplitInputSectionItem
            {
                LeftSectionItem = OGInputSectionItem.For(ValidationType.HouseNumber, T_HouseNumber, request.HouseNumber, v => request.HouseNumber = v, KeyboardType.Number),
                RightSectionItem = OGInputSectionItem.For(ValidationType.HouseNumberAddition, T_HouseNumberAddition, request.HouseNumberAddition, v => request.HouseNumberAddition = v)
            };
            yield return new SplitInputSectionItem
            {
                LeftSectionItem = OGInputSectionItem.For(ValidationType.ZipCode, T_ZipCode, request.ZipCode, v => request.ZipCode = v),
                RightSectionItem = OGInputSectionItem.For(ValidationType.City, T_City, request.City, v => request.City = v)
            };
            yield return new OGSelectSectionItem
            {
                Title = T_Country,
                Placeholder = T_Country,
                ListItems = countries,
                Value = countries.FirstOrDefault(i => i.CountryResponse.Title == request.Country),
                OnValueChanged = (si, v) => request.Country = (v as CountryListItem)?.CountryResponse.Title ?? string.Empty
            };
        }

        public string T_FirstName { get; private set; }
        public string T_LastName { get; private set; }
        public string T_DateOfBirth { get; private set; }
        public string T_PhoneNumber { get; private set; }
        public string T_CompanyName { get; private set; }
        public string T_Address { get; private set; }
        public string T_Street { get; private set; }
        public string T_HouseNumber { get; private set; }
        public string T_HouseNumberAddition { get; private set; }
        public string T_ZipCode { get; private set; }
        public string T_City { get; private set; }
        [Translate("Common_Country")]
        public string T_Country { get; private set; }
    }
}
