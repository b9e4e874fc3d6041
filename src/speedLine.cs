/*
 * Fades in and scrolls a speed-line texture on this object's renderer once the player's slide
 * speed exceeds 12, using the player, renderer and colour cached in Start.
 */
using UnityEngine;

public class speedLine : MonoBehaviour {

	private float fOffsetStep;
	private float fTextureOffset;
	public float speed ;
	public Renderer wave;
	
	private Player player;
	public float aph;
	private Color  colorWave;
	
	private float fOffSet;

	private float fAlphaFactor;
	// Use this for initialization
	void Start () {
		player = Player.GetInstance();
		wave = gameObject.renderer;
		colorWave = wave.material.color;
		
	}
	private static bool bPlayWind = true;
	// Update is called once per frame
	void Update () {
		
		if(player.m_oControlSlide.m_fSpeed > 12)
		{

			if(bPlayWind)
			{
				bPlayWind = false;
			}
			// Lines show only near top speed: at 95% of max the factor is 1 - 0.05*10 = 0.5, and
			// below 90% it goes negative, which Lerp clamps to 0.
			fAlphaFactor = 1 -( (1-player.m_oControlSlide.m_fSpeed/player.GetMaxSpeed()) * 10);
			aph = Mathf.Lerp(0,1,fAlphaFactor);
			colorWave.a = aph;
			wave.material.color = colorWave;
	
			fOffsetStep = player.m_oControlSlide.m_fSpeed/15*Time.deltaTime;
			fTextureOffset += -fOffsetStep;
			// Stepping back by one keeps the offset between -1 and 1.
			if (fTextureOffset > 1.0){
				fTextureOffset --;
			}
			else if (fTextureOffset < -1.0){
				fTextureOffset ++;
			}
			wave.material.mainTextureOffset = new Vector2 (fTextureOffset, 0);
		}else{
				bPlayWind = true;
		}
	}
	
}
