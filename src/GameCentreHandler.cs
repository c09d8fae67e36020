/*
 * Two enums: the request kinds passed to GameCentreHandler's SendGCRequest, and the kinds of value
 * a request returns.
 */
using UnityEngine;


public enum eGAMECENTER_REQ_TYPE
{
	Login, send_Score, send_Achivement, show_LeaderBoard, show_Achivement, show_CustomAchivement, send_ChallengeFriend, send_IniviteFriend, isLoggedIn
}

public enum eGAMECENTER_RETURN_TYPE
{
	name,score,challengeCount,localPlayerScore,localPlayerRank
}
