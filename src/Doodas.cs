/*
 * Scatters randomly picked sprite prefabs in mirrored vertical bands around x = 240 when the
 * object wakes up. Awake also looks up three child transforms, then starts the init coroutine,
 * which builds one band pair per frame. Each band farther from the centre gets more sprites and
 * higher alpha, scale and speed ranges.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Doodas : MonoBehaviour {

	private Transform trans;

	private Transform[] level = new Transform[3];

	private Vector3 startVector = new Vector3 (0,0,0);

	/// <summary>
	/// Bands per side, and the sprite-count range that the bands interpolate between.
	/// </summary>
	int amountTiles = 3;
	int maxSpritesInTile = 19;
	int minSpritesInTile = 7;

	float minSpeed = 20;
	float maxSpeed = 275;

	float minScale = 0.3f;
	float maxScale = 1.06f;

	float maxAlpha = 0.11f;

	float minAlpha = 0.04f;


	void Awake () {
		trans = transform;

		level[0] = trans.FindChild("_level1");
		level[1] = trans.FindChild("_level2");
		level[2] = trans.FindChild("_level3");
		StartCoroutine(init());

	}

	IEnumerator init () {
		List<Dooda> d = GameSettings.i.getDoodas();

		// Each band is 80 units wide, so three bands per side span 240 units.
		float tileWidth = 240f / amountTiles;

		if(d != null){
			if(d.Count > 0){
				for(float i = 0; i<(amountTiles); i++){

					// Gives 0.25, 0.5 and 0.75 for the three bands, so sprite counts are 10, 13
					// and 16.
					float divider = (i+1)/(amountTiles+1);

					float amountSpritesInTile = Mathf.Lerp(minSpritesInTile, maxSpritesInTile, divider);
					float tileWidthStartX = i * tileWidth;
					float tileWidthEndX = i * tileWidth + tileWidth;
					// Spreads the band's sprites evenly over a height of 0 to 800, e.g. steps of
					// 80 for 10 sprites.
					float heightStep = 800 / amountSpritesInTile;

					float _difAlpha = (maxAlpha - minAlpha) / amountTiles * 0.4f;

					float _maxAlpha = Mathf.Lerp(minAlpha, maxAlpha, divider);
					// Each band raises its minimum by 40% of a third of the full range; the
					// maximum is interpolated.
					float _minAlpha = minAlpha + _difAlpha * i;

					float _difScale = (maxScale - minScale) / amountTiles * 0.4f;

					float _maxScale = Mathf.Lerp(minScale, maxScale, divider);
					float _minScale = minScale + _difScale * i;

					float _difSpeed = (maxSpeed - minSpeed) / amountTiles * 0.4f;

					float _maxSpeed = Mathf.Lerp(minSpeed, maxSpeed, divider);
					float _minSpeed = minSpeed + _difSpeed * i;

					for(float j = 0; j<amountSpritesInTile; j++){

						//left
						float x = Random.Range(240 - tileWidthStartX, 240 -tileWidthEndX);
						float rndmAlpha= Random.Range(_minAlpha, _maxAlpha);
						float rndmScale = Random.Range(_minScale, _maxScale);
						float rndmSpeed = Random.Range(_minSpeed, _maxSpeed);

						Quaternion rndmRotation = Quaternion.Euler(new Vector3(0,0,Random.Range(0f,360f)));
						
						Dooda doodaLeft = (Dooda) Instantiate(d[Random.Range(0,d.Count)], new Vector3(x,heightStep*j,1.5f), rndmRotation);
						doodaLeft.activate(rndmSpeed, rndmScale, rndmAlpha);

						//right
						x = Random.Range(240 + tileWidthStartX, 240 + tileWidthEndX);
						rndmAlpha= Random.Range(_minAlpha, _maxAlpha);
						rndmScale = Random.Range(_minScale, _maxScale);
						rndmSpeed = Random.Range(_minSpeed, _maxSpeed);
						rndmRotation = Quaternion.Euler(new Vector3(0,0,Random.Range(0f,360f)));
						Dooda doodaRight = (Dooda) Instantiate(d[Random.Range(0,d.Count)], new Vector3(x,heightStep*j,1.5f), rndmRotation);
						doodaRight.activate(rndmSpeed, rndmScale, rndmAlpha);
					}
					// Finishing one band pair per frame spreads the instantiation cost over
					// several frames.
					yield return new WaitForEndOfFrame();
				}
			}
		}
	}

}
