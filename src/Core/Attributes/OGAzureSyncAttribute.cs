/*
 * Azure CMS sync configuration with a placeholder app id. It syncs only the AppSettings type into
 * a FileBase database and has complete sync turned off.
 */
using Freed.Core.Attributes;
using Freed.Core.BL;
using Freed.Core.DL;

namespace TorbeZo.Core.Attributes
{
    internal class OGAzureSyncAttribute : AzureCmsConfigurationAttribute
    {
        public OGAzureSyncAttribute()
                : base("YOUR_AZURE_CMS_APP_ID", null, [])
        {
            AllowCompleteSync = false;
            DatabaseType = typeof(FileBase);

            DataTypes =
            [
                typeof(AppSettings)
            ];
        }
    }
}
