// Stand-in for the Tiny trail asset: a trail renderer that the scripts switch on and off.
using UnityEngine;

namespace Tiny
{
    public class Trail : MonoBehaviour
    {
    }
}
