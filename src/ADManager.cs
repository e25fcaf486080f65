/*
 * Keeps one ADManager alive across scene loads, and Awake destroys any later copy. ShowReward
 * ignores its string and calls SelectLv.instance.UnlockLv and
 * SelectAirPlane.instance.UnlockAirplane.
 */
using UnityEngine;

public class ADManager : MonoBehaviour
{
    public static ADManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    public void ShowLoadExpressSplashAd()
    {
    }
    public void ShowFullScreanVideo()
    {
    }

    public void ShowReward(string str)
    {
        SelectLv.instance.UnlockLv();
        SelectAirPlane.instance.UnlockAirplane();
    }


    public void ShowLoadNativeAd()
    {
    }

}
