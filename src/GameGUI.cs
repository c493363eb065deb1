/*
 * Draws the in-game HUD from PlayerStatusManager's static values: rows of heart icons for
 * regeneration, maximum and current health, a shrunk heart for the leftover health, the coin icon
 * and count, and the selected item's icon. Hearts are placed from a bottom-left offset in native
 * GUI units with 64-unit spacing. Coin and item images are anchored to the bottom-right. The menu
 * key hides the HUD and asks HudManager to show the main menu.
 */
using UnityEngine;

/** 
This GUI class provides display on the health, item rupee count, and current hit status of the main character.
*/
[RequireComponent(typeof(GameOptions))]
[AddComponentMenu("ESE Interface/Options GUI")]
public class GameGUI : AbstractGameGUI {
	public Texture2D healthImage   ;
	public Texture2D heartContainer   ;
	public Texture2D healthRegeneration;
	public Vector2 healthImageOffset;
	public Texture2D coinImage;
	public Vector2 coinOffset;
	public int healthColumnSize = 8  ;
	public float coinCountWidth  ;
	public float coinCountHeight  ;
	public Vector2 coinCountOffset;
	private Texture2D  currentItem;
	public Vector2 currentItemOffset;
	
	//items
	public Texture2D freeFormGrapple ;
	public Texture2D karmaBomb ;
	public Texture2D compass ;
	public Texture2D universalRemote ;

	/// <summary>
	/// Cached on the first successful lookup by Instance. If no GameGUI exists, it stays null, and
	/// each access searches again and logs an error.
	/// </summary>
	private static GameGUI   instance = null;
	
	// Property for GameGUI
	public static GameGUI Instance {
		get {
			if (instance == null) {
				instance = (GameGUI)FindObjectOfType(typeof(GameGUI));
				if (!instance) {
					Debug.LogError("GameGUI could not find itself!!");
				}
			}
			return instance;
		}//END of get
	}//END of Instance
	
	public override void OnMenuPressed ()   {
		HudManager hud = HudManager.Instance;
		if (hud) {
			EnableGUI = false;
			hud.EnableMainMenu ();
		}
	}
	
	public override bool PauseWhenEnabled ()   {
		return false ;
	}//END of PauseWhenEnabled
	
   protected override void CreateGUI ()   {
		Screen.lockCursor = true;
		
		int booty	= PlayerStatusManager.booty;
		if(booty <0)
		{
			booty = 0;
		}

		// Each heart stands for 10 points, so a value of 35 draws 3 icons. All three layers start
		// at healthImageOffset, so later calls draw over earlier ones.
		DrawHeart( PlayerStatusManager.regenerationLevel / 10, healthRegeneration);
		DrawHeart( PlayerStatusManager.maxHealth / 10, heartContainer);
		DrawCurrentHealth();
		DrawImageBottomRightAligned( coinOffset, coinImage);
		currentItem = GetSelectedItemImage();
		if(currentItem)
		{
			DrawImageBottomRightAligned (currentItemOffset, currentItem);
		}
		DrawCoinCountLabel( coinCountOffset, booty.ToString());

   }//ENd of CreateGUI
   
   private Texture2D GetSelectedItemImage ()   {
		// Item types without a texture here give null, and CreateGUI then skips the item icon.
		switch (PlayerStatusManager.selectedItem)   {
		case SelectedItemType.freeFormGrapple:
				return freeFormGrapple;
		case SelectedItemType.Compass:
      			return compass;
		case SelectedItemType.karmaBomb:
   				return karmaBomb;
		case SelectedItemType.universalRemote:
				return universalRemote;
		default:
			return null;
		}
				
	}
		
