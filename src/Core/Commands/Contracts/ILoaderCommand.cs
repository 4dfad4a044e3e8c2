/*
 * Any object with a readable and writable IsLoading flag can implement this.
 */
namespace TorbeZo.Core.Commands.Contracts;

public interface ILoaderCommand
{
    bool IsLoading { get; set; }
}
