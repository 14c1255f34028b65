// Stand-in for the WebCab libraries: the namespaces that the code only names in using directives
// (WebCab.Libraries.Global, .Finance.Options.Exotic, .Functions.Vba, .Opt,
// .SettingsCommon.Common.Utils.SettingsNonPublic). Nothing in them is called; each holds one
// internal marker class so that the namespace exists for the using directives.

namespace WebCab.Libraries.Global
{
	internal static class NamespaceMarker { }
}

namespace WebCab.Libraries.Finance.Options.Exotic
{
	internal static class NamespaceMarker { }
}

namespace WebCab.Libraries.Functions.Vba
{
	internal static class NamespaceMarker { }
}

namespace WebCab.Libraries.Opt
{
	internal static class NamespaceMarker { }
}

namespace WebCab.Libraries.SettingsCommon.Common.Utils.SettingsNonPublic
{
	internal static class NamespaceMarker { }
}
