// Stand-in for NGUI's UIPanel (headless; see README): the root of a group of widgets.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
