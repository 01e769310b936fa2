// Stand-in for the Blur image effect (not the effect): the scripts only turn it on and off.
using UnityEngine;

public class Blur : MonoBehaviour
{
}
