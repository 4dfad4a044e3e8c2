/*
 * Wraps the account endpoints of the REST service in task-returning calls built on the BaseApi
 * helpers. Fetching returns the parsed response as it is. Create, delete and update turn the reply
 * into a boolean by chaining ContinueWith: create and update rethrow failures through
 * GetException, and delete reads success from the type of the failure. The forgot-password lookup
 * turns any failure into an empty string.
 */
using System.Threading.Tasks;
using Freed.Core.RestApi.BL.Exceptions;
using Freed.Core.RestApi.SAL.Requests;
using Freed.Core.RestApi.SAL.Responses;
using TorbeZo.Core.SAL.Contracts;
using TorbeZo.Core.SAL.Inputs.Account;
using TorbeZo.Core.SAL.Responses.Account;
using TorbeZo.Core.Services;
using TorbeZo.Core.Services.Contracts;
using TorbeZo.Core.Attributes;
using Freed.Core.ApiBase.BL;

namespace TorbeZo.Core.SAL.Implementations;

internal class AccountApi(ITokenHolder tokenHolder, EnvironmentService environmentService) : BaseApi(tokenHolder, environmentService), IAccountApi
{
    public Task<AccountResponse?> FetchAccount() => AuthGet<AccountResponse>("account");

    public Task<bool> CreateAccount(CreateAccountRequest request)
        => Post<BaseResponse>("account", new JsonRequest<CreateAccountRequest>
        {
            Request = request
        }).ContinueWith(task =>
        {
            // Throwing inside the continuation faults the returned task. Callers then see the
            // exception mapped by GetException, or the raw AggregateException when GetException
            // yields null.
            if (task.IsFaulted)
                throw GetException(task.Exception) ?? task.Exception;
            return task.Result!.Success;
        });

    /// <summary>
    /// The result is true only when GetException turns the task's exception into a
    /// NoContentException. Every other outcome gives false.
    /// </summary>
    public Task<bool> DeleteAccount()
        => AuthDelete<BaseResponse>("account").ContinueWith(task => GetException(task.Exception) is NoContentException);

    public Task<bool> UpdateAccount(UpdateAccountRequest request)
        => AuthPatch<BaseResponse>("account", new JsonRequest<UpdateAccountRequest>
        {
            Request = request
        }).ContinueWith(task =>
        {
            if (task.IsFaulted)
                throw GetException(task.Exception) ?? task.Exception;
            return task.Result!.Success;
        });

    /// <summary>
    /// A faulted or cancelled request yields an empty string instead of an exception. The language
    /// id is appended to the query without escaping.
    /// </summary>
    public Task<string> ForgotPasswordUrl()
        => Get<SimpleResponse<string>>($"account/forgot-password?language={CoreConfigAttribute.GetLanguageId()}")
            .ContinueWith(task => !task.IsCompletedSuccessfully ? string.Empty : task.Result!.Data);
}
