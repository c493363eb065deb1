using UnityEngine;

/**
Base class used display specific textures depending on the platform
*/
[AddComponentMenu ("ESE Controller")]
public class GamePadIconController : MonoBehaviour
{
	// texture to display when running
	public Texture2D run;

	// texture to display when releasing attack
	public Texture2D attack;
	
	// texture to display when using
	public Texture2D use ;
	
	// texture to display when sprinting
	public Texture2D sprint;
	
	// texture to display when jumping
	public Texture2D jump ;
	
	//texture to display when moving camera
	public Texture2D camera;
	
	// texture to display when blocking
	public Texture2D block ;
	
	// texture to display when using item related to block
	public Texture2D useItem;
	
	// menu texture
	public Texture2D menu ;
	
	// texture to display when displaying radial menu for switching items
	public Texture2D itemSelection;

}//END of Class
