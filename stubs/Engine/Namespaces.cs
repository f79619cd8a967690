// Stand-in for the engine's UI and scripting namespaces, which the project's files only import
// (nothing in them is called): empty namespaces, compiled into the project's library itself,
// since an empty namespace exists for the compiler only in the code that declares it.
namespace UnityEngine.UI { }
namespace UnityEngine.Scripting { }
