// Namespaces that some files import and use nothing from.
namespace Velbevan.Reflection { }
namespace Velbevan.Behavior { }
namespace WeaponManagerJSON { }
namespace GHTools { }
