// Stand-in for the TrailsFX asset: a trail effect that the scripts switch on and off.
using UnityEngine;

namespace TrailsFX
{
    public class TrailEffect : MonoBehaviour
    {
    }
}
