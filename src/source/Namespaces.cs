// namespaces that using lines name and nothing fills
namespace Ishtar.Net { }
namespace Bralefen.Core { }
namespace Bralefen.Core.Net { }
namespace Bralefen.Base { }
namespace Bralefen.Network { }
namespace Bralefen.Util { }
namespace Bralefen.User.Map { }
namespace Bralefen.User.TreasureChest.Protocols { }
namespace Bralefen.Protocols.Conversions { }
