// Stand-in for the Cardboard VR SDK's head-tracking component: there is no headset here.
using UnityEngine;

public class CardboardHead : MonoBehaviour { }
