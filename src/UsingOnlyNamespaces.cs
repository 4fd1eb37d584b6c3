// Namespaces of the product that files of this module import without using anything from them; they only need to exist.

namespace Gartetix.Controls.Prompt { }
namespace Gartetix.Tasking { }
namespace Gartetix.GartetixX.Cache { }
namespace Gartetix.GartetixX.CoreResource { }
namespace Gartetix.GartetixX.CorporateIdentity { }
namespace Gartetix.GartetixX.FormRegistry { }
namespace Gartetix.GartetixX.Options { }
namespace Gartetix.GartetixX.WatchdogEngine { }
namespace Gartetix.GartetixX.Tools.CooperationAppUtils { }
namespace Gartetix.GartetixX.Tools.Tools { }
namespace Gartetix.GartetixX.tools { }
namespace Gartetix.GartetixX.Data.Extentions { }
namespace Gartetix.GartetixX.Localizations { }
namespace Gartetix.GartetixX.ZalvaFen.Extentions { }
namespace Gartetix.GartetixX.Interfaces { }
namespace Gartetix.GartetixX.Licence { }
namespace Gartetix.GartetixX.LicenceManagement { }
namespace Gartetix.GartetixX.Utils { }
namespace GartetixXdata.Extentions { }
namespace GartetixXLicence { }
namespace GartetixXTools { }
namespace PMXCoop.SendMessagesCore { }

namespace Gartetix.Controls.EventArguments
{
    /// <summary>
    /// Event data of the main application's tool bars; this module only imports it (using static).
    /// </summary>
    public class ToolBarButtonEventArgs : EventArgs
    {
    }
}
