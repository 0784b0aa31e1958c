/*
 * Builds the whole stage once when the scene starts. It lays marker lines with height labels every
 * 10 units and a full row of 11 stars just below the start. Then come 200 rows 5 units apart, each
 * with two stars in different random columns and, above set heights, a 10% chance each of a ripple
 * and an enemy. Every instance goes under the Stage object and is renamed without "(Clone)", so
 * the name checks in Player and Star match the prefab names.
 */
using UnityEngine;

public class StageCreater : MonoBehaviour {
	public SpriteRenderer Player;
	public SpriteRenderer[] Stars;
	public SpriteRenderer[] Ripple;
	public SpriteRenderer[] Enemys;
	public LineRenderer goLine;

	void Start () {
		const int MaxWidth = 11;
		const float MaxWidthSpace = 0.5f;

		// Leftmost column: (-5.5 + 0.5) * 0.5 = -2.5, so the 11 columns run from -2.5 to 2.5, the
		// same span Player allows.
		float px = (-MaxWidth * 0.5f + 0.5f) * MaxWidthSpace;
		float py = 0;
		
		int[] posSw = new int[MaxWidth];
		int rnd;
		
		// make GameObject tree
		GameObject goStage = GameObject.Find("Stage");
		
		// Hight lines
		for (float i=0; i<1000f; i+=MaxWidthSpace*20f) {
			LineRenderer floorLineRender = (LineRenderer)MonoBehaviour.Instantiate(goLine, Vector3.zero, Quaternion.identity);
			floorLineRender.transform.parent = goStage.transform;
			floorLineRender.SetPosition(0, new Vector3(px-MaxWidthSpace,i,0));
			floorLineRender.SetPosition(1, new Vector3(px+MaxWidth*MaxWidthSpace,i,0));
			floorLineRender.SetWidth(0.05f, 0.05f);
			floorLineRender.name = floorLineRender.name.Replace("(Clone)", string.Empty);
			GameObject tm = floorLineRender.transform.FindChild("HeightText").gameObject;
			TextMesh tmMesh = tm.GetComponent<TextMesh>();
			tmMesh.transform.position += new Vector3(0,i,0);
			tmMesh.text = string.Format("{0}",i);
		}
		
		// start position
		py -= MaxWidthSpace;
		for (int i=0;i<MaxWidth;i++){
			Vector3 pos;
			pos = new Vector3(px+(i*MaxWidthSpace), py, 0);
			SpriteRenderer star = (SpriteRenderer)MonoBehaviour.Instantiate(Stars[Random.Range(0,4)], pos, Quaternion.identity);
			star.transform.parent = goStage.transform;
			star.name = star.name.Replace("(Clone)", string.Empty);
		}
		// py is now 4.5, and each row adds 5 first, so the rows run from 9.5 to 1004.5.
		py += (MaxWidthSpace * 10);
		
		for (int d=0;d<200;d++){
			py += MaxWidthSpace * 10;
			
			// blank set
			for (int i=0;i<MaxWidth;i++){
				posSw[i] = 0;
			}
			
			// 0 & 1 stone
			for (int itr=0;itr<2;itr++){
				// Draws random columns until a free one comes up; at most three of the 11 are
				// taken, so the loop ends.
				while(true){
					rnd = Random.Range(0,MaxWidth);
					if (posSw[rnd] == 0){
						break;
					}
				}
				posSw[rnd] = 1;
				Vector3 pos;
				pos = new Vector3(px+(rnd*MaxWidthSpace), py, 0);
				SpriteRenderer star = (SpriteRenderer)MonoBehaviour.Instantiate(Stars[Random.Range(0,4)], pos, Quaternion.identity);
				star.transform.parent = goStage.transform;
				star.name = star.name.Replace("(Clone)", string.Empty);
			}
			
			// 2 Ripple stone
			if ( py > 50 && Random.Range(0,100) < 10){
				while(true){
					rnd = Random.Range(0,MaxWidth);
					if (posSw[rnd] == 0){
						break;
					}
				}
				posSw[rnd] = 2;
				Vector3 pos;
				pos = new Vector3(px+(rnd*MaxWidthSpace), py, 0);
				SpriteRenderer ripple = (SpriteRenderer)MonoBehaviour.Instantiate(Ripple[0], pos, Quaternion.identity);
				ripple.transform.parent = goStage.transform;
				ripple.name = ripple.name.Replace("(Clone)", string.Empty);
			}
			
			// Enemys
			if ( py > 100 && Random.Range(0,100) < 10){
				while(true){
					rnd = Random.Range(0,MaxWidth);
					if (posSw[rnd] == 0){
						break;
					}
				}
				Vector3 pos;
				pos = new Vector3(px+(rnd*MaxWidthSpace), py, 0);
				SpriteRenderer enemy = (SpriteRenderer)MonoBehaviour.Instantiate(Enemys[0], pos, Quaternion.identity);
				enemy.transform.parent = goStage.transform;
				enemy.name = enemy.name.Replace("(Clone)", string.Empty);
			}
		}
	}
	
	void Update () {
	}
}
