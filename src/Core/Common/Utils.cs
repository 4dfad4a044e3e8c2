/*
 * Turns error response bodies into data or dialogs. Account validation bodies become
 * ValidationHelper arrays, and other REST failures become a translated dialog. Any failure while
 * doing either falls back to an empty result or a generic error dialog.
 */
using TorbeZo.Core.SAL.Contracts;
using System;
using System.Linq;
using Freed.Core;
using Freed.Core.Attributes;
using Freed.Core.Commands;
using Freed.Core.Modules;
using Freed.Core.RestApi.BL.Exceptions;
using Freed.Core.RestApi.SAL.Contracts;
using Freed.Core.RestApi.SAL.Responses;
using Freed.Core.Services;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.SAL.Inputs.Account;
using Freed.Core.RestApi.SAL.Requests;
using System.Net.Http;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TorbeZo.Core.Common;

internal static class Utils
{
    /// <summary>
    /// Expects a JSON object that maps each field to an array of error codes. The
    /// "validationError_" prefix is stripped before each code is parsed, and keys or codes that
    /// fail to parse become Unknown.
    /// </summary>
    public static ValidationHelper[] GetValidationHelpersFromAccountException(string content)
    {
        try
        {
            var validationErrors = JsonConvert.DeserializeObject<Dictionary<string, string[]>>(content);
            
            if(validationErrors is null)
            {
                return Array.Empty<ValidationHelper>();
            }

            // ToArray runs inside the try, so a null code array fails inside it and also ends in
            // the empty result, just as malformed JSON does.
            return validationErrors.Select(x=> new ValidationHelper()
            {
                ValidationType = Enum.TryParse(x.Key, out ValidationType validationType) ? validationType : ValidationType.Unknown,
                ValidationErrors = x.Value.Select(f=> Enum.TryParse(f.Replace("validationError_", String.Empty), out ValidationError validationError) ? validationError : ValidationError.Unknown).ToArray()
            }).ToArray();
        }
        catch 
        {
            return Array.Empty<ValidationHelper>();
        }
    }

    public static void HandleException(this RestException restException)
    {
        try
        {
            // The body must be a JSON string, which is used as a key prefix: "X_Error" yields the
            // keys X_Error_Title and X_Error_Body.
            var message = JsonConvert.DeserializeObject<string>(restException.Content);

            DependencyResolver.Resolve<IDialogService>().RaiseDialog((message + "_Title").Translate(), (message + "_Body").Translate(), new DialogCancelCommand());
        }
        catch 
        {
            // Reached when the body is not a JSON string, or when raising the first dialog throws.
            DependencyResolver.Resolve<IDialogService>().RaiseDialog("Common_UnknownError_Title".Translate(), "Common_UnkownError_Body".Translate(), new DialogCancelCommand());
        }
    }
}
