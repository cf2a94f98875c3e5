/*
 * Bridges a Java listener interface to a C# IAdmobListener and forwards each ad event to it.
 */
using UnityEngine;

namespace admob
{
public class AdmobListenerProxy : AndroidJavaProxy {

    IAdmobListener listener;
    
    internal AdmobListenerProxy(IAdmobListener listener) : base("com.admob.plugin.IAdmobListener") {
		this.listener = listener;
	}
    
    /// <summary>
    /// Java calls this by this exact name and signature; the event is dropped when no listener is
    /// set.
    /// </summary>
    void onAdmobEvent(string adtype, string eventName, string paramString) {
		if(listener!=null){
			listener.onAdmobEvent(adtype, eventName, paramString);
		}
	}

	 public override string  toString ()
	{
		return  "AdmobListenerProxy";
	}

}
}
