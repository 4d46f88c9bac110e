// Plain stand-in for Easy Performant Outline: the outline is shown while the component is enabled.
using UnityEngine;

namespace EPOOutline
{
    public class Outlinable : Behaviour
    {
    }
}
