/*
 * Keeps an on-screen label in step with the player's apple count. Awake finds the label under
 * TopRightCorner, shows GameManager.Apple and subscribes to the apple-count event. HandlerEvent
 * unwraps each event's count and writes it to the label. OnDestroy unsubscribes only if the event
 * manager still exists.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using SeldeNex;

public class GeneralFunction : MonoBehaviour, IEventListener {

	Text appleLbl;

	void Awake () {

		appleLbl = transform.Find("TopRightCorner/Text").GetComponent<Text>() ;

		appleLbl.text = GameManager.Apple.ToString() ;

		EventMgr.Instance.AddEventListener(EventDefine.Knife_SetAppleCnt, this) ;

	}

	void OnDestroy()
	{
		if(EventMgr.Instance != null)
		{
			EventMgr.Instance.RemoveEventListener(EventDefine.Knife_SetAppleCnt, this) ;
		}	
	}

	void SetAppleCnt(int cnt)
	{
		appleLbl.text = cnt.ToString();
	}

	public bool HandlerEvent(EventDefine id, object param1=null, object param2 = null)
	{
		switch(id)
		{
			case EventDefine.Knife_SetAppleCnt:
				// param1 must hold a boxed ObscuredInt, since unboxing any other type throws.
				ObscuredInt playerApple = (ObscuredInt)param1 ;

				SetAppleCnt(playerApple);
				break ;
		}

		return true ;
	}

	public int EventPriority{
		get{
			return 101;
		}
	}
} 
