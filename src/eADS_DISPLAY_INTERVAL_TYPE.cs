/*
 * The two ways an ad display interval can be measured: by time delay or by counter.
 */
using UnityEngine;

public enum eADS_DISPLAY_INTERVAL_TYPE
{
	TimeDelay, Counter
}
