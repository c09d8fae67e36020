/*
 * Once, in Awake, this picks scale and position factors from the screen's aspect ratio band and
 * multiplies them into the object's local scale and, optionally, its position. In landscape, it
 * changes y scale and y position, or x scale for backgrounds. In portrait, it changes x scale and
 * x position. Ratios outside every band keep both factors at 1.
 */
using UnityEngine;

public class iOS_AdjustSize :MonoBehaviour
{
	public bool mb_adjustposition;
	public bool mb_isBG;
	private float mf_Scalefactor = 1.0f;
	private float mf_Positionfactor =1.0f;
	private bool mb_isLandScapeMode = true;

	void Awake()
	{
		if(Screen.width  > Screen.height )
		{
			mb_isLandScapeMode = true;
		}else{
			mb_isLandScapeMode = false;
		}
		AdjustSize();
	}

	void AdjustSize()
	{
		float aspectratio = (float)Screen.width/(float)Screen.height;


		if(mb_isLandScapeMode)
		{
			// 16:9 (about 1.78) keeps the factors at 1. 3:2 gives 0.85 and 1.04, and 4:3 (for
			// example 2048 by 1536, about 1.33) gives 0.75 and 1.05. Gaps such as 1.4 to 1.45
			// match no band.
			if (aspectratio > 1.7f  && aspectratio < 1.8f){

				mf_Scalefactor = 1.0f;
				mf_Positionfactor =1.0f;

			}
			else if (aspectratio > 1.45f  && aspectratio < 1.55f)
			{
				mf_Scalefactor = 0.85f;
				mf_Positionfactor =1.040f;
			}
			else if (aspectratio > 1.3f  && aspectratio < 1.4f){
				mf_Scalefactor = 0.75f;
				mf_Positionfactor =1.050f;
			}

			Vector3 localscale =gameObject.transform.localScale;
			Vector3 localpos = gameObject.transform.localPosition;
			// A background is widened only when a non-16:9 band matched. For example, at 4:3 its x
			// scale is multiplied by 1.05 × 1.2 = 1.26.
			if(mb_isBG && mf_Positionfactor !=1.0f)
			{
				gameObject.transform.localScale = new Vector3(localscale.x*mf_Positionfactor*1.2f,localscale.y,localscale.z);
			}
			else
			{
				gameObject.transform.localScale = new Vector3(localscale.x,localscale.y*mf_Scalefactor,localscale.z);
			}

			if(mb_adjustposition)
			{
				gameObject.transform.localPosition = new Vector3(localpos.x,localpos.y*mf_Positionfactor,localpos.z);
			}
		}
		else
		{
			// These are the portrait bands. 3:4 is 0.75, which falls in the third band. Exactly
			// 0.6, or anything from 0.7 to 0.74, keeps the factors at 1.
			if (aspectratio > 0.50f  && aspectratio < 0.6f){

				mf_Scalefactor = 1.0f;
				
			}
			else if (aspectratio > 0.6f  && aspectratio < 0.7f)
			{
				mf_Scalefactor = 0.85f;
				mf_Positionfactor =1.040f;
			}
			else if (aspectratio > 0.74f  && aspectratio < 0.800f){
				mf_Scalefactor = 0.75f;
				mf_Positionfactor =1.050f;
			}
			
			Vector3 localscale =gameObject.transform.localScale;
			Vector3 localpos = gameObject.transform.localPosition;

			gameObject.transform.localScale = new Vector3(localscale.x*mf_Scalefactor,localscale.y,localscale.z);
			if(mb_adjustposition)
			{
				gameObject.transform.localPosition = new Vector3(localpos.x*mf_Positionfactor,localpos.y,localpos.z);
			}
		}
	}
}
