namespace TorbeZo.Core.Common;

/// <summary>
/// Production is 0, so a missing stored value reads as Production.
/// </summary>
public enum Environment
{
    Production,
    Accept,
    Test
}
