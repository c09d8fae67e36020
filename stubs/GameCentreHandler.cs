// Stand-in for the Game Center bridge: every request is logged, and none is answered.
using UnityEngine;

public class GameCentreHandler
{
	static GameCentreHandler minstance;

	public static GameCentreHandler Instance
	{
		get
		{
			if (minstance == null)
				minstance = new GameCentreHandler();
			return minstance;
		}
	}

	public void SendGCRequest(eGAMECENTER_REQ_TYPE eRequestType, int iValue, System.Action<eGAMECENTER_RETURN_TYPE, string> callback, int iIndex)
	{
		Debug.Log("GameCentreHandler: " + eRequestType + " " + iValue + " " + iIndex);
	}
}
