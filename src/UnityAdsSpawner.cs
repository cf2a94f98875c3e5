/*
 * A component with a gameID setting and two public handlers, one of which takes a float amount,
 * that UI events can call.
 */
using UnityEngine;


public class UnityAdsSpawner : MonoBehaviour{
    public string gameID;
    // Use this for initialization
    void Awake () 
    {
       
    }
  
    public void OnShowAdsFM(float amount)
    {
     
    }

    public void OnShowAdsSimple()
     {
    }
}