   private void DrawCurrentHealth ()   {
      int currentHealthAmount = PlayerStatusManager.currentHealth;
      //draw the full hearts
      int heartsToDraw = currentHealthAmount / 10;
      DrawHeart (heartsToDraw, healthImage);

      //calculate the position to draw the half hear
      int xToDrawHalf = (int) healthImageOffset.x + 64 * ( heartsToDraw % healthColumnSize);
      int yToDrawHalf = (int) healthImageOffset.y + 64 * ( heartsToDraw / healthColumnSize);

      int remainingHealth = currentHealthAmount % 10;
      // Negative health gives a negative remainder, so no partial heart is drawn. A remainder of 7
      // scales the heart to 70% of its width and height.
      if(remainingHealth < 10 && remainingHealth > 0)
      {
         int width = (int) (healthImage.width * (remainingHealth / 10.0f));
         
         // With a 64x64 image at 70%, width and height become 44, widthDelta is 10 and heightDelta
         // is -10.
         int widthDelta  = (healthImage.width - width) /2;
         int height = (int) (healthImage.height * (remainingHealth / 10.0f));         
         int heightDelta = (height- healthImage.height) /2;
         
         Vector2 pos = new Vector2 (xToDrawHalf + widthDelta , yToDrawHalf + heightDelta );
         Vector2 size = new Vector2 (width, height);
         DrawImageBottomAligned (pos, healthImage, size);
      }
   }
   
   private void DrawHeart (int amountToDraw, Texture2D heart)   {
		
      if (amountToDraw > 0) {
         int xToDraw = (int) healthImageOffset.x;
         int heartCount=0;

         // The row count is the amount divided by the row size, rounded up. For example, 19 hearts
         // with 8 per row gives 3 rows holding 8, 8 and 3.
         int heartRowToDraw = amountToDraw / healthColumnSize;
         if (amountToDraw % healthColumnSize > 0) {
            heartRowToDraw++;
         }

         int yToDraw = (int) healthImageOffset.y;
         for (int i = 1; i <= heartRowToDraw; i++) {
            // heartCount carries over from row to row, so the last row stops as soon as
            // amountToDraw icons are drawn.
            for (int colCount = 1 ; colCount <= healthColumnSize && heartCount < amountToDraw; heartCount++, colCount++) {
               Vector2 pos = new Vector2 (xToDraw, yToDraw);
               DrawImageBottomAligned (pos, heart);
               xToDraw+=64;
            }
            yToDraw += 64;
            xToDraw = (int) healthImageOffset.x;
         }
      }
   }
   
   private void DrawImageBottomAligned (Vector2 pos, Texture2D image)   {
		
		Vector2 size = new Vector2 (image.width, image.height);
		DrawImageBottomAligned (pos, image, size);
   }
   
   private void DrawImageBottomAligned (Vector2 pos, Texture2D image, Vector2 imageSize)   {
      float x = pos.x;
      // pos.y counts up from the bottom of the native-height GUI area. The offset uses the
      // texture's own height even when a smaller size is drawn.
      float y = nativeVerticalResolution - image.height - pos.y;
      Rect drawLoc = new Rect (x, y, imageSize.x, imageSize.y);
      
      GUI.Label (drawLoc, image);
   }

   private void DrawLabelBottomAligned (Vector2 pos, string text)   {
      Rect drawLoc = new Rect (pos.x, nativeVerticalResolution - pos.y, 100, 100);
      GUI.Label (drawLoc, text);
   }
   
   private void DrawImageBottomRightAligned (Vector2 pos, Texture2D image)   {
		float nativeWidthResolution = nativeVerticalResolution / Screen.height * Screen.width;
		// pos.x is the gap from the right edge to the image's right side, and pos.y is the gap
		// from the bottom edge to its bottom.
		Rect drawLoc = new Rect (nativeWidthResolution - pos.x - image.width, nativeVerticalResolution - image.height - pos.y, image.width, image.height);
 		GUI.Label(drawLoc, image);
   }
 
    private void DrawCoinCountLabel ( Vector2 pos, string text)   {
		float nativeWidthResolution = nativeVerticalResolution / Screen.height * Screen.width;
		// Uses the same bottom-right anchoring as the images, with a fixed coinCountWidth by
		// coinCountHeight box.
		Rect drawLoc = new Rect (nativeWidthResolution - pos.x - coinCountWidth, nativeVerticalResolution - coinCountHeight - pos.y, coinCountWidth, coinCountHeight);
 		GUI.Label (drawLoc, text);
   }
	
	public override void ResetGUI ()   {
	}
	
	protected override void AfterGUICreated ()   {

	}
	
 	protected override void UpdateEnabledGUI ()   {
	}
}
