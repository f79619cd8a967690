// Stand-in for the mod loaders and libraries that the project's files only import (nothing in
// them is called): each is an empty namespace. This file is compiled into the project's library
// itself, since an empty namespace exists for the compiler only in the code that declares it.
namespace BepInEx { }
namespace BepInEx.Configuration { }
namespace OtherLoader { }
namespace Sodalite { }
namespace Sodalite.Api { }
namespace ModularSoundFrammework { }
namespace MonoMod { }
namespace Valve.VR { }
namespace Valve.VR.InteractionSystem { }
namespace Valve.Newtonsoft.Json { }
