// Stand-in for UnityEngine.Networking: src only imports the namespace (ChangeMainSceneManagerScript), so it holds one empty type to exist.
namespace UnityEngine.Networking
{
    public class UnityWebRequest { }
}
