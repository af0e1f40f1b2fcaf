using UnityEngine;

public class VSInfoControl : SystemBase<VSInfoControl> {

	GameObject	game_start_01;
	GameObject	game_start_02;

	// Use this for initialization
	void Awake () {
	}
	
	public void	SetUp() {
		if( SystemBase<StageController>.Instance == null ) { return; }
		
		// Hidden on setup, and only when a StageController exists; reqGameStart and endGameStart
		// toggle it afterwards.
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	public bool update () {
		return true;
	}
	
	public	void	reqGameStart() {
		gameObject.SetActive(true);
	}
	public	void	endGameStart() {
		gameObject.SetActive(false);
	}
}
