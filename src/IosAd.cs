/*
 * An empty component with no behavior of its own.
 */
using GoogleMobileAds.Api;
using UnityEngine;

class IosAd : MonoBehaviour
{
}
