// Stand-in for DevExpress WinForms: namespaces that the project only names in using directives
// (DevExpress.Data, XtraEditors.Popup, XtraEditors.DXErrorProvider, XtraNavBar, Utils.Controls,
// XtraPivotGrid). Each holds one internal marker type so that the namespace exists in the assembly.

namespace DevExpress.Data { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.Popup { internal static class NamespaceMarker { } }
namespace DevExpress.XtraEditors.DXErrorProvider { internal static class NamespaceMarker { } }
namespace DevExpress.XtraNavBar { internal static class NamespaceMarker { } }
namespace DevExpress.Utils.Controls { internal static class NamespaceMarker { } }
namespace DevExpress.XtraPivotGrid { internal static class NamespaceMarker { } }
