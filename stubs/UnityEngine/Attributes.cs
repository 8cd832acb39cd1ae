// Stand-in for the Unity engine's inspector attributes: AddComponentMenu, Header, HideInInspector
// and SerializeField (which the stand-in reads when it wires a behaviour's fields and clones it).
using System;

namespace UnityEngine
{
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class SerializeField : Attribute
    {
    }
}
