/*
 * Switches a star between two animations by whether its color digit, the fifth character of its
 * name, equals the player's starType, and draws a match at 1.5 times its starting scale. The
 * animator runs only while the star is visible, and Update replays only after starType changes.
 */
using UnityEngine;

public class Star : MonoBehaviour {
	public int lifeCount = 3;
 	
	private int color;
	private int colorSwp;
	private Player coPlayer;
	private Transform trfm;
	private Animator animator;
	private Vector3 basScale;
	
	void Start () {
		coPlayer = GameObject.Find ("Player").GetComponent<Player>();
		trfm = transform;
		animator = GetComponent<Animator>();
		basScale = transform.localScale;
		
		color = int.Parse(name[4].ToString());
		// -1 never equals a starType, so the first visible Update always plays an animation.
		colorSwp = -1;
	}	

	void OnBecameVisible() {
        animator.enabled = true; 
    }
    void OnBecameInvisible() {
        animator.enabled = false; 
    }

	void Update () {
		if ( animator.enabled && colorSwp != coPlayer.starType){
			colorSwp = coPlayer.starType;
			if (coPlayer.starType != color){
				animator.Play(string.Format("Base Layer.Star{0}A",color));
				trfm.localScale = basScale;
			}else{
				animator.Play(string.Format("Base Layer.Star{0}B",color));
				trfm.localScale = basScale * 1.5f;
			}
		}
	}
}
