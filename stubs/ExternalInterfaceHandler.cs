// Stand-in for the native ads and in-app purchase bridge. Every request is logged; a purchase
// answers unpaid ("false") unless a test has set ms_purchaseResult itself.
using UnityEngine;

public class ExternalInterfaceHandler
{
	static ExternalInterfaceHandler minstance;
	/// <summary>What a purchase answers; only a test sets it to "true".</summary>
	public string ms_purchaseResult = "false";

	public static ExternalInterfaceHandler Instance
	{
		get
		{
			if (minstance == null)
				minstance = new ExternalInterfaceHandler();
			return minstance;
		}
	}

	public void SendRequest(eEXTERNAL_REQ_TYPE eRequestType, string strRequestedData, System.Action<eEXTERNAL_REQ_TYPE, string, string> callback)
	{
		Debug.Log("ExternalInterfaceHandler: " + eRequestType + " " + strRequestedData);
		if (callback != null && (eRequestType == eEXTERNAL_REQ_TYPE.InAppConsumable || eRequestType == eEXTERNAL_REQ_TYPE.InAppNonConsumable))
			callback(eRequestType, strRequestedData, ms_purchaseResult);
	}
}
