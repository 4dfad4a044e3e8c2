/*
 * Extends IEntity with settable Email and Password string properties.
 */
using Freed.Core.BL.Contracts;

namespace TorbeZo.Core.SAL.Inputs.Contracts;

interface IAccountInput : IEntity
{
    string Email { get; set; }
    string Password { get; set; }
}
