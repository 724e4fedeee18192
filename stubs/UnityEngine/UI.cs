// Stand-in for the Unity engine's UI and Advertisements modules (UnityEngine.UI,
// UnityEngine.Advertisements). Not Unity's code.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.Advertisements
{
}
