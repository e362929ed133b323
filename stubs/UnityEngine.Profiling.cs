// Stand-in for UnityEngine.Profiling (Unity's profiler): only named by a script's using.
namespace UnityEngine.Profiling
{
    public class Profiler
    {
    }
}
