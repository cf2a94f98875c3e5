/*
 * Shows an interstitial when enabled and preloads one, without showing it, when disabled.
 */
using UnityEngine;

public class LoadShowAdmob : MonoBehaviour
{
    void OnEnable() {
        SDKManager.Instance.ShowInterstitial();
    }
    void OnDisable() {
        SDKManager.Instance.LoadInterstitial(false);
    }
}
