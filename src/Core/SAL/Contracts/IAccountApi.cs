/*
 * Asynchronous account calls: fetching returns an AccountResponse, create, update and delete
 * report success as a bool, and ForgotPasswordUrl yields a string.
 */
using System.Threading.Tasks;
using TorbeZo.Core.SAL.Inputs.Account;
using TorbeZo.Core.SAL.Responses.Account;

namespace TorbeZo.Core.SAL.Contracts;

interface IAccountApi
{
    Task<AccountResponse> FetchAccount();

    Task<bool> CreateAccount(CreateAccountRequest request);

    Task<bool> UpdateAccount(UpdateAccountRequest request);

    Task<bool> DeleteAccount();

    Task<string> ForgotPasswordUrl();
}
