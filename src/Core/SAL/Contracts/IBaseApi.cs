/*
 * Lets callers read and replace the base URL string at runtime.
 */
using System.Net.Http;

namespace TorbeZo.Core.SAL.Contracts;

public interface IBaseApi
{
    void UpdateBaseUrl(string baseUrl);

    string GetBaseUrl();
}
