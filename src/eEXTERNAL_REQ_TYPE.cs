/*
 * Request kinds passed to ExternalInterfaceHandler.SendRequest. Purchase results come back through
 * a callback such as PopupManager.Receiver.
 */
using UnityEngine;

public enum eEXTERNAL_REQ_TYPE
{
	InAppConsumable, InAppNonConsumable, Show_Banner_Top_Ads, Show_Banner_Bottom_Ads, Show_FullScreen_Ads, Hide_Banner_Ads, 
	Send_Flurry, RateApplication, RateFromMenuPage, MoreGames, CheckNetConnection, AirDropSharing, 
	Hide_FullScreen_Ads, showExitAd, GoogleAnalytics, ShowVideoAds,Initialize,MicStatus
}
