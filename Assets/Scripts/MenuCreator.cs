/*
 * Builds the level-select screen in Start. Eight CreateGridMenu calls each lay out ten buttons in
 * 5 columns by 2 rows, and each page sits 20 units further along x. Each page adds its offset (0,
 * 10, … 70) to the button index, so the buttons cover levels 1 to 80. Every button reads
 * GameManager.LevelTimes and LevelStars to show a best time, a star frame and a lock state.
 * SelectLevel stores the chosen level, then loads the "Loading" scene.
 */
using UnityEngine;

public class MenuCreator : MonoBehaviour {

	// Use this for initialization
	void Start () {
		CreateGridMenu(2f,2.5f,5,10,16,3,0);


		 CreateGridMenu(2f,2.5f,5,10,36,3,10);
		
		CreateGridMenu(2f,2.5f,5,10,56,3,20);

		CreateGridMenu(2f,2.5f,5,10,76,3,30);
		CreateGridMenu(2f,2.5f,5,10,96,3,40);
		CreateGridMenu(2f,2.5f,5,10,116,3,50);
		CreateGridMenu(2f,2.5f,5,10,136,3,60);
		CreateGridMenu(2f,2.5f,5,10,156,3,70);
	}

	void CreateGridMenu (float largeurBT, float hauteurBT, float nbCol,float nbBt, float bx, float by, int page) {
		
		for (int i=0;i<nbBt;i++){
			// Worked example: for i = 7 and nbCol = 5, the column is 2 and the row is 1. With bx =
			// 16 and by = 3, xPos = 20 and yPos = 0.5.
			float xPos = bx+largeurBT*(i%nbCol);
			// The cast truncates i/nbCol to an integer row index.
			float yPos = by -hauteurBT*(int)( i/nbCol  );


			GameObject BtContainer = (GameObject)GameObject.Instantiate(Resources.Load("BtContainer"), new Vector3(xPos,yPos,-5), Quaternion.identity);
			// Level numbers start at 1, so the GameManager arrays are indexed with numlvl-1.
			int numlvl = i+1+page;
			string bttName = numlvl.ToString();
			BtContainer.name=bttName;
			
			//AfficheLeTexte
			 TextMesh[] numTxt  = BtContainer.GetComponentsInChildren<TextMesh>();

			TextMesh Text = null;
			foreach(TextMesh n in numTxt){
				if(n.gameObject.name.Contains("A_LevelText")){
					Text=n;
				}else{
					// Any TextMesh not named A_LevelText is treated as the time label. A stored
					// time of 0 hides it.
					TextMesh time = n;
					if(GameManager.LevelTimes[numlvl-1]==0)time.gameObject.SetActive(false);
					else{
						Debug.Log("Time Level "+GameManager.LevelTimes[numlvl-1]);
						time.text=formatTime(GameManager.LevelTimes[numlvl-1]);
					}
				}
			}
			//miniaturePanel
			Transform miniaturePanel = BtContainer.transform.FindChild ("BtBase");
			miniaturePanel.name = bttName;
			BtGUi myBt = miniaturePanel.GetComponent<BtGUi>();
			myBt.Param=""+numlvl;

			Transform StarContainer = BtContainer.transform.FindChild("Stars").FindChild("TPSprite");
			TPSprite starSprite = StarContainer.GetComponent<TPSprite>();
			int currentStars = GameManager.LevelStars[numlvl-1];
			// Sprite frames are stars-1, so 0 stars shows the same frame as 1 star.
			if(currentStars==0)
			starSprite.anim.GoToAndStop(0);
			else starSprite.anim.GoToAndStop(currentStars-1);
			
			Text.text = numlvl.ToString();
			Transform locked = BtContainer.transform.FindChild("Locked");
			// A level counts as unlocked when its star value is above 0. LevelManager.SaveProgress
			// writes 1 to the next level on a win. A locked level keeps its "Locked" child, hides
			// its number and has its BtGUi disabled.
			if(GameManager.LevelStars[numlvl-1] > 0 ){
				locked.gameObject.SetActive(false);
				Text.gameObject.SetActive(true);
			}else{
				Text.gameObject.SetActive(false);
				miniaturePanel.GetComponent<BtGUi>().enabled = false;
			}
			
		}
		
	}


	// Called by a level button's BtGUi, with the level number as Param.
	void SelectLevel (string level) {
		// The CurrentLevel setter derives the bonus flag and the file to load. For example, 5 is a
		// normal level that loads Level_3, and 4 is a bonus level.
		LevelManager.CurrentLevel = int.Parse(level);
		GameManager.CurrentLevel = LevelManager.CurrentLevel;
		GameManager.LevelToLoad = "Game";
		Application.LoadLevel("Loading");
	}

	/// <summary>
	/// For example, 125 seconds becomes "02:05".
	/// </summary>
	private string formatTime(int sec){
		int m = sec/60;
		int s = sec%60;
		return string.Format("{0:00}:{1:00}", m, s);
	}

}
