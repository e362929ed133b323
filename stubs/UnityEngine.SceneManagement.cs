// Stand-in for UnityEngine.SceneManagement (Unity's scene loading): only named by a script's using; one scene is loaded.
namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
    }
}
