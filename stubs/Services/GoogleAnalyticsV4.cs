// Stand-in for the Google Analytics plug-in component: the menu holds one; it sends nothing.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
}
