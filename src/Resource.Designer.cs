#pragma warning disable 1591

namespace TorbeZo {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Android.Resource.Designer", "16.0.0.0")]
    public class Resource : global::_Microsoft.Android.Resource.Designer.Resource {
    }
}
#pragma warning restore 1591
